/*
 * Turns the "rewards" array of the rank reward config into LGReward tiers.
 */
using System.Collections.Generic;

/// <summary>
/// 排行奖励表（TxtFiles/RankRewardConfig），按积分从低到高
/// </summary>
public class LGRankRewardData
{
    public List<LGReward> listRewards = new List<LGReward>();

    public LGRankRewardData(Dictionary<string, object> data)
    {
        if (data == null)
            return;
        List<object> list = DictionaryUnity.GetSafeListValue(data, "rewards");
        if (list == null)
            return;
        // Tiers are kept in file order; nothing here sorts them by iUpGradeGroupNum.
        foreach (object item in list)
            listRewards.Add(new LGReward(item as Dictionary<string, object>));
    }
}
