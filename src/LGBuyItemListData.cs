/*
 * Parses the pre-game item list and turns owned items into run buffs in two steps. UseAllItemOnce
 * builds the request and the buff list. After the server accepts, UseAllItemOnceConfirm is called
 * with that same list to lower the owned counts.
 */
using System.Collections.Generic;

/// <summary>
/// 开局道具列表（shop.shopHandler.getPrewarList 的回复）
/// </summary>
public class LGBuyItemListData
{
    public List<LGBuyItemData> listResults = new List<LGBuyItemData>();

    public LGBuyItemListData(Dictionary<string, object> msg)
    {
        // A missing "result" gives an empty list. An element that is not a dictionary is passed on
        // as null.
        foreach (object item in DictionaryUnity.GetSafeListValue(msg, "result") ?? new List<object>())
            listResults.Add(new LGBuyItemData(item as Dictionary<string, object>));
    }

    // 道具ID对应的效果，417是买下即生效的随机加成，不在其中
    private static bool GetBuffType(int id, out BuffItemType type)
    {
        // The type is assigned before the range check because an out parameter must be set on
        // every path. For example, id 415 gives (BuffItemType)2 and returns true, while 413 or 417
        // return false.
        type = (BuffItemType)(id - 413);
        return id >= 414 && id <= 416;
    }

    /// <summary>
    /// 每种拥有的开局道具各用一个：param 为发给服务器的 道具ID:数量，list 为这局用到的效果
    /// 有道具可用时返回true
    /// </summary>
    public bool UseAllItemOnce(ref Dictionary<string, object> param, ref List<BuffItemType> list)
    {
        // list is replaced with a new list, but param is filled in place, so the caller must pass
        // a non-null dictionary. Each usable item adds its id as a string key with value 1.
        list = new List<BuffItemType>();
        foreach (LGBuyItemData item in listResults)
        {
            BuffItemType type;
            if (item.iNow > 0 && GetBuffType(item.iId, out type))
            {
                param[item.iId.ToString()] = 1;
                list.Add(type);
            }
        }
        return list.Count > 0;
    }

    /// <summary>
    /// 服务器确认开始后扣掉用掉的道具
    /// </summary>
    public void UseAllItemOnceConfirm(List<BuffItemType> list)
    {
        foreach (LGBuyItemData item in listResults)
        {
            BuffItemType type;
            // Matches by buff type, not by id, and relies on UseAllItemOnce having already
            // required iNow > 0.
            if (GetBuffType(item.iId, out type) && list.Contains(type))
                item.iNow--;
        }
    }
}
