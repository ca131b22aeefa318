/*
 * Holds one shop prop from "props": its id, level, name, description, and upgrade price in both
 * silver and diamonds.
 */
using System.Collections.Generic;

/// <summary>
/// 商店的道具项（商店列表的 "props" 一项）
/// </summary>
public class LGProp
{
    public int iId;             //道具ID
    public int iLv;             //等级
    public string strName;      //名字
    public string strDsrp;      //描述
    public int iCost_silver;    //升级价格（银币）
    public int iCost_emoney;    //升级价格（钻石）

    public LGProp(Dictionary<string, object> data)
    {
        // The two prices are read separately from "cost_silver" and "cost_emoney"; nothing here
        // decides which one applies.
        iId = DictionaryUnity.GetSafeIntValue(data, "id");
        iLv = DictionaryUnity.GetSafeIntValue(data, "lv");
        strName = DictionaryUnity.GetSafeStringValue(data, "name");
        strDsrp = DictionaryUnity.GetSafeStringValue(data, "dsrp");
        iCost_silver = DictionaryUnity.GetSafeIntValue(data, "cost_silver");
        iCost_emoney = DictionaryUnity.GetSafeIntValue(data, "cost_emoney");
    }
}
