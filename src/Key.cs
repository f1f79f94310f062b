/*
 * Makes a key follow the player once touched, holding it just above the player's head each frame
 * until its lock unlocks.
 */
using UnityEngine;

public class Key : MonoBehaviour
{
    [HideInInspector]
    public Lock targetLock;
   

    /// <summary>
    /// Once set it is never cleared; following stops only through targetLock.unlock.
    /// </summary>
    bool follow;                // 开始跟随

    void Start()
    {
    }

    void Update()
    {
        if (follow&&!targetLock.unlock)
        {
            transform.position = GameManager.Instance.player.transform.position + new Vector3(0, GameManager.Instance.player.height + 0.2f);
        }
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == Config.Tag.Player && !targetLock.unlock)
        {
            follow = true;
        }
    }
}
