/*
 * Reads one stamina shop entry from the keys "id", "name", "dsrp", "cost_silver" and
 * "cost_emoney", keeping the silver price and the diamond price as separate fields.
 */
using System.Collections.Generic;

/// <summary>
/// 商店的体力项（商店列表的 "actions" 一项）
/// </summary>
public class LGAction
{
    public int iId;             //商品ID
    public string strName;      //名字
    public string strDsrp;      //描述
    public int iCost_silver;    //价格（银币）
    public int iCost_emoney;    //价格（钻石）

    public LGAction(Dictionary<string, object> data)
    {
        iId = DictionaryUnity.GetSafeIntValue(data, "id");
        strName = DictionaryUnity.GetSafeStringValue(data, "name");
        strDsrp = DictionaryUnity.GetSafeStringValue(data, "dsrp");
        iCost_silver = DictionaryUnity.GetSafeIntValue(data, "cost_silver");
        iCost_emoney = DictionaryUnity.GetSafeIntValue(data, "cost_emoney");
    }
}
