using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 任务界面：每类任务一条
/// </summary>
public class MissionUI : BaseUI
{
    public Dictionary<MissionType, Mission> dic_mission = new Dictionary<MissionType, Mission>();
    [SerializeField]
    private Mission missionTemplate;//任务模板（隐藏）
    //当前的连续通关任务
    public CrossLevelDontDeadType crossLevelDontDeadType
    {
        get { return (CrossLevelDontDeadType)PlayerPrefs.GetInt(Config.Mission.CrossLevelDontDeadTypeIndex); }
    }
    //当前的玩家等级任务
    public PlayerLevelType playerLevelType
    {
        get { return (PlayerLevelType)PlayerPrefs.GetInt(Config.Mission.PlayerLevelTypeIndex); }
    }
    public string randomMissionType = "随机任务";//随机任务的I2词条
    public string shareType = "分享游戏";//分享任务的I2词条
    //每类任务的基础奖励，按MissionType顺序
    private int[] money = { 50, 20, 30, 30 };
    //已列出末尾任务的类型：领取后本界面不再补上
    private List<MissionType> ended = new List<MissionType>();

    public override void Show(UIShowAnimation _animation = UIShowAnimation.None)
    {
        base.Show(_animation);
        Refresh();
    }
    /// <summary>
    /// 任务奖励：基础奖励 *（第几个任务 + 1）
    /// </summary>
    public int GetMoney(MissionType _type, int _index)
    {
        return money[(int)_type] * (_index + 1);
    }
    //连续通关任务完成：可领取，换下一个
    public void MissionSuccess(CrossLevelDontDeadType _type)
    {
        dic_mission[MissionType.CrossLevelDontDeadType].ButtonEnable();
        PlayerPrefs.SetInt(Config.Mission.CrossLevelDontDeadTypeIndex, (int)_type + 1);
    }
    //玩家等级任务完成：可领取，换下一个
    public void MissionSuccess(PlayerLevelType _type)
    {
        dic_mission[MissionType.PlayerLevelType].ButtonEnable();
        PlayerPrefs.SetInt(Config.Mission.PlayerLevelTypeIndex, (int)_type + 1);
    }
    /// <summary>
    /// 补上缺少的任务条目
    /// </summary>
    public void Refresh()
    {
        foreach (MissionType type in System.Enum.GetValues(typeof(MissionType)))
        {
            if (!dic_mission.ContainsKey(type) && !ended.Contains(type))
            {
                Mission mission = Instantiate(missionTemplate.gameObject, missionTemplate.transform.parent).GetComponent<Mission>();
                mission.missionType = type;
                mission.gameObject.SetActive(true);
                dic_mission.Add(type, mission);
                mission.Init();
                //只有末尾序号的任务一建好就可领取
                if (mission.btMission.interactable) ended.Add(type);
            }
        }
    }
    public void OnClickClose()
    {
        Hide();
    }
}
