using UnityEngine;

/// <summary>
/// 关卡结束线：飞机从下往上穿过时触发 shipExit
/// </summary>
public class EndLine : MonoBehaviour
{
    public event Level.shipDelegate shipExit;

    private void OnTriggerExit2D(Collider2D collision)
    {
        // 从上方离开才算穿过
        if (collision.tag == Config.Tag.Player && collision.transform.position.y > transform.position.y && shipExit != null)
        {
            shipExit();
        }
    }
}
