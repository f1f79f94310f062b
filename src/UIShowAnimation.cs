/// <summary>
/// ui显示动画
/// </summary>
public enum UIShowAnimation
{
    None,
    LeftMoveToCenter,//左边移动到中间
    RightMoveToCenter,//右边移动到中间
    Scale//拉伸出现
}
