/*
 * Shows one entry in the mission list and handles claiming its reward. Init reads the mission's
 * progress index from PlayerPrefs to set the reward text and localization term through MissionUI.
 * For the two progress-based types, it enables the claim button only when that index reaches a
 * fixed value. Claiming disables the button and plays six gold-collect effects from the icon. It
 * then adds the reward, parsed from the money text, to the player's gold. Finally MissionSuccess
 * records completion, removes the entry from MissionUI's dictionary, fades the row, and destroys
 * it before asking MissionUI to refresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using DG.Tweening;
using I2.Loc;

public class Mission : MonoBehaviour
{
    //任务类型
    public MissionType missionType;
    //任务描述
    [SerializeField]
    private Text missionText;
    //领取任务奖励
    [SerializeField]
    public Button btMission;
    //任务金币数量
    [SerializeField]
    private Text txtMoney;


    //图标
    public RectTransform icon;

    // Use this for initialization
    void Start()
    {
       

    }

    // Update is called once per frame
    void Update()
    {
    }
    //任务ui初始化
    public void Init()
    {
        // The button starts disabled. Init leaves the random and share types disabled, and
        // ButtonEnable turns the button on.
        btMission.interactable = false;
        //通关不死
        if (missionType == MissionType.CrossLevelDontDeadType)
        {
            txtMoney.text = UIManager.Instance.GetUI<MissionUI>(Config.UIPrefab.MissionUI).GetMoney(missionType, PlayerPrefs.GetInt(Config.Mission.CrossLevelDontDeadTypeIndex)).ToString();
            missionText.GetComponent<Localize>().Term = UIManager.Instance.GetUI<MissionUI>(Config.UIPrefab.MissionUI).crossLevelDontDeadType.ToString();
            // The mission becomes claimable once the stored index equals 2. Any other value,
            // including the default 0 for a missing key, leaves the button disabled.
            if(PlayerPrefs.GetInt(Config.Mission.CrossLevelDontDeadTypeIndex)==2)
            {
                btMission.interactable = true;
            }
        }
        //玩家等级
        else if(missionType == MissionType.PlayerLevelType)
        {
            txtMoney.text = UIManager.Instance.GetUI<MissionUI>(Config.UIPrefab.MissionUI).GetMoney(missionType, PlayerPrefs.GetInt(Config.Mission.PlayerLevelTypeIndex)).ToString();
            missionText.GetComponent<Localize>().Term = UIManager.Instance.GetUI<MissionUI>(Config.UIPrefab.MissionUI).playerLevelType.ToString();
            // The same rule applies here, but the index must reach 10.
            if (PlayerPrefs.GetInt(Config.Mission.PlayerLevelTypeIndex) == 10)
            {
                btMission.interactable = true;
            }
        }
        //随机任务
        else if(missionType == MissionType.RandomMissionType)
        {
            // Random and share missions pass 0 as the index to GetMoney.
            txtMoney.text = UIManager.Instance.GetUI<MissionUI>(Config.UIPrefab.MissionUI).GetMoney(missionType,0).ToString();
            missionText.GetComponent<Localize>().Term = UIManager.Instance.GetUI<MissionUI>(Config.UIPrefab.MissionUI).randomMissionType.ToString();
        }
        //分享类型
        else if(missionType == MissionType.ShareType)
        {
            txtMoney.text = UIManager.Instance.GetUI<MissionUI>(Config.UIPrefab.MissionUI).GetMoney(missionType, 0).ToString();
            missionText.GetComponent<Localize>().Term = UIManager.Instance.GetUI<MissionUI>(Config.UIPrefab.MissionUI).shareType.ToString();
        }
        
    }
    public void MissionSuccess()
    {
        // Completion of a random mission is recorded by storing -1 as its index, and completion of
        // a share mission by saving the current time as a string.
        if (missionType == MissionType.RandomMissionType)
        {
            PlayerPrefs.SetInt(Config.Mission.RandomMissionIndex, -1);
        }
       else if (missionType == MissionType.ShareType)
        {
            PlayerPrefs.SetString(Config.Mission.LastShareDate, DateTime.Now.ToString());
        }
        // The entry leaves the dictionary at once, while the row stays visible until its fades
        // end.
        UIManager.Instance.GetUI<MissionUI>(Config.UIPrefab.MissionUI).dic_mission.Remove(missionType);
        // Each fade waits one second (0.5 + 0.5) and then takes 0.5 s, so the row disappears about
        // 1.5 s after success.
        missionText.DOFade(0, 0.5f).SetDelay(0.5f + 0.5f);
        txtMoney.DOFade(0, 0.5f).SetDelay(0.5f + 0.5f);
        btMission.image.DOFade(0, 0.5f).SetDelay(0.5f + 0.5f);
        btMission.transform.Find("Checkmark").GetComponent<Text>().DOFade(0, 0.5f).SetDelay(0.5f + 0.5f);
        // Only the icon fade's completion destroys the row and refreshes MissionUI. Because it
        // shares the same timing as the other fades, the row is removed as they all finish.
        icon.GetComponent<Image>().DOFade(0, 0.5f).SetDelay(0.5f + 0.5f).onComplete = () =>
        {
            Destroy(this.gameObject);
            UIManager.Instance.GetUI<MissionUI>(Config.UIPrefab.MissionUI).Refresh();
        };
    }
    //使得按钮不能被关闭
    public void ButtonEnable()
    {
        btMission.interactable = true;
    }
    //点击领取奖励
    public void OnClickReceiveReward()
    {
        // Only the disabled color changes; white keeps the button from greying out after the claim.
        ColorBlock cb = btMission.colors;
        // Setting the disabled color to white lets the button keep its look once interactable is
        // set to false.
        cb.disabledColor = Color.white;
        btMission.colors = cb;
        btMission.interactable = false;
        StartCoroutine(ReceiveReward());
    }
    IEnumerator ReceiveReward()
    {
        // Five effects spaced 0.1 s apart, plus one final effect, make six in total before the 0.5
        // s pause.
        for (int i = 0; i < 5; i++)
        {
            UIManager.Instance.GetUI<GameUI>(Config.UIPrefab.GameUI).CollectGold(icon.transform.position, false);
            yield return new WaitForSeconds(0.1f);
        }
        UIManager.Instance.GetUI<GameUI>(Config.UIPrefab.GameUI).CollectGold(icon.transform.position, false);
        yield return new WaitForSeconds(0.5f);
        // The reward is parsed back from the displayed text, so txtMoney must still hold the plain
        // integer written by Init, or Convert.ToInt32 throws.
        GameManager.Instance.Gold += Convert.ToInt32(txtMoney.text);
        MissionSuccess();
    }

}
