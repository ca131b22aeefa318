/*
 * Holds one ordinary leaderboard row: rank, score and name.
 */
using System.Collections.Generic;

/// <summary>
/// 排行榜的一行
/// </summary>
public class LGRankItemData
{
    public int iRank;       //名次
    public int iScore;      //分数
    public string strName;  //名字

    public LGRankItemData(Dictionary<string, object> data)
    {
        strName = string.Empty;
        // A null row keeps strName empty and both numbers at 0.
        if (data == null)
            return;
        iRank = DictionaryUnity.GetSafeIntValue(data, "rank");
        iScore = DictionaryUnity.GetSafeIntValue(data, "score");
        strName = DictionaryUnity.GetSafeStringValue(data, "name");
    }
}
