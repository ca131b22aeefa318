/// <summary>
/// 格子状态（签到、关卡）
/// </summary>
public enum ItemState
{
    Normal,     //未到
    Change,     //当前
    Finish,     //已完成
    Lock,       //未解锁
}
