using UnityEngine;

/// <summary>
/// 射击的参数，只由关卡表读写（关卡表 Shoot 列：方向）
/// </summary>
public class Shoot : MonoBehaviour
{
    public enum DirectionType { Up, Down, Left, Right }
    public DirectionType directionType;
}
