/// <summary>
/// 排行榜上一个玩家的记录
/// </summary>
[System.Serializable]
public class LevelData
{
    public string ID;
    public int Level;
    public float GameTime;
    public int DeadTimes;
}
