using UnityEngine;

/// <summary>
/// 黑洞的参数，只由关卡表读写（关卡表 BlackHole 列）
/// </summary>
public class BlackHole : MonoBehaviour
{
    public float gravitationForce;
    public float deadRadius;
}
