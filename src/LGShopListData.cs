/*
 * Builds the shop catalogue from the reply's "result" object by turning each entry of "actions",
 * "silvers" and "props" into its item class, keeping the server's order.
 */
using System.Collections.Generic;

/// <summary>
/// 商店列表（shop.shopHandler.getList 的回复）
/// </summary>
public class LGShopListData
{
    public List<LGAction> listActions = new List<LGAction>();      //体力
    public List<LGSilver> listSilvers = new List<LGSilver>();      //银币
    public List<LGProp> listProps = new List<LGProp>();            //道具
    public List<LGDiamond> listDiamonds = new List<LGDiamond>();   //钻石

    /// <summary>
    /// Gives a catalogue with all lists empty.
    /// </summary>
    public LGShopListData()
    {
    }

    public LGShopListData(Dictionary<string, object> msg)
    {
        Dictionary<string, object> result = DictionaryUnity.GetSafeDictionaryValue(msg, "result");
        // A reply without "result" leaves every list empty.
        if (result == null)
            return;
        // A missing list key falls back to an empty list, so that category is skipped.
        foreach (object item in DictionaryUnity.GetSafeListValue(result, "actions") ?? new List<object>())
            listActions.Add(new LGAction(item as Dictionary<string, object>));
        foreach (object item in DictionaryUnity.GetSafeListValue(result, "silvers") ?? new List<object>())
            listSilvers.Add(new LGSilver(item as Dictionary<string, object>));
        foreach (object item in DictionaryUnity.GetSafeListValue(result, "props") ?? new List<object>())
            listProps.Add(new LGProp(item as Dictionary<string, object>));
    }
}
