/// <summary>
/// 玩家人数的回调
/// </summary>
public class CountDataCallBack
{
    public int count = -1;//拿不到时为-1
    public delegate void countDelegate();
    public event countDelegate countBackEvent;

    public void SetCount(int _count)
    {
        count = _count;
        if (countBackEvent != null) countBackEvent();
    }
}
