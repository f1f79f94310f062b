using UnityEngine;

/// <summary>
/// 缩放：按间隔放大缩小（关卡表 Scale 列）
/// </summary>
public class Scale : MonoBehaviour
{
    public DG.Tweening.Ease scaleEase;
    public float scaleInterval;
    public float scaleValue;
}
