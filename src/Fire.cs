using UnityEngine;

/// <summary>
/// 火焰的参数，只由关卡表读写（关卡表 Fire 列）
/// </summary>
public class Fire : MonoBehaviour
{
    public enum DirectionType { Up, Down, Left, Right }
    public DirectionType directionType;
    public float ScaleValue;
    public float ShowTime;
    public float HideTime;
    public float ProcessTime;
}
