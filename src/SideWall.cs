using UnityEngine;

/// <summary>
/// 两侧墙壁
/// </summary>
public class SideWall : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer laser;//墙上的激光

    public void ShowLaser(Color _color)
    {
        laser.color = new Color(_color.r, _color.g, _color.b, laser.color.a);
    }
}
