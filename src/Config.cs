/// <summary>
/// 全局配置：资源路径、存档键名、颜色、语言
/// </summary>
public static class Config
{
    public static LanguageType languageType = LanguageType.Chinese;
    //排行榜服务器地址
    public static string ServerUrl = "http://localhost:5180/";
    //关卡配色，随音乐轮换
    public static string[] colors = new string[] { "#FF2DA2", "#FFB800", "#32FFF8", "#7CFF4F", "#A259FF", "#FF5A36" };

    public static class AudioClip
    {
        public const string music = "Audio/music";
    }
    public static class UIPrefab
    {
        public const string AskUI = "Prefab/UI/AskUI";
        public const string BackGroundUI = "Prefab/UI/BackGroundUI";
        public const string BlackUI = "Prefab/UI/BlackUI";
        public const string DeadEffectUI = "Prefab/UI/DeadEffectUI";
        public const string GameUI = "Prefab/UI/GameUI";
        public const string GreatUI = "Prefab/UI/GreatUI";
        public const string HintUI = "Prefab/UI/HintUI";
        public const string LevelTeachUI = "Prefab/UI/LevelTeachUI";
        public const string MissionUI = "Prefab/UI/MissionUI";
        public const string MusicUI = "Prefab/UI/MusicUI";
        public const string RankUI = "Prefab/UI/RankUI";
        public const string RegisterUI = "Prefab/UI/RegisterUI";
        public const string StartUI = "Prefab/UI/StartUI";
    }
    public static class Prefab
    {
        public const string Game = "Prefab/Game";
        public const string Title = "Prefab/Title";
        public const string titleParticle = "Prefab/titleParticle";
        public const string ObstacleParticle = "Prefab/ObstacleParticle";
        public const string PassParticle = "Prefab/PassParticle";
        public const string Prop = "Prefab/Prop/";//道具文件夹
    }
    public static class Path
    {
        public const string Level = "Prefab/Level/Level_";
        public const string bossLevel = "Prefab/Level/BossLevel_";
        public const string LevelRest = "Prefab/Level/LevelRest";
        public const string levelText = "Prefab/LevelText";
    }
    public static class Tag
    {
        public const string Player = "Player";
    }
    //存档键名
    public static class PlayerPrefs
    {
        public const string IsGread = "IsGread";
        public const string LastGreadDay = "LastGreadDay";
        public const string PlayerLevel = "PlayerLevel";
        public const string GameTime = "GameTime";
        public const string DeadTimes = "DeadTimes";
        public const string PlayerName = "PlayerName";
        public const string Gold = "Gold";
    }
    //任务存档键名
    public static class Mission
    {
        public const string CrossHighestLevel = "CrossHighestLevel";
        public const string CrossHighestLevelToaday = "CrossHighestLevelToaday";
        public const string CrossLevelCountDontDead = "CrossLevelCountDontDead";
        public const string CrossLevelDontDeadTypeIndex = "CrossLevelDontDeadTypeIndex";
        public const string PlayerLevelTypeIndex = "PlayerLevelTypeIndex";
        public const string RandomMissionIndex = "RandomMissionIndex";
        public const string LastShareDate = "LastShareDate";
    }
    public static class Setting
    {
        public const string OpenKeyAssistant = "OpenKeyAssistant";
    }
    public static class SettingName
    {
        public const float CameraDistance = 5f;//相机目标在飞机上方的距离
    }
    public static class Game
    {
        public static bool BeginGame;//是否已开始游戏
    }
}
