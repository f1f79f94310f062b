using UnityEngine;

/// <summary>
/// 移动的参数，只由关卡表读写（关卡表 Move 列）
/// </summary>
public class Move : MonoBehaviour
{
    public float delayTime;
    public bool loopEnable;
    public DG.Tweening.Ease loopType;
    public Vector2 targetPosition;
    public float loopInterval;
}
