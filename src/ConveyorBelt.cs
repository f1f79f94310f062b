using UnityEngine;

/// <summary>
/// 传送带：把飞机往左或往右带（关卡表 ConveyorBelt 列：方向,力度）
/// </summary>
public class ConveyorBelt : MonoBehaviour
{
    public enum Direction { Left, Right }
    public Direction direction;
    public float force;
}
