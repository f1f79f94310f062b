using UnityEngine;

/// <summary>
/// 工具方法
/// </summary>
public static class Tools
{
    /// <summary>
    /// "#RRGGBB" 转颜色
    /// </summary>
    public static Color[] HexToColor(string[] _hex)
    {
        Color[] colors = new Color[_hex.Length];
        for (int i = 0; i < _hex.Length; i++)
        {
            int rgb = System.Convert.ToInt32(_hex[i].TrimStart('#'), 16);
            colors[i] = new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f);
        }
        return colors;
    }
    /// <summary>
    /// 取下标处的颜色和它的下一个（末尾接回开头）
    /// </summary>
    public static Color[] GetTwoColor(Color[] _colors, int _index)
    {
        return new Color[] { _colors[_index], _colors[(_index + 1) % _colors.Length] };
    }
    /// <summary>
    /// 第 _index 关的提示词条（0 到 14 关）
    /// </summary>
    public static string GetLevelHintWithIndex(int _index)
    {
        return "LevelHint" + _index;
    }
    /// <summary>
    /// 从存档取出要上传的玩家数据
    /// </summary>
    public static UserUploadData GetUserUploadData()
    {
        UserUploadData data = new UserUploadData();
        data.UserID = PlayerPrefs.GetString(Config.PlayerPrefs.PlayerName);
        data.LevelIndex = PlayerPrefs.GetInt(Config.PlayerPrefs.PlayerLevel);
        data.GameTime = PlayerPrefs.GetFloat(Config.PlayerPrefs.GameTime);
        data.DeadTimes = PlayerPrefs.GetInt(Config.PlayerPrefs.DeadTimes);
        return data;
    }
}
