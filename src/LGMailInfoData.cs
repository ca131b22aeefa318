/*
 * Holds the full content of one mail: id, title, body and a flat list of reward numbers.
 */
using System.Collections.Generic;

/// <summary>
/// 一封邮件的内容（邮件详情回复的 "result"）
/// </summary>
public class LGMailInfoData
{
    public int iId;                 //邮件ID
    public string strTitle;         //标题
    public string strContent;       //正文
    public List<int> listRewards = new List<int>();   //奖励：[0]经验 [1]银币 [2]钻石 [3]体力 [4]物品id [5]物品数量

    public LGMailInfoData(Dictionary<string, object> data)
    {
        // Title and body start empty, so a null entry still gives non-null strings and an empty
        // reward list.
        strTitle = string.Empty;
        strContent = string.Empty;
        if (data == null)
            return;
        iId = DictionaryUnity.GetSafeIntValue(data, "id");
        strTitle = DictionaryUnity.GetSafeStringValue(data, "title");
        strContent = DictionaryUnity.GetSafeStringValue(data, "content");
        List<object> list = DictionaryUnity.GetSafeListValue(data, "rewards");
        if (list == null)
            return;
        // Values are kept in the order sent; the positions in the field comment hold only if the
        // reply carries all six.
        foreach (object item in list)
            listRewards.Add((int)item);
    }
}
