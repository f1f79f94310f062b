using UnityEngine;

/// <summary>
/// 移动：延时后移到目标点，可往返（关卡表 Move 列）
/// </summary>
public class Move : MonoBehaviour
{
    public float delayTime;
    public bool loopEnable;
    public DG.Tweening.Ease loopType;
    public Vector2 targetPosition;
    public float loopInterval;
}
