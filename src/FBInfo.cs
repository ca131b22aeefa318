/*
 * Holds one level id: the parameterless constructor gives 1, while a null dictionary leaves it at
 * 0.
 */
using System.Collections.Generic;

/// <summary>
/// 关卡（副本）
/// </summary>
public class FBInfo
{
    public int iId;     //关卡ID

    /// <summary>
    /// 没有网络时用第一关
    /// </summary>
    public FBInfo()
    {
        iId = 1;
    }

    public FBInfo(Dictionary<string, object> data)
    {
        if (data == null)
            return;
        iId = DictionaryUnity.GetSafeIntValue(data, "id");
    }
}
