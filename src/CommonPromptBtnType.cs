/// <summary>
/// 公共提示框的按钮类型
/// </summary>
public enum CommonPromptBtnType
{
    ok,
    back,
    share,
    gotobtn,
}
