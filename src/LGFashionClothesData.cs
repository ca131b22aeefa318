/*
 * Holds one outfit of a role: its texture id iTex and how it is unlocked, with iCondition_num_now
 * as the collected amount toward iCondition_num.
 */
using System.Collections.Generic;

/// <summary>
/// 一件时装（时装列表的一项）
/// </summary>
public class LGFashionClothesData
{
    public int iTex;                    //时装ID（贴图）
    public string strCondition_type;    //解锁方式：collect, silver, emoney
    public string strCondition_dsrp;    //解锁条件描述
    public int iCondition_num;          //解锁需要的数量，0为已解锁
    public int iCondition_num_now;      //已收集的数量

    /// <summary>
    /// Every field is read straight from the entry. strCondition_type is kept as the raw string
    /// sent and is not mapped to any enum.
    /// </summary>
    public LGFashionClothesData(Dictionary<string, object> data)
    {
        iTex = DictionaryUnity.GetSafeIntValue(data, "tex");
        strCondition_type = DictionaryUnity.GetSafeStringValue(data, "condition_type");
        strCondition_dsrp = DictionaryUnity.GetSafeStringValue(data, "condition_dsrp");
        iCondition_num = DictionaryUnity.GetSafeIntValue(data, "condition_num");
        iCondition_num_now = DictionaryUnity.GetSafeIntValue(data, "condition_num_now");
    }
}
