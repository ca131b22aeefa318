/*
 * Turns the "result" array of the outfit reply into LGFashionClothesData entries in the order
 * sent; a missing "result" gives an empty list.
 */
using System.Collections.Generic;

/// <summary>
/// 角色的时装列表（entity.clothesHandler.getInfo 的回复）
/// </summary>
public class LGFashionClothesList
{
    public List<LGFashionClothesData> listResults = new List<LGFashionClothesData>();

    public LGFashionClothesList(Dictionary<string, object> msg)
    {
        foreach (object item in DictionaryUnity.GetSafeListValue(msg, "result") ?? new List<object>())
            listResults.Add(new LGFashionClothesData(item as Dictionary<string, object>));
    }
}
