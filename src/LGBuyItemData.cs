/*
 * Holds one pre-game item parsed from a server entry. LGBuyItemListData builds one for each
 * element of "result" and later lowers iNow when the server confirms a run.
 */
using System.Collections.Generic;

/// <summary>
/// 开局道具（shop.shopHandler.getPrewarList 的一项）
/// </summary>
public class LGBuyItemData
{
    public int iId;             //道具ID
    public string strName;      //名字
    public string strDsrp;      //描述
    public int iLv;             //等级
    public int iCost_silver;    //价格（银币）
    public int iNow;            //拥有数量

    /// <summary>
    /// Each field is read from the key shown. "num" fills iNow, the owned count that UseAllItemOnce
    /// checks and UseAllItemOnceConfirm lowers.
    /// </summary>
    public LGBuyItemData(Dictionary<string, object> data)
    {
        iId = DictionaryUnity.GetSafeIntValue(data, "id");
        strName = DictionaryUnity.GetSafeStringValue(data, "name");
        strDsrp = DictionaryUnity.GetSafeStringValue(data, "dsrp");
        iLv = DictionaryUnity.GetSafeIntValue(data, "lv");
        iCost_silver = DictionaryUnity.GetSafeIntValue(data, "cost_silver");
        iNow = DictionaryUnity.GetSafeIntValue(data, "num");
    }
}
