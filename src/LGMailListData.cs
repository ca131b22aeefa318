/*
 * Turns the "result" array of a mail list reply into LGMailItem rows in the order sent.
 */
using System.Collections.Generic;

/// <summary>
/// 邮件列表（整条回复，"result" 为邮件数组）
/// </summary>
public class LGMailListData
{
    public List<LGMailItem> listMailItems = new List<LGMailItem>();

    public LGMailListData(Dictionary<string, object> msg)
    {
        // A null reply or a missing "result" leaves the list empty.
        if (msg == null)
            return;
        List<object> list = DictionaryUnity.GetSafeListValue(msg, "result");
        if (list == null)
            return;
        foreach (object item in list)
            listMailItems.Add(new LGMailItem(item as Dictionary<string, object>));
    }
}
