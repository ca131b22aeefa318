/*
 * Holds one row of the mail list: id, title, read state, whether rewards are attached, and the
 * deletion time.
 */
using System.Collections.Generic;

/// <summary>
/// 邮件列表的一项
/// </summary>
public class LGMailItem
{
    public int iId;             //邮件ID
    public string strTitle;     //标题
    public int iRead;           //0:未读
    public bool isReward;       //是否有奖励
    public int iDeltime;        //删除时间（时间戳，秒）

    public LGMailItem(Dictionary<string, object> data)
    {
        strTitle = string.Empty;
        if (data == null)
            return;
        iId = DictionaryUnity.GetSafeIntValue(data, "id");
        strTitle = DictionaryUnity.GetSafeStringValue(data, "title");
        iRead = DictionaryUnity.GetSafeIntValue(data, "read");
        // Only a "reward" value of exactly 1 counts as having rewards; 0, 2 or any other value
        // gives false.
        isReward = DictionaryUnity.GetSafeIntValue(data, "reward") == 1;
        iDeltime = DictionaryUnity.GetSafeIntValue(data, "deltime");
    }
}
