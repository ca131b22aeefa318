/*
 * Parses a car list reply: "msg" goes into strMsg, and each element of "result" becomes an
 * LGCarInfo, in the order sent.
 */
using System.Collections.Generic;

/// <summary>
/// 汽车列表（整条回复，"result" 为汽车数组）
/// </summary>
public class LGCarListData
{
    public string strMsg;   //回复的 "msg"
    public List<LGCarInfo> listCarItems = new List<LGCarInfo>();

    public LGCarListData(Dictionary<string, object> msg)
    {
        strMsg = string.Empty;
        // A null reply or a missing "result" leaves the list empty; strMsg stays empty for a null
        // reply.
        if (msg == null)
            return;
        strMsg = DictionaryUnity.GetSafeStringValue(msg, "msg");
        List<object> list = DictionaryUnity.GetSafeListValue(msg, "result");
        if (list == null)
            return;
        foreach (object item in list)
            listCarItems.Add(new LGCarInfo(item as Dictionary<string, object>));
    }
}
