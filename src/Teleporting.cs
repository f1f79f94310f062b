using UnityEngine;

/// <summary>
/// 传送：停留后传到目标子物体处（关卡表 Teleporting 列：停留时间,目标子物体名）
/// </summary>
public class Teleporting : MonoBehaviour
{
    public float hoverTime;
    public Transform target;
}
