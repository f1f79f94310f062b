using UnityEngine;

/// <summary>
/// 锁：对应的钥匙碰到后打开
/// </summary>
public class Lock : MonoBehaviour
{
    [HideInInspector]
    public bool unlock;
    [SerializeField]
    private Key key;

    private void Start()
    {
        key.targetLock = this;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject == key.gameObject)
        {
            unlock = true;
            gameObject.SetActive(false);
        }
    }
}
