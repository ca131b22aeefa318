/*
 * Holds the run's chest and beer chances as ints read from "config"; a null entry leaves both at
 * 0.
 */
using System.Collections.Generic;

/// <summary>
/// 跑酷的随机概率（开始游戏回复的 "config"）
/// </summary>
public class LGRandomConfig
{
    public int iChest;      //宝箱概率
    public int iBeer;       //啤酒概率

    public LGRandomConfig(Dictionary<string, object> data)
    {
        if (data == null)
            return;
        iChest = DictionaryUnity.GetSafeIntValue(data, "chest");
        iBeer = DictionaryUnity.GetSafeIntValue(data, "beer");
    }
}
