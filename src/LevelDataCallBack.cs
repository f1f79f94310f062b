using System.Collections.Generic;

/// <summary>
/// 排行数据的回调：DataManager填入服务器的回复并触发事件
/// </summary>
public class LevelDataCallBack
{
    public LevelData self;//玩家自己的记录，没有时为null
    public int ranking;//玩家排名，从1开始
    public List<LevelData> TopTen = new List<LevelData>();
    public delegate void levelDataDelegate();
    public event levelDataDelegate selfBackEvent;
    public event levelDataDelegate rankBackEvent;
    public event levelDataDelegate topTenBackEvent;

    public void SetSelf(LevelData _self, int _ranking)
    {
        self = _self;
        ranking = _ranking;
        if (selfBackEvent != null) selfBackEvent();
        if (rankBackEvent != null) rankBackEvent();
    }
    public void SetTopTen(List<LevelData> _topTen)
    {
        TopTen = _topTen;
        if (topTenBackEvent != null) topTenBackEvent();
    }
}
