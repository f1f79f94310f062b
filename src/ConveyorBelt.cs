using UnityEngine;

/// <summary>
/// 传送带的参数，只由关卡表读写（关卡表 ConveyorBelt 列：方向,力度）
/// </summary>
public class ConveyorBelt : MonoBehaviour
{
    public enum Direction { Left, Right }
    public Direction direction;
    public float force;
}
