using UnityEngine;

/// <summary>
/// 气流：把飞机往一个方向吹（关卡表 Airflow 列：方向,风力,震动强度）
/// </summary>
public class Airflow : MonoBehaviour
{
    public enum Direction { Up, Down, Left, Right }
    public Direction direction;
    public float airForce;
    public float shakeStrength;
}
