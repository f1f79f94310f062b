/*
 * Shows a leaderboard of the top ten players along with the local player's name, level and rank.
 * Show calls RefreshInfo. If no name is stored, RefreshInfo opens the registration panel;
 * otherwise it requests the player's server record. In both cases it then requests top-ten data
 * and uploads current progress. Results arrive as events on two callback objects, and the handlers
 * are attached only while this panel is enabled. If the server has no record for the stored name,
 * that name is cleared and a new one built from the player count.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankUI : BaseUI
{
    [SerializeField]
    private Text[] ranklistName;
    [SerializeField]
    private Text[] ranklistLevel;
    [SerializeField]
    private Text SelfName;
    [SerializeField]
    private Text SelfLevel;
    [SerializeField]
    private Text SelfRank;

    /// <summary>
    /// Each response fills fields on these objects, which the handlers then read.
    /// </summary>
    private CountDataCallBack countDataCallBack = new CountDataCallBack();
    private LevelDataCallBack levelDataCallBack = new LevelDataCallBack();

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        levelDataCallBack.rankBackEvent += PlayerRankCallBack;
        levelDataCallBack.topTenBackEvent += TopTenPlayerCallBack;
        levelDataCallBack.selfBackEvent += PlayerInfoCallBack;
        countDataCallBack.countBackEvent += PlayerCountCallBack;
    }

    public override void Show(UIShowAnimation _animation = UIShowAnimation.None)
    {
        base.Show(_animation);
        RefreshInfo();
    }

    private void OnDisable()
    {
        levelDataCallBack.rankBackEvent -= PlayerRankCallBack;
        levelDataCallBack.topTenBackEvent -= TopTenPlayerCallBack;
        levelDataCallBack.selfBackEvent -= PlayerInfoCallBack;
        countDataCallBack.countBackEvent -= PlayerCountCallBack;
    }

    public void RefreshInfo()
    {
        // With no stored name, registration opens, but the level display, top-ten request and
        // upload below still run.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString(Config.PlayerPrefs.PlayerName)))
        {
            UIManager.Instance.OpenUI(Config.UIPrefab.RegisterUI, UIShowAnimation.None);
        }
        else
        {
            SelfName.text = PlayerPrefs.GetString(Config.PlayerPrefs.PlayerName);                
            DataManager.Instance.GetLevelByID(PlayerPrefs.GetString(Config.PlayerPrefs.PlayerName), levelDataCallBack);
        }
        SelfLevel.text = PlayerPrefs.GetInt(Config.PlayerPrefs.PlayerLevel).ToString();
        // The top-ten request is made with the local player's stored level as its argument.
        DataManager.Instance.GetTopTenLevelData(PlayerPrefs.GetInt(Config.PlayerPrefs.PlayerLevel), levelDataCallBack);

        UserUploadData uploadData = Tools.GetUserUploadData();
        DataManager.Instance.UpLoadLevelData(uploadData.UserID, uploadData.LevelIndex, uploadData.GameTime, uploadData.DeadTimes, levelDataCallBack);
    }

    private void RegisterPlayer()
    {
        DataManager.Instance.GetLevelPlayerCount(countDataCallBack);
    }

    private void PlayerCountCallBack()
    {
        // A count of -1 leaves the name unset and skips the upload.
        if(countDataCallBack.count == -1)
        {
            return;
        }

        // For example, a count of 42 produces the name player_42.
        PlayerPrefs.SetString(Config.PlayerPrefs.PlayerName, "player_" + countDataCallBack.count);

        UserUploadData uploadData = Tools.GetUserUploadData();
        DataManager.Instance.UpLoadLevelData(uploadData.UserID, uploadData.LevelIndex, uploadData.GameTime, uploadData.DeadTimes, levelDataCallBack);

    }

    private void PlayerRankCallBack()
    {
        SelfRank.text = levelDataCallBack.ranking.ToString();
    }

    private void TopTenPlayerCallBack()
    {
        // This requires TopTen and both text arrays to have at least ten entries.
        for (int i = 0; i < 10; i++)
        {
            ranklistName[i].text = levelDataCallBack.TopTen[i].ID;
            ranklistLevel[i].text = levelDataCallBack.TopTen[i].Level.ToString();
        }
    }

    private void PlayerInfoCallBack()
    {
        // A null record means the stored name is unknown to the server, so it is dropped and
        // replaced through the count request.
        if(levelDataCallBack.self == null)
        {
            PlayerPrefs.DeleteKey(Config.PlayerPrefs.PlayerName);
            RegisterPlayer();
        }
    }

    public void OnClickClose()
    {
        Hide(UIHideAnimation.None, false);
    }
}
