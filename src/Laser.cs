using UnityEngine;

/// <summary>
/// 激光的参数，只由关卡表读写（关卡表 Laser 列）
/// </summary>
public class Laser : MonoBehaviour
{
    public enum DirectionType { Horizontal, Vertical }
    public DirectionType directionType;
    public float showTime;
    public float scaleValue;
    public float hideTime;
    public float interval;
    public float ProcessTime;
}
