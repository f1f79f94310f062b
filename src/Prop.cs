using UnityEngine;

/// <summary>
/// 道具（金币）：可被飞机吸附，碰到飞机加金币
/// </summary>
public class Prop : MonoBehaviour
{
    public bool adsorbent;//是否吸附
    public float adsorbentDistance;//吸附距离
    private const float adsorbentSpeed = 12;//要快于飞机

    private void Update()
    {
        Vector3 target = GameManager.Instance.player.transform.position;
        if (adsorbent && Vector3.Distance(transform.position, target) < adsorbentDistance)
        {
            transform.position = Vector3.MoveTowards(transform.position, target, adsorbentSpeed * Time.deltaTime);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == Config.Tag.Player)
        {
            GameManager.Instance.Gold += 1;
            Destroy(gameObject);
        }
    }
}
