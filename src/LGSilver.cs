/*
 * Reads one silver shop item from its dictionary, taking id, name, description and diamond price
 * under the server's key names.
 */
using System.Collections.Generic;

/// <summary>
/// 商店的银币项（商店列表的 "silvers" 一项）
/// </summary>
public class LGSilver
{
    public int iId;             //商品ID
    public string strName;      //名字
    public string strDsrp;      //描述
    public int iCost_emoney;    //价格（钻石）

    public LGSilver(Dictionary<string, object> data)
    {
        iId = DictionaryUnity.GetSafeIntValue(data, "id");
        strName = DictionaryUnity.GetSafeStringValue(data, "name");
        strDsrp = DictionaryUnity.GetSafeStringValue(data, "dsrp");
        iCost_emoney = DictionaryUnity.GetSafeIntValue(data, "cost_emoney");
    }
}
