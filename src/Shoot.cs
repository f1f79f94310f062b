using UnityEngine;

/// <summary>
/// 射击：朝一个方向发射（关卡表 Shoot 列：方向）
/// </summary>
public class Shoot : MonoBehaviour
{
    public enum DirectionType { Up, Down, Left, Right }
    public DirectionType directionType;
}
