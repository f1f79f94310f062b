using UnityEngine;

/// <summary>
/// 气流的参数，只由关卡表读写（关卡表 Airflow 列：方向,风力,震动强度）
/// </summary>
public class Airflow : MonoBehaviour
{
    public enum Direction { Up, Down, Left, Right }
    public Direction direction;
    public float airForce;
    public float shakeStrength;
}
