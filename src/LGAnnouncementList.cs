/*
 * Parses the notice file into the "qq" string and one LGAnnouncementData per element of
 * "announcements". A null dictionary leaves the string empty and the list empty, and a missing
 * array keeps the string already read.
 */
using System.Collections.Generic;

/// <summary>
/// 公告文件：QQ群 "qq" 和公告 "announcements"
/// </summary>
public class LGAnnouncementList
{
    public string str_QQ;   //QQ群
    public List<LGAnnouncementData> announcementList = new List<LGAnnouncementData>();

    public LGAnnouncementList(Dictionary<string, object> data)
    {
        str_QQ = string.Empty;
        if (data == null)
            return;
        str_QQ = DictionaryUnity.GetSafeStringValue(data, "qq");
        List<object> list = DictionaryUnity.GetSafeListValue(data, "announcements");
        if (list == null)
            return;
        foreach (object item in list)
            announcementList.Add(new LGAnnouncementData(item as Dictionary<string, object>));
    }
}
