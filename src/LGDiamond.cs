/*
 * Holds one diamond top-up entry from the DiamondConfig text file. strPro_Id keeps the billing
 * point as a string, while the id and the price are ints.
 */
using System.Collections.Generic;

/// <summary>
/// 钻石充值项（TxtFiles/DiamondConfig 的一项）
/// </summary>
public class LGDiamond
{
    public int iId;             //商品ID
    public string strName;      //名字
    public string strDsrp;      //描述
    public int iCost_rmb;       //价格（元）
    public string strPro_Id;    //计费点

    public LGDiamond(Dictionary<string, object> data)
    {
        iId = DictionaryUnity.GetSafeIntValue(data, "id");
        strName = DictionaryUnity.GetSafeStringValue(data, "name");
        strDsrp = DictionaryUnity.GetSafeStringValue(data, "dsrp");
        iCost_rmb = DictionaryUnity.GetSafeIntValue(data, "cost_rmb");
        strPro_Id = DictionaryUnity.GetSafeStringValue(data, "pro_id");
    }
}
