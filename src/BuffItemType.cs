/// <summary>
/// 开局道具的效果（与使用道具任务的obj对应）
/// </summary>
public enum BuffItemType
{
    /// <summary>
    /// Values start at 1 so they match the obj ids of use-item tasks.
    /// </summary>
    StartSprint = 1,    //开局冲刺
    EndSprint,          //死亡冲刺
    AddHP,              //加血
}
