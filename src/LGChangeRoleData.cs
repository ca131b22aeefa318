/*
 * Wraps the role dictionary returned when a role is set as default or unlocked. It keeps the raw
 * dictionary so LGCharacterInfo can tell which keys the reply carried.
 */
using System.Collections.Generic;

/// <summary>
/// 设置默认角色、解锁角色的回复（"result" 为一条角色数据）
/// </summary>
public class LGChangeRoleData
{
    public int iType;                           //角色类型
    public Dictionary<string, object> dicRole;  //角色数据

    public LGChangeRoleData(Dictionary<string, object> data)
    {
        // A null reply becomes an empty dictionary, so dicRole is never null.
        dicRole = data != null ? data : new Dictionary<string, object>();
        iType = DictionaryUnity.GetSafeIntValue(dicRole, "type");
    }
}
