/*
 * Holds the player's own leaderboard row. It adds floor and floor points to the rank, score and
 * name of an ordinary row, and LGRankListData builds it from "mine".
 */
using System.Collections.Generic;

/// <summary>
/// 排行榜中自己的一行
/// </summary>
public class LGMyRankItemData
{
    public int iRank;       //名次
    public int iScore;      //分数
    public string strName;  //名字
    public int iFloor;      //段位
    public int iPoint;      //段位积分

    public LGMyRankItemData(Dictionary<string, object> data)
    {
        strName = string.Empty;
        // A null row keeps strName empty and every number at 0.
        if (data == null)
            return;
        iRank = DictionaryUnity.GetSafeIntValue(data, "rank");
        iScore = DictionaryUnity.GetSafeIntValue(data, "score");
        strName = DictionaryUnity.GetSafeStringValue(data, "name");
        iFloor = DictionaryUnity.GetSafeIntValue(data, "floor");
        iPoint = DictionaryUnity.GetSafeIntValue(data, "point");
    }
}
