using UnityEngine;

/// <summary>
/// 要生成的道具
/// </summary>
public class CreateItemData
{
    /// <summary>
    /// The enum name must match a prefab name under Prefabs/RunScene/Items.
    /// </summary>
    public ItemType m_ItemType;         //道具种类
    public Vector3 m_position;          //位置
    public Quaternion m_rotation;       //朝向
    public int m_roadType;              //所在路段的种类
}
