/*
 * Holds one tier of the exchange event: its step, the amount to collect, and reward values
 * converted one by one with DictionaryUnity.GetIntValue.
 */
using System.Collections.Generic;

/// <summary>
/// 兑换活动的一档，奖励同每日任务
/// </summary>
public class LGInfo
{
    public int iStep;               //第几档
    public int iNum;                //需要收集的数量
    public List<int> listRewards;   //奖励

    public LGInfo(Dictionary<string, object> data)
    {
        // listRewards is created before the null check, so it is never null. A null entry or a
        // missing "rewards" leaves it empty.
        listRewards = new List<int>();
        if (data == null)
            return;
        iStep = DictionaryUnity.GetSafeIntValue(data, "step");
        iNum = DictionaryUnity.GetSafeIntValue(data, "num");
        listRewards = new List<int>();
        List<object> rewards = DictionaryUnity.GetSafeListValue(data, "rewards");
        if (rewards != null)
        {
            foreach (object value in rewards)
                listRewards.Add(DictionaryUnity.GetIntValue(value));
        }
    }
}
