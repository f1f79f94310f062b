/*
 * Handles the registration form. It checks the typed name locally, then asks the server whether
 * that name already exists. If the name is free, it is stored locally and current progress is
 * uploaded under it. Two callback objects keep the existence check separate from the upload
 * confirmation. After a successful upload the button is disabled, and one second later the
 * leaderboard reopens and this panel hides. Enabling this panel hides an open leaderboard.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegisterUI : BaseUI
{
    [SerializeField]
    private Text name;
    [SerializeField]
    private Text hint;
    [SerializeField]
    private Button btnRegister;

    private LevelDataCallBack levelDataCallBack = new LevelDataCallBack();
    private LevelDataCallBack selfDataCallBack = new LevelDataCallBack();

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
        if(UIManager.Instance.GetUI(Config.UIPrefab.RankUI) != null)
        {
            UIManager.Instance.GetUI(Config.UIPrefab.RankUI).Hide(UIHideAnimation.None,false);
        }
        levelDataCallBack.selfBackEvent += RegisterInfoCallBack;
        selfDataCallBack.selfBackEvent += Self_CallBack;
    }

    private void OnDisable()
    {
        levelDataCallBack.selfBackEvent -= RegisterInfoCallBack;
        selfDataCallBack.selfBackEvent -= Self_CallBack;
    }

    private void Self_CallBack()
    {
        // A non-null record means the name is taken; the name is saved locally only when it is
        // free.
        if (selfDataCallBack.self != null)
        {
            hint.text = I2.Loc.LocalizationManager.GetTermTranslation("已被注册");
            return;
        }
        PlayerPrefs.SetString(Config.PlayerPrefs.PlayerName, name.text);

        UserUploadData uploadData = Tools.GetUserUploadData();
        DataManager.Instance.UpLoadLevelData(uploadData.UserID, uploadData.LevelIndex, uploadData.GameTime, uploadData.DeadTimes, levelDataCallBack);
    }


    private void RegisterInfoCallBack()
    {
        hint.color = new Color(0, 1, 0);
        hint.text = "registered successf";
        btnRegister.interactable = false;
        // Called by string name, so the private OnClickClose must keep this name.
        Invoke("OnClickClose", 1f);
    }

    public void OnClickRegister()
    {
        if (string.IsNullOrEmpty(name.text))
        {
            hint.text = I2.Loc.LocalizationManager.GetTermTranslation("不能为空");
            return;
        }
        // Names of 20 or more characters are rejected, so 1 to 19 characters pass.
        if (name.text.Length >= 20)
        {
            hint.text = I2.Loc.LocalizationManager.GetTermTranslation("少于20个字符");
            return;
        }
        DataManager.Instance.GetLevelByID(name.text, selfDataCallBack);

    }

    private void OnClickClose()
    {
        UIManager.Instance.OpenUI(Config.UIPrefab.RankUI, UIShowAnimation.None);
        Hide(hideAnimation, true);
    }
}
