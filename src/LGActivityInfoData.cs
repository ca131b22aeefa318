/*
 * Holds exchange event progress: the collected and total counts, the step reached, and one LGInfo
 * per element of "list". A null dictionary leaves the counts at zero and the list empty, and a
 * missing array keeps the counts already read.
 */
using System.Collections.Generic;

/// <summary>
/// 兑换活动信息（兑换信息回复的 "result"）
/// </summary>
public class LGActivityInfoData
{
    public int iNum;        //已收集的数量
    public int iTotal;      //总数量
    public int iStep;       //已兑换到第几档
    public List<LGInfo> listInfos = new List<LGInfo>();

    public LGActivityInfoData(Dictionary<string, object> data)
    {
        if (data == null)
            return;
        iNum = DictionaryUnity.GetSafeIntValue(data, "num");
        iTotal = DictionaryUnity.GetSafeIntValue(data, "total");
        iStep = DictionaryUnity.GetSafeIntValue(data, "step");
        List<object> list = DictionaryUnity.GetSafeListValue(data, "list");
        if (list == null)
            return;
        foreach (object item in list)
            listInfos.Add(new LGInfo(item as Dictionary<string, object>));
    }
}
