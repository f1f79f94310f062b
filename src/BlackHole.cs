using UnityEngine;

/// <summary>
/// 黑洞：吸引飞机，进入死亡半径即死（关卡表 BlackHole 列）
/// </summary>
public class BlackHole : MonoBehaviour
{
    public float gravitationForce;
    public float deadRadius;
}
