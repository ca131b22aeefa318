using System.Collections.Generic;

/// <summary>
/// 玩家系统信息（登录回复的 "user"）
/// </summary>
public class LGUserInfo
{
    public LGUserInfo(Dictionary<string, object> data)
    {
    }
}
