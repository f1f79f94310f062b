/// <summary>
/// 玩家人数的回调
/// </summary>
public class CountDataCallBack
{
    public int count = -1;//拿不到时为-1
    public event System.Action countBackEvent;

    public void SetCount(int _count)
    {
        count = _count;
        countBackEvent?.Invoke();
    }
}
