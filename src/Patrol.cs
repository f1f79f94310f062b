using UnityEngine;

/// <summary>
/// 巡逻的参数，只由关卡表读写（关卡表 Patrol 列：点数,x1,y1,...,等待时间,移动时间,缓动）
/// </summary>
public class Patrol : MonoBehaviour
{
    public Vector2[] routePos;
    public float waitTime;
    public float moveTime;
    public DG.Tweening.Ease MoveEase;
}
