/*
 * Reads one notice's title and content; both start as empty strings, so a null entry gives blank
 * text instead of null.
 */
using System.Collections.Generic;

/// <summary>
/// 一条公告
/// </summary>
public class LGAnnouncementData
{
    public string strTitle;     //标题
    public string strContent;   //内容

    public LGAnnouncementData(Dictionary<string, object> data)
    {
        strTitle = string.Empty;
        strContent = string.Empty;
        if (data == null)
            return;
        strTitle = DictionaryUnity.GetSafeStringValue(data, "title");
        strContent = DictionaryUnity.GetSafeStringValue(data, "content");
    }
}
