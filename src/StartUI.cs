using UnityEngine;

/// <summary>
/// 开始界面
/// </summary>
public class StartUI : BaseUI
{
    //点击开始游戏
    public void OnClickStart()
    {
        Hide();
        GameManager.Instance.SetGameState(true);
    }
    //点击排行榜
    public void OnClickRank()
    {
        UIManager.Instance.OpenUI(Config.UIPrefab.RankUI);
    }
}
