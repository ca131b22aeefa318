/*
 * Parses the "roles" array into LGCharacterInfo entries and keeps them current by replacing
 * entries in place when a role reply arrives.
 */
using System.Collections.Generic;

/// <summary>
/// 角色列表（登录回复的 "roles"）
/// </summary>
public class LGCharacterList
{
    public List<LGCharacterInfo> listCharacter = new List<LGCharacterInfo>();

    public LGCharacterList(Dictionary<string, object> data)
    {
        if (data == null)
            return;
        List<object> list = DictionaryUnity.GetSafeListValue(data, "roles");
        if (list == null)
            return;
        foreach (object item in list)
            listCharacter.Add(new LGCharacterInfo(item as Dictionary<string, object>));
    }

    /// <summary>
    /// 用服务器回复的角色数据替换列表中同类型的角色
    /// </summary>
    public void UpdateCharacterInfo(LGChangeRoleData data)
    {
        // Every entry with the reply's type is replaced, each one merged with its own old values.
        // If none matches, the list is left unchanged and nothing is added.
        for (int i = 0; i < listCharacter.Count; i++)
        {
            if (listCharacter[i].iType == data.iType)
                listCharacter[i] = new LGCharacterInfo(data, listCharacter[i]);
        }
    }
}
