/*
 * Parses one stage entry. iCondition_now and iCondition_num are stored as sent; nothing here
 * compares them or checks strCondition_dsrp.
 */
using System.Collections.Generic;

/// <summary>
/// 关卡（fight.copyHandler.getList 的一项）
/// </summary>
public class LGCheckpointItemData
{
    public int iId;                     //关卡ID
    public string strCondition_dsrp;    //解锁条件，空表示已解锁
    public int iCondition_num;          //条件目标
    public int iCondition_now;          //条件当前值
    public int iSilver;                 //解锁价格（银币）

    public LGCheckpointItemData(Dictionary<string, object> data)
    {
        iId = DictionaryUnity.GetSafeIntValue(data, "id");
        strCondition_dsrp = DictionaryUnity.GetSafeStringValue(data, "condition_dsrp");
        iCondition_num = DictionaryUnity.GetSafeIntValue(data, "condition_num");
        iCondition_now = DictionaryUnity.GetSafeIntValue(data, "condition_now");
        iSilver = DictionaryUnity.GetSafeIntValue(data, "silver");
    }
}
