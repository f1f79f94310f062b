/// <summary>
/// ui隐藏动画
/// </summary>
public enum UIHideAnimation
{
    None,
    CenterMoveToLeft,//中间移动到左边
    CenterMoveToRight,//中间移动到右边
    Scale//缩小消失
}
