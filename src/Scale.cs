using UnityEngine;

/// <summary>
/// 缩放的参数，只由关卡表读写（关卡表 Scale 列）
/// </summary>
public class Scale : MonoBehaviour
{
    public DG.Tweening.Ease scaleEase;
    public float scaleInterval;
    public float scaleValue;
}
