/*
 * Holds a puzzle piece reply: the pieces in chips and today's remaining draws in iNum.
 */
using System.Collections.Generic;

/// <summary>
/// 拼图碎片（getChips和抽奖回复的 "result"）：碎片 "chips" 和今天剩余的抽奖次数 "num"
/// </summary>
public class LGPuzzleListData
{
    public LGChipsData chips;   //碎片
    public int iNum;            //剩余抽奖次数

    public LGPuzzleListData(Dictionary<string, object> data)
    {
        // chips is created before data is checked, so it is never null; with null data, iNum stays
        // 0.
        chips = new LGChipsData(DictionaryUnity.GetSafeDictionaryValue(data, "chips"));
        if (data == null)
            return;
        iNum = DictionaryUnity.GetSafeIntValue(data, "num");
    }
}
