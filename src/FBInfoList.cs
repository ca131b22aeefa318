/*
 * Builds the level list from the "copy" array of a reply. A null dictionary or a missing array
 * leaves it empty, and an entry that is not a dictionary becomes an FBInfo with id 0.
 */
using System.Collections.Generic;

/// <summary>
/// 关卡列表（登录回复的 "copy"）
/// </summary>
public class FBInfoList
{
    public List<FBInfo> fbInfoList = new List<FBInfo>();

    public FBInfoList(Dictionary<string, object> data)
    {
        if (data == null)
            return;
        List<object> list = DictionaryUnity.GetSafeListValue(data, "copy");
        if (list == null)
            return;
        foreach (object item in list)
            fbInfoList.Add(new FBInfo(item as Dictionary<string, object>));
    }
}
