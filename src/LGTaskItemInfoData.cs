/*
 * Reads one daily task from its dictionary: numeric fields, title and a reward list of ints. Title
 * and rewards start out as an empty string and an empty list, so a null dictionary still gives
 * usable, empty values.
 */
using System.Collections.Generic;

/// <summary>
/// 每日任务的一项
/// 奖励 listRewards：[0]100 [1]银币201 [2]钻石301 [3]101 [4]物品ID [5]物品数量
/// </summary>
public class LGTaskItemInfoData
{
    public int iId;                 //任务ID
    public int iType;               //任务类型
    public int iObj;                //任务对象
    public int iAim;                //目标数量
    public int iNow;                //当前数量
    public string strTitle;         //标题
    public List<int> listRewards;   //奖励

    public LGTaskItemInfoData(Dictionary<string, object> data)
    {
        strTitle = string.Empty;
        listRewards = new List<int>();
        if (data == null)
            return;
        iId = DictionaryUnity.GetSafeIntValue(data, "id");
        iType = DictionaryUnity.GetSafeIntValue(data, "type");
        iObj = DictionaryUnity.GetSafeIntValue(data, "obj");
        iAim = DictionaryUnity.GetSafeIntValue(data, "aim");
        iNow = DictionaryUnity.GetSafeIntValue(data, "now");
        strTitle = DictionaryUnity.GetSafeStringValue(data, "title");
        listRewards = new List<int>();
        // A missing "rewards" key leaves listRewards empty; each entry that is present is
        // converted with GetIntValue in the server's order.
        List<object> rewards = DictionaryUnity.GetSafeListValue(data, "rewards");
        if (rewards != null)
        {
            foreach (object value in rewards)
                listRewards.Add(DictionaryUnity.GetIntValue(value));
        }
    }
}
