using UnityEngine;

/// <summary>
/// 旋转：自转或绕一点公转（关卡表 Rotate 列）
/// </summary>
public class Rotate : MonoBehaviour
{
    public enum RotateType { Self, Around }
    public RotateType rotateType;
    public float rotateSpeed;
    public float rotateAroundSpeed;
    public Vector2 aroundTarget;
}
