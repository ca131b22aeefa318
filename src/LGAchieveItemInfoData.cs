/*
 * Reads one achievement: id, target, current progress, name and reward ints. The name and the
 * reward list are set before the null check, so a null entry yields empty values rather than null
 * fields.
 */
using System.Collections.Generic;

/// <summary>
/// 成就的一项，奖励同每日任务
/// </summary>
public class LGAchieveItemInfoData
{
    public int iId;                 //成就ID
    public int iAim;                //目标数量
    public int iNow;                //当前数量
    public string strName;          //名字
    public List<int> listRewards;   //奖励

    public LGAchieveItemInfoData(Dictionary<string, object> data)
    {
        strName = string.Empty;
        listRewards = new List<int>();
        if (data == null)
            return;
        iId = DictionaryUnity.GetSafeIntValue(data, "id");
        iAim = DictionaryUnity.GetSafeIntValue(data, "aim");
        iNow = DictionaryUnity.GetSafeIntValue(data, "now");
        strName = DictionaryUnity.GetSafeStringValue(data, "name");
        listRewards = new List<int>();
        List<object> rewards = DictionaryUnity.GetSafeListValue(data, "rewards");
        if (rewards != null)
        {
            // Each reward is converted with GetIntValue, and a missing "rewards" array leaves the
            // list empty.
            foreach (object value in rewards)
                listRewards.Add(DictionaryUnity.GetIntValue(value));
        }
    }
}
