/// <summary>
/// 时装状态
/// </summary>
public enum FashionState
{
    normal,     //可穿
    locked,     //未解锁
    puton,      //已穿上
}
