/*
 * Wraps a draw reply by parsing its "result" dictionary into a newly built LGPuzzleListData.
 */
using System.Collections.Generic;

/// <summary>
/// 抽奖回复：result里是抽到的碎片和剩余次数
/// </summary>
public class LGLuckyDrawGetDebrisData
{
    public LGPuzzleListData result;     //chips.iGroup, chips.iChip, iNum

    public LGLuckyDrawGetDebrisData(Dictionary<string, object> data)
    {
        result = new LGPuzzleListData(DictionaryUnity.GetSafeDictionaryValue(data, "result"));
    }
}
