/*
 * Holds the first top-up gift: the amount and bonus diamonds in listAdditions, and the gift
 * contents in listRewards. Each value is converted with DictionaryUnity.GetIntValue.
 */
using System.Collections.Generic;

/// <summary>
/// 首充礼包（user.playerHandler.rechargeGift 回复的 "result"）
/// </summary>
public class LGPremiumGiftBagData
{
    public List<int> listAdditions = new List<int>();   //[0]充值金额 [1]赠送钻石
    public List<int> listRewards = new List<int>();     //礼包内容，同每日任务奖励

    public LGPremiumGiftBagData(Dictionary<string, object> data)
    {
        if (data == null)
            return;
        // A missing key gives an empty list through the ?? fallback, so neither list is ever null.
        foreach (object value in DictionaryUnity.GetSafeListValue(data, "additions") ?? new List<object>())
            listAdditions.Add(DictionaryUnity.GetIntValue(value));
        foreach (object value in DictionaryUnity.GetSafeListValue(data, "rewards") ?? new List<object>())
            listRewards.Add(DictionaryUnity.GetIntValue(value));
    }
}
