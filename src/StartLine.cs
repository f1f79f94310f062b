using UnityEngine;

/// <summary>
/// 关卡起始线：飞机从下往上穿过时触发 shipEnter
/// </summary>
public class StartLine : MonoBehaviour
{
    public event Level.shipDelegate shipEnter;
    [HideInInspector]
    public BoxCollider2D boxCollider;

    private void Awake()
    {
        boxCollider = GetComponent<BoxCollider2D>();
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // 从上方离开才算穿过
        if (collision.tag == Config.Tag.Player && collision.transform.position.y > transform.position.y && shipEnter != null)
        {
            shipEnter();
        }
    }
}
