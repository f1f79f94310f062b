/// <summary>
/// 发行渠道：本包发布到的商店
/// </summary>
[System.Serializable]
public class TDSDK
{
    public enum _Channel { Browser, TapTap }
    public _Channel _channel = _Channel.Browser;
}
