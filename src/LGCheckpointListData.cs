/*
 * Turns the "result" array of a stage list reply into LGCheckpointItemData objects in the order
 * sent.
 */
using System.Collections.Generic;

namespace LGMiniJSON
{
    /// <summary>
    /// 关卡列表（fight.copyHandler.getList 的回复）
    /// </summary>
    public class LGCheckpointListData
    {
        public List<LGCheckpointItemData> listCheckpoint = new List<LGCheckpointItemData>();

        public LGCheckpointListData(Dictionary<string, object> msg)
        {
            // A missing "result" gives an empty list. A non-dictionary element reaches the item
            // constructor as null.
            foreach (object item in DictionaryUnity.GetSafeListValue(msg, "result") ?? new List<object>())
                listCheckpoint.Add(new LGCheckpointItemData(item as Dictionary<string, object>));
        }
    }
}
