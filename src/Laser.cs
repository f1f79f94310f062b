using UnityEngine;

/// <summary>
/// 激光：按间隔横向或纵向射出（关卡表 Laser 列）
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
