/*
 * Holds one rank reward tier: the points needed, plus silver, diamonds and one item with its
 * count.
 */
using System.Collections.Generic;

/// <summary>
/// 排行奖励的一档（TxtFiles/RankRewardConfig 的一项）
/// </summary>
public class LGReward
{
    public int iUpGradeGroupNum;    //达到这一档需要的积分
    public int iSilver;             //银币
    public int iEnmonery;           //钻石
    public int iItemId;             //物品id
    public int iItemNum;            //物品数量

    public LGReward(Dictionary<string, object> data)
    {
        // Two fields do not share their key's name: "point" fills iUpGradeGroupNum, and "emoney"
        // fills iEnmonery.
        iUpGradeGroupNum = DictionaryUnity.GetSafeIntValue(data, "point");
        iSilver = DictionaryUnity.GetSafeIntValue(data, "silver");
        iEnmonery = DictionaryUnity.GetSafeIntValue(data, "emoney");
        iItemId = DictionaryUnity.GetSafeIntValue(data, "item_id");
        iItemNum = DictionaryUnity.GetSafeIntValue(data, "item_num");
    }
}
