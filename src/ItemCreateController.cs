/*
 * Spawns road items from the Items pool, loading the prefab named after the item type from
 * Resources on every call.
 */
using UnityEngine;
using PathologicalGames;

/// <summary>
/// 在路上生成道具（Prefabs/RunScene/Items/道具种类），从Items池取出
/// </summary>
public class ItemCreateController : MonoBehaviour
{
    public static ItemCreateController instance;

    void Awake()
    {
        instance = this;
    }

    public void AddItem(CreateItemData data)
    {
        GameObject prefab = Resources.Load("Prefabs/RunScene/Items/" + data.m_ItemType.ToString()) as GameObject;
        // The enum name must match a prefab file; a missing one is logged and the item is not
        // spawned.
        if (prefab == null)
        {
            Debug.LogError("no item prefab " + data.m_ItemType);
            return;
        }
        PoolManager.Pools["Items"].Spawn(prefab.transform, data.m_position, data.m_rotation);
    }
}
