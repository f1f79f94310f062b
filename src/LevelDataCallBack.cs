using System.Collections.Generic;

/// <summary>
/// 排行数据的回调：DataManager填入服务器的回复并触发事件
/// </summary>
public class LevelDataCallBack
{
    public LevelData self;//玩家自己的记录，没有时为null
    public int ranking;//玩家排名，从1开始
    public List<LevelData> TopTen = new List<LevelData>();
    public event System.Action selfBackEvent;
    public event System.Action rankBackEvent;
    public event System.Action topTenBackEvent;

    public void SetSelf(LevelData _self, int _ranking)
    {
        self = _self;
        ranking = _ranking;
        selfBackEvent?.Invoke();
        rankBackEvent?.Invoke();
    }
    public void SetTopTen(List<LevelData> _topTen)
    {
        TopTen = _topTen;
        topTenBackEvent?.Invoke();
    }
}
