/// <summary>
/// 上传到排行榜的玩家数据
/// </summary>
[System.Serializable]
public class UserUploadData
{
    public string UserID;
    public int LevelIndex;
    public float GameTime;
    public int DeadTimes;
}
