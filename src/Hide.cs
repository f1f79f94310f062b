using UnityEngine;

/// <summary>
/// 闪烁的参数，只由关卡表读写（关卡表 Hide 列）
/// </summary>
public class Hide : MonoBehaviour
{
    public bool loop;
    public DG.Tweening.Ease TwinkleEase;
    public float processTime;
    public float hideTime;
    public float showTime;
}
