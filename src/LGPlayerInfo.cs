/*
 * Holds the player's account data as ints: id, level, experience within the current level, silver,
 * diamonds, stamina, best score and the first top-up gift flag.
 */
using System.Collections.Generic;

/// <summary>
/// 玩家信息（登录回复和玩家数据回复的 "player"）
/// </summary>
public class LGPlayerInfo
{
    public int iId;             //玩家ID
    public int iLv;             //等级
    public int iExp;            //当前等级的经验
    public int iSilver;         //银币
    public int iEmoney;         //钻石
    public int iAction;         //体力
    public int iScore;          //最高分
    public int iGift;           //首充礼包是否已领取 1:已领取

    public LGPlayerInfo(Dictionary<string, object> data)
    {
        // A null entry leaves every field at 0, so iGift is then not 1.
        if (data == null)
            return;
        iId = DictionaryUnity.GetSafeIntValue(data, "id");
        iLv = DictionaryUnity.GetSafeIntValue(data, "lv");
        iExp = DictionaryUnity.GetSafeIntValue(data, "exp");
        iSilver = DictionaryUnity.GetSafeIntValue(data, "silver");
        iEmoney = DictionaryUnity.GetSafeIntValue(data, "emoney");
        iAction = DictionaryUnity.GetSafeIntValue(data, "action");
        iScore = DictionaryUnity.GetSafeIntValue(data, "score");
        iGift = DictionaryUnity.GetSafeIntValue(data, "gift");
    }
}
