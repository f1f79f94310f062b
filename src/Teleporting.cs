using UnityEngine;

/// <summary>
/// 传送的参数，只由关卡表读写（关卡表 Teleporting 列：停留时间,目标子物体名）
/// </summary>
public class Teleporting : MonoBehaviour
{
    public float hoverTime;
    public Transform target;
}
