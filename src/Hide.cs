using UnityEngine;

/// <summary>
/// 闪烁：障碍物渐隐渐显（关卡表 Hide 列）
/// </summary>
public class Hide : MonoBehaviour
{
    public bool loop;
    public DG.Tweening.Ease TwinkleEase;
    public float processTime;
    public float hideTime;
    public float showTime;
}
