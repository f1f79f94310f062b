/// <summary>
/// 任务类型
/// </summary>
public enum MissionType
{
    CrossLevelDontDeadType,//连续通关不死
    PlayerLevelType,//玩家等级
    RandomMissionType,//随机任务
    ShareType//分享
}
