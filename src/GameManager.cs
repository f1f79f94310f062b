using UnityEngine;

/// <summary>
/// 游戏入口：生成场景、打开基础界面、保存游戏状态与计时
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    [HideInInspector]
    public GameScene gameScene;
    [HideInInspector]
    public CameraManager cameraManager;
    [HideInInspector]
    public LevelManager levelManager;
    [HideInInspector]
    public Player player;
    [HideInInspector]
    public MusicManager musicManager;
    [HideInInspector]
    public int playTimesThisLevel = 1;//本关第几次挑战
    [HideInInspector]
    public float gameTime;//本局游戏时间
    //游戏是否进行中（飞机飞行、计时）；不用 Time.timeScale，评价界面的动画还要走
    public bool GameState { get; private set; }

    public int Gold
    {
        get { return PlayerPrefs.GetInt(Config.PlayerPrefs.Gold); }
        set { PlayerPrefs.SetInt(Config.PlayerPrefs.Gold, value); }
    }

    private void Awake()
    {
        Instance = this;
        I2.Loc.LocalizationManager.CurrentLanguage = Config.languageType.ToString();
        // 场景物体要先于 UI 生成，MusicUI 的 Awake 需要主相机
        GameObject game = Instantiate(Resources.Load<GameObject>(Config.Prefab.Game));
        gameScene = game.GetComponentInChildren<GameScene>();
        cameraManager = game.GetComponentInChildren<CameraManager>();
        levelManager = game.GetComponentInChildren<LevelManager>();
        player = game.GetComponentInChildren<Player>();
        musicManager = game.GetComponentInChildren<MusicManager>();
        // UIManager 首次使用时打开 BlackUI、StartUI、HintUI、MusicUI
        UIManager.Instance.OpenUI(Config.UIPrefab.BackGroundUI);
        //游戏界面在第一次进入关卡时显示
        UIManager.Instance.OpenUI(Config.UIPrefab.GameUI);
        UIManager.Instance.GetUI(Config.UIPrefab.GameUI).gameObject.SetActive(false);
    }

    private void Start()
    {
        levelManager.InitLevel(levelManager.initLevelIndex);
        cameraManager.Init();
        foreach (GameObject item in gameScene.keyAssistant)
        {
            item.SetActive(PlayerPrefs.GetInt(Config.Setting.OpenKeyAssistant) == 1);
        }
    }

    private void Update()
    {
        // 开始前的飞行也会计入，GameStart_CallBack 会清零
        if (GameState)
        {
            gameTime += Time.deltaTime;
        }
    }

    public void SetGameState(bool _state)
    {
        GameState = _state;
    }

    /// <summary>
    /// 第一次进入关卡：开始计时，播放关卡音乐
    /// </summary>
    public void GameStart_CallBack()
    {
        gameTime = 0;
        musicManager.PlayMusic();
    }

    public void SaveData()
    {
        PlayerPrefs.Save();
    }
}
