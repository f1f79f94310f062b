using System.Collections;
using UnityEngine;

/// <summary>
/// 飞机：向上飞行，点击屏幕左右半边转向，碰到障碍物死亡
/// </summary>
public class Player : MonoBehaviour
{
    [HideInInspector]
    public float height;//飞机高度
    public float speed = 6;//向上速度
    public float sideSpeed = 4;//左右速度
    [HideInInspector]
    public bool invincible;//无敌
    [HideInInspector]
    public int deadTimes;//死亡次数
    public ParticleSystem TrailParticle1;//尾迹粒子
    [SerializeField]
    private GameObject headLights;//车头灯
    private Rigidbody2D rigi;
    private float side;
    private bool dead;

    private void Awake()
    {
        rigi = GetComponent<Rigidbody2D>();
        height = GetComponent<BoxCollider2D>().size.y * transform.localScale.y;
    }

    private void Start()
    {
        // 开局无敌，撞碎标题
        SetInvincible(true);
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (Input.mousePosition.x < Screen.width / 2)
            {
                side = -sideSpeed;
                GameManager.Instance.gameScene.OpenKeyAssistant(0);
            }
            else
            {
                side = sideSpeed;
                GameManager.Instance.gameScene.OpenKeyAssistant(1);
            }
        }
        rigi.velocity = GameManager.Instance.GameState && !dead ? new Vector2(side, speed) : Vector2.zero;
        GameManager.Instance.gameScene.ResetCameraTargetPostion();
    }

    /// <summary>
    /// 减速 _time 秒
    /// </summary>
    public IEnumerator SlowSpeed(float _time)
    {
        speed /= 2;
        yield return new WaitForSeconds(_time);
        speed *= 2;
    }

    public void SetInvincible(bool _invincible)
    {
        invincible = _invincible;
        GameManager.Instance.gameScene.SetInvincibleParticle(_invincible);
    }

    public void SetHeadLights(bool _enable)
    {
        headLights.SetActive(_enable);
    }

    /// <summary>
    /// 死亡：停下，播放死亡效果，结束后在出生点复活
    /// </summary>
    public void Dead()
    {
        // 同一帧可能碰到多个障碍物
        if (dead)
            return;
        dead = true;
        deadTimes++;
        PlayerPrefs.SetInt(Config.Mission.CrossLevelCountDontDead, 0);//连续通关数清零
        rigi.velocity = Vector2.zero;
        UIManager.Instance.OpenUI<DeadEffectUI>(Config.UIPrefab.DeadEffectUI).deadEvent += Revive;
    }

    private void Revive()
    {
        LevelManager levelManager = GameManager.Instance.levelManager;
        transform.position = levelManager.birthPoint.position;
        GameManager.Instance.playTimesThisLevel++;
        levelManager.ResetLevel();
        levelManager.RefreshRestlevelText();
        dead = false;
    }
}
