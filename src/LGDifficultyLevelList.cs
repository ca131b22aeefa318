/*
 * Parses the difficulty config entries and picks the one that applies to a given level.
 */
using System.Collections.Generic;

/// <summary>
/// 难度等级列表
/// </summary>
public class LGDifficultyLevelList
{
    public List<LGDifficultyLevel> listLevels = new List<LGDifficultyLevel>();

    public LGDifficultyLevelList(List<object> data)
    {
        foreach (object item in data)
            listLevels.Add(new LGDifficultyLevel(item as Dictionary<string, object>));
    }

    /// <summary>
    /// 按难度取配置，超过最高难度时取最高的
    /// </summary>
    public LGDifficultyLevel GetDifficultyLevelDataByLevel(int level)
    {
        // Needs at least one entry. The last entry in list order with iLevel <= level wins: with
        // levels 1, 2, 3, a request for 5 gives 3, and a request for 0 falls back to
        // listLevels[0]. The result is the highest fitting level only when entries are in
        // ascending order.
        LGDifficultyLevel data = listLevels[0];
        foreach (LGDifficultyLevel item in listLevels)
        {
            if (item.iLevel <= level)
                data = item;
        }
        return data;
    }
}
