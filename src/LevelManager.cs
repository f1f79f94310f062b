/*
 * Builds and advances the playable course. Each stage pairs a regular level and a boss level, both
 * loaded from Resources by the current index, with two rest levels that are created once and
 * reused. InitLevel, also called by GameWin, builds everything for a given index. NewLevel records
 * mission progress, saves, moves to the next index and rebuilds the regular and boss levels, but
 * only resets the rest levels. The index wraps to 1 when either prefab for the next index is
 * missing, and mission and upgrade-prompt checks read and write PlayerPrefs and open UI through
 * UIManager.
 */
using UnityEngine;
using System.Collections.Generic;
#pragma warning disable 0649

public class LevelManager : MonoBehaviour
{
    [HideInInspector]
    public int currLevelIndex;//当前关卡下标

    [HideInInspector]
    public Level currLevel;//当前关卡
    [HideInInspector]
    public Level bossLevel;//boss关卡

    /// <summary>
    /// The two rest levels share one prefab and persist across stages; CreateLevelRest makes them
    /// only while null, and ResetRestLevel and RefreshRestlevelText expect both to exist already.
    /// </summary>
    [HideInInspector]
    public Level levelRestT;//英雄本轮剩余关卡
    [HideInInspector]
    public Level levelRestD;//玩家本轮剩余关卡

    [HideInInspector]
    public Transform birthPoint;//新建关卡出现位点
    [Header("初始关卡索引")]
    public int initLevelIndex = 1;

    [HideInInspector]
    public bool isRest;//是否是休整关

    [HideInInspector]
    public int goldCoinHp;
    [HideInInspector]
    public int goldCoinShield;
    private void Awake()
    {
        birthPoint = transform.Find("birthPoint");
    }
    void Start()
    {

    }

    void Update()
    {

    }
    /// <summary>
    /// 初始化关卡
    /// </summary>
    public void InitLevel(int _index = 1)
    {
        //关卡
        currLevelIndex = _index;
        // Order matters: CreateBoss reads the index set above, and CreateLevel keeps the old
        // currLevel when no prefab exists for that index.
        CreateLevel();
        CreateBoss();
        CreateLevelRest();
    }
    /// <summary>
    /// 新开一关 
    /// </summary>
    public void NewLevel()
    {
        // Mission checks run before the increment, so they see the index of the level just
        // cleared.
        CheckMission();
        //存档
        GameManager.Instance.SaveData();



        currLevelIndex++;
        // Both prefabs must exist for the new index; after the last stage N, index N+1 has no
        // prefab and play restarts at 1, not at initLevelIndex.
        if (Resources.Load<GameObject>(Config.Path.Level + currLevelIndex) == null || Resources.Load<GameObject>(Config.Path.bossLevel + currLevelIndex) == null)
        {
            currLevelIndex = 1;
        }
        Destroy(currLevel.gameObject);
        CreateLevel();
        CreateBoss();
        // Rest levels are only reset here, not recreated, so their objects carry over between
        // stages.
        ResetRestLevel();
        GameManager.Instance.playTimesThisLevel = 1;
        RefreshRestlevelText();
        // ShowGreatUI sees the index that was already incremented.
        ShowGreatUI();
    }
    /// <summary>
    /// 检查任务
    /// </summary>
    public void CheckMission()
    {
        //横板游戏的通用任务
        PlayerPrefs.SetInt(Config.Mission.CrossHighestLevel, Mathf.Max(PlayerPrefs.GetInt(Config.Mission.CrossHighestLevel), currLevelIndex));//横板游戏关卡历史最高纪录
        PlayerPrefs.SetInt(Config.Mission.CrossHighestLevelToaday, Mathf.Max(PlayerPrefs.GetInt(Config.Mission.CrossHighestLevelToaday), currLevelIndex));//横板游戏今日关卡最高纪录
        // The streak counter grows by one per cleared level and is read by the loop below, so it
        // must be updated first.
        PlayerPrefs.SetInt(Config.Mission.CrossLevelCountDontDead, PlayerPrefs.GetInt(Config.Mission.CrossLevelCountDontDead) + 1);//连续通关数
        //随机的横板游戏任务
        for (int i = 0; i < 2; i++)
        {
            // Only the stored random type can fire: type 0 needs a streak of 5 and type 1 a streak
            // of 10; with a streak of 7, type 0 succeeds and type 1 does not.
            if (PlayerPrefs.GetInt(Config.Mission.CrossLevelDontDeadTypeIndex) == i && PlayerPrefs.GetInt(Config.Mission.CrossLevelCountDontDead) >= 5 * (i + 1))
            {
                UIManager.Instance.OpenUI<MissionUI>(Config.UIPrefab.MissionUI).MissionSuccess((CrossLevelDontDeadType)i);
            }
        }
        //随机的通用任务
        for (int i = 0; i < 10; i++)
        {
            // This is an exact match, not a minimum: stored type 2 succeeds only when level 15 is
            // cleared, so types 0 to 9 cover levels 5 to 50.
            if (PlayerPrefs.GetInt(Config.Mission.PlayerLevelTypeIndex) == i && currLevelIndex == 5 * (i + 1))
            {
                UIManager.Instance.OpenUI<MissionUI>(Config.UIPrefab.MissionUI).MissionSuccess((PlayerLevelType)i);
            }
        }
    }
    /// <summary>
    /// 改变关卡颜色
    /// </summary>
    public void ChangeColor(Color[] _color)
    {
        if (currLevel)
            currLevel.ChangeColor(_color);
    }
    /// <summary>
    /// 游戏胜利
    /// </summary>
    public void GameWin()
    {
        // The rebuild goes through InitLevel, so existing rest levels only get Level.Init again,
        // not LevelRest.Init.
        Config.Game.BeginGame = false;
        InitLevel(initLevelIndex);
    }
    /// <summary>
    /// 生成关卡
    /// </summary>
    private void CreateLevel()
    {
        // With no prefab for the index the method does nothing and the previous currLevel stays in
        // place.
        if (Resources.Load<GameObject>(Config.Path.Level + currLevelIndex) != null)
        {
            if (currLevel != null)
            {
                Destroy(currLevel.gameObject);
            }
            currLevel = Instantiate(Resources.Load<GameObject>(Config.Path.Level + currLevelIndex)).GetComponent<Level>();
            currLevel.Init();
        }
    }
    /// <summary>
    /// 生成BOSS关
    /// </summary>
    private void CreateBoss()
    {
        if (bossLevel != null)
        {
            //生成孔过程
            List<Vector3> allHoleIndex = new List<Vector3>();
            // Before the old boss level is replaced, each child other than the start and end lines
            // is broken as an obstacle at its world position in the game scene.
            foreach (Transform item in bossLevel.transform)
            {
                if (item.GetComponent<StartLine>() != null || item.GetComponent<EndLine>() != null)
                {
                    continue;
                }
                allHoleIndex.Add(item.position);
                GameManager.Instance.gameScene.ObstacleBreak(item.position);
            }

            Destroy(bossLevel.gameObject);
        }

        // Loaded by the same index as the regular level, so stage N pairs level N with boss level
        // N.
        bossLevel = Instantiate(Resources.Load<GameObject>(Config.Path.bossLevel + currLevelIndex)).GetComponent<Level>();
        bossLevel.Init();



    }
    /// <summary>
    /// 生成休息关
    /// </summary>
    public void CreateLevelRest()
    {
        // On first creation LevelRest.Init runs once, then Level.Init; later calls run only
        // Level.Init, so LevelRest state is reset through ResetRestLevel instead.
        if (levelRestT == null)
        {
            levelRestT = Instantiate(Resources.Load<GameObject>(Config.Path.LevelRest)).GetComponent<Level>();
            levelRestT.GetComponent<LevelRest>().Init();
        }
        levelRestT.Init();
        if (levelRestD == null)
        {
            levelRestD = Instantiate(Resources.Load<GameObject>(Config.Path.LevelRest)).GetComponent<Level>();
            levelRestD.GetComponent<LevelRest>().Init();
        }
        levelRestD.Init();
    }
    /// <summary>
    /// 重新加载当前关卡
    /// </summary>
    public void ResetLevel()
    {
        //保存位置
        Vector3 savCurrPos = currLevel.transform.position;
        Vector3 savBossPos = bossLevel.transform.position;
        Destroy(currLevel.gameObject);
        Destroy(bossLevel.gameObject);
        // Reloads the same index from scratch, discarding any changes made to the old instances.
        currLevel = Instantiate(Resources.Load<GameObject>(Config.Path.Level + currLevelIndex)).GetComponent<Level>();
        bossLevel = Instantiate(Resources.Load<GameObject>(Config.Path.bossLevel + currLevelIndex)).GetComponent<Level>();
        // Init runs before the positions are restored, so the saved positions override any
        // placement Init makes.
        currLevel.Init();
        bossLevel.Init();
        //还原位置
        currLevel.gameObject.transform.position = savCurrPos;
        bossLevel.transform.position = savBossPos;
    }
    /// <summary>
    /// 重置休整关
    /// </summary>
    public void ResetRestLevel()
    {
        // Only the LevelRest part is reinitialised here; Level.Init is not rerun.
        levelRestT.GetComponent<LevelRest>().Init();
        levelRestD.GetComponent<LevelRest>().Init();
    }
    /// <summary>
    /// 刷新显示本轮剩余关卡
    /// </summary>
    public void RefreshRestlevelText()
    {
        levelRestT.levelText.Refresh();
        levelRestD.levelText.Refresh();
    }
    
    /// <summary>
    /// 展现提升界面
    /// </summary>
    void ShowGreatUI()
    {
        // The prompt appears only on reaching level 15 while the IsGread flag is 0, and only on a
        // day of the month other than the stored LastGreadDay; a stored 3 blocks it on the 3rd of
        // any month.
        if (currLevelIndex == 15)
        {
            if (PlayerPrefs.GetInt(Config.PlayerPrefs.IsGread) == 0)
            {
                if (PlayerPrefs.GetInt(Config.PlayerPrefs.LastGreadDay) != System.DateTime.Now.Day)
                {
                    UIManager.Instance.OpenUI(Config.UIPrefab.GreatUI);
                }
            }
        }
    }
}
