/// <summary>
/// 新手引导箭头的类型
/// </summary>
public enum NewGuideArowLabelType
{
    /// <summary>
    /// Values are implicit from 0 in this order, so reordering changes them.
    /// </summary>
    nothing,        //只有箭头
    click_role,     //点击角色
    move_up,        //上滑
    move_down,      //下滑
    move_left,      //左滑
    move_right,     //右滑
}
