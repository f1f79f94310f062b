/// <summary>
/// 连续通关不死任务，第 i 项要求连续通过 5*(i+1) 关；名字即 I2 词条
/// </summary>
public enum CrossLevelDontDeadType
{
    连续通过5关,
    连续通过10关
}
