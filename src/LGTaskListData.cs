/*
 * Builds the task list from the finished count and the "list" array; null data or a missing array
 * gives an empty list.
 */
using System.Collections.Generic;

/// <summary>
/// 每日任务列表（登录回复的 "task"，任务列表回复的 "result"）
/// </summary>
public class LGTaskListData
{
    public int iFinishCount;    //已完成的任务数
    public List<LGTaskItemInfoData> listTaskItems = new List<LGTaskItemInfoData>();

    public LGTaskListData(Dictionary<string, object> data)
    {
        if (data == null)
            return;
        iFinishCount = DictionaryUnity.GetSafeIntValue(data, "finish_count");
        List<object> list = DictionaryUnity.GetSafeListValue(data, "list");
        // finish_count is already read, so it is kept even when the array is missing.
        if (list == null)
            return;
        foreach (object item in list)
            listTaskItems.Add(new LGTaskItemInfoData(item as Dictionary<string, object>));
    }
}
