/*
 * Rating prompt that pauses the game while enabled and resumes it when disabled. Tapping a star
 * fills that many stars one after another. Three or fewer stars mark the player as rated and close
 * the panel; four or five reveal the rate and decline buttons. Choosing to rate opens a store page
 * chosen by distribution channel and arms a gold reward. The reward is granted when the app
 * resumes after more than ten seconds in the background.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 玩家评价
/// </summary>
public class GreatUI : BaseUI {
    /// <summary>
    /// Never reset, so only the first star tap starts the animation.
    /// </summary>
    private bool clicked;//已点击判定
    [SerializeField]
    private Image[] img_star;//评分星星
    [SerializeField]
    private GameObject bt_great;//去评价按钮
    [SerializeField]
    private GameObject bt_no;//不给予评价按钮
    private bool reward = false;//接受奖励判定
    /// <summary>
    /// MinValue means no pause has been recorded yet.
    /// </summary>
    private System.DateTime pauseTime = System.DateTime.MinValue;//程序暂停时间

    void Start()
    {
    }

    void Update()
    {
    }

    private void OnEnable()
    {
        GameManager.Instance.SetGameState(false);
    }
    private void OnDisable()
    {
        GameManager.Instance.SetGameState(true);
    }
    /// <summary>
    /// 点击去评价
    /// </summary>
    public void OnClickGreat()
    {
        reward = true;
        // Stays empty if the channel matches neither case below.
        string url = string.Empty;
        TDSDK tdsdk = SDKManager.Instance.tdSDK;
        if (tdsdk._channel == TDSDK._Channel.Browser)//浏览器模式(web)
        {
            url = "https://play.google.com/store/apps/details?id=com.PELRIDOR.JumpBall";
        }
        else if (tdsdk._channel == TDSDK._Channel.TapTap)//TapTap
        {
            url = "https://www.taptap.com/app/135992";
        }

        Application.OpenURL(url);
        PlayerPrefs.SetInt(Config.PlayerPrefs.IsGread, 1);
    }
    /// <summary>
    /// 拒绝评价
    /// </summary>
    public void OnClickNo()
    {
        // Only the day of the month is stored, e.g. 15, not a full date.
        PlayerPrefs.SetInt(Config.PlayerPrefs.LastGreadDay, System.DateTime.Now.Day);//记录拒绝评价的日期
        Hide();
    }

    //给星星评分
    public void OnClickStar(int _index)
    {
        if (clicked)
        {
            return;
        }
        clicked = true;
        StartCoroutine(Animation(_index));
    }
    //当程序暂停
    private void OnApplicationPause(bool pause)
    {
        if (pause)//当程序暂停
        {
            pauseTime = System.DateTime.Now;//获得当前时间
        }
        else
        {
            // E.g. after an 11-second pause with reward set, gold is granted. After a 5-second
            // pause, or without reward, the panel closes.
            if ((System.DateTime.Now - pauseTime).TotalSeconds > 10 && reward)//如果暂停时间大于十秒，且接受了奖励
            {
                // The fifth star must have started fading in, which only a five-star tap does.
                // Otherwise nothing happens and the panel stays open.
                if (img_star[4].color.a > 0)
                {
                    for (int i = 0; i < 5; i++)//根据设定，奖励五次
                    {
                        // Five coin effects fly from the fifth star, but gold rises by 100 just
                        // once below.
                        UIManager.Instance.GetUI<GameUI>(Config.UIPrefab.GameUI).CollectGold(img_star[4].transform.position, false);//创建收集金币
                    }
                    GameManager.Instance.Gold += 100;
                    // The two-second wait lets the coin effects play before the panel closes.
                    StartCoroutine(Destroy_IE());
                }
            }
            else//暂停时间小于十秒，隐藏ui
            {
                Hide();
            }
        }
    }
    private IEnumerator Destroy_IE()
    {
        yield return new WaitForSeconds(2);
        Hide();
    }
    /// <summary>
    /// Ignores both arguments and always hides immediately and destroys the panel. This also fires
    /// OnDisable, which resumes the game.
    /// </summary>
    public override void Hide(UIHideAnimation _animation = UIHideAnimation.None, bool _destroy = false)
    {
        base.Hide(UIHideAnimation.None, true);//删除自己
    }
    //协程，播放动画
    private IEnumerator Animation(int _index)
    {
        //星星逐个显示效果
        for (int i = 0; i < _index; i++)
        {
            // _index is a star count from 1 to 5 that fills img_star[0] through
            // img_star[_index-1]. Each half-second fade starts 0.2 s after the previous one.
            img_star[i].DOFade(1, 0.5f);
            yield return new WaitForSeconds(0.2f);
        }

        if (_index <= 3)
        {
            yield return new WaitForSeconds(0.5f);
            PlayerPrefs.SetInt(Config.PlayerPrefs.IsGread, 1);
            Hide();
        }
        else
        {
            bt_great.SetActive(true);
            bt_no.SetActive(true);
        }
    }
}
