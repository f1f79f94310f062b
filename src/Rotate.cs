using UnityEngine;

/// <summary>
/// 旋转的参数，只由关卡表读写（关卡表 Rotate 列）
/// </summary>
public class Rotate : MonoBehaviour
{
    public enum RotateType { Self, Around }
    public RotateType rotateType;
    public float rotateSpeed;
    public float rotateAroundSpeed;
    public Vector2 aroundTarget;
}
