/*
 * Turns each element of a reply's "result" array into an achievement. A null message or a missing
 * array gives an empty list, and an element that is not a dictionary becomes an empty entry.
 */
using System.Collections.Generic;

/// <summary>
/// 成就列表（整条回复，"result" 为成就数组）
/// </summary>
public class LGAchieveListData
{
    public List<LGAchieveItemInfoData> listAchieveItems = new List<LGAchieveItemInfoData>();

    public LGAchieveListData(Dictionary<string, object> msg)
    {
        if (msg == null)
            return;
        List<object> list = DictionaryUnity.GetSafeListValue(msg, "result");
        if (list == null)
            return;
        foreach (object item in list)
            listAchieveItems.Add(new LGAchieveItemInfoData(item as Dictionary<string, object>));
    }
}
