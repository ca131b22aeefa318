/*
 * Reads the sign-in day from "num"; null data leaves iNum at 0, the value that means already
 * signed today.
 */
using System.Collections.Generic;

/// <summary>
/// 签到信息（登录回复的 "sign"）
/// </summary>
public class LGSignInData
{
    public int iNum;    //今天签到的是第几天，0:今天已签到

    public LGSignInData(Dictionary<string, object> data)
    {
        if (data == null)
            return;
        iNum = DictionaryUnity.GetSafeIntValue(data, "num");
    }
}
