using UnityEngine;

/// <summary>
/// 火焰：朝一个方向喷出再收回（关卡表 Fire 列）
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
