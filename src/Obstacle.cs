using UnityEngine;

/// <summary>
/// 障碍物：无敌的飞机撞碎它，否则碰到致死的障碍物飞机死亡
/// </summary>
public class Obstacle : MonoBehaviour
{
    public bool touchDead;//碰到即死
    public bool lightCross;//光线可穿过
    public bool playerCross;//玩家可穿过

    public void setTouchDead(bool _touchDead)
    {
        touchDead = _touchDead;
    }

    public void setCrossLight(bool _crossLight)
    {
        lightCross = _crossLight;
    }

    public void setPlayerCross(bool _playerCross)
    {
        playerCross = _playerCross;
    }

    public void setColliderEnable(bool _enable)
    {
        foreach (Collider2D item in GetComponents<Collider2D>())
        {
            item.enabled = _enable;
        }
    }

    public void DestroyColliders()
    {
        foreach (Collider2D item in GetComponents<Collider2D>())
        {
            Destroy(item);
        }
    }

    /// <summary>
    /// 用 _color[1] 着色，保留原透明度
    /// </summary>
    public void ChangeColor(Color[] _color)
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        sr.color = new Color(_color[1].r, _color[1].g, _color[1].b, sr.color.a);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag != Config.Tag.Player)
            return;
        Player player = GameManager.Instance.player;
        if (player.invincible)
        {
            GameManager.Instance.gameScene.ObstacleBreak(transform.position, GetComponent<SpriteRenderer>().sprite, collision.GetComponent<Rigidbody2D>());
            Destroy(gameObject);
        }
        else if (touchDead)
        {
            player.Dead();
        }
    }
}
