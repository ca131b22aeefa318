/*
 * Parses a leaderboard: the player's own row from "mine" and the other rows from "list".
 */
using System.Collections.Generic;

/// <summary>
/// 排行榜（登录回复的 "rank"，排行榜回复的 "result"）
/// </summary>
public class LGRankListData
{
    public LGMyRankItemData mineData;   //自己，没有时为null
    public List<LGRankItemData> listRankItems = new List<LGRankItemData>();

    public LGRankListData(Dictionary<string, object> data)
    {
        if (data == null)
            return;
        // "mine" is read before "list", so mineData is still set when "list" is missing; without
        // "mine" it stays null. A null reply leaves both empty.
        Dictionary<string, object> mine = DictionaryUnity.GetSafeDictionaryValue(data, "mine");
        if (mine != null)
            mineData = new LGMyRankItemData(mine);
        List<object> list = DictionaryUnity.GetSafeListValue(data, "list");
        if (list == null)
            return;
        foreach (object item in list)
            listRankItems.Add(new LGRankItemData(item as Dictionary<string, object>));
    }
}
