/*
 * Holds puzzle pieces in one of two forms: a single drawn piece as iGroup and iChip, or the owned
 * piece numbers of each of the seven puzzles in list1s to list7s.
 */
using System.Collections.Generic;

/// <summary>
/// 碎片：抽到的一块（"group" 第几张拼图，"chip" 第几块），或7张拼图已有的碎片 "list1s".."list7s"
/// </summary>
public class LGChipsData
{
    public int iGroup;      //拼图，1..7
    public int iChip;       //碎片，1..9
    public List<int> list1s = new List<int>();
    public List<int> list2s = new List<int>();
    public List<int> list3s = new List<int>();
    public List<int> list4s = new List<int>();
    public List<int> list5s = new List<int>();
    public List<int> list6s = new List<int>();
    public List<int> list7s = new List<int>();

    public LGChipsData(Dictionary<string, object> data)
    {
        // A null entry leaves iGroup and iChip at 0 and all seven lists empty.
        if (data == null)
            return;
        iGroup = DictionaryUnity.GetSafeIntValue(data, "group");
        iChip = DictionaryUnity.GetSafeIntValue(data, "chip");
        // The array holds the same list objects as the fields, so filling lists[i] fills the
        // field. For i = 0 the key is "list1s", and for i = 6 it is "list7s". A missing key leaves
        // only that list empty.
        List<int>[] lists = { list1s, list2s, list3s, list4s, list5s, list6s, list7s };
        for (int i = 0; i < lists.Length; i++)
        {
            List<object> ids = DictionaryUnity.GetSafeListValue(data, "list" + (i + 1) + "s");
            if (ids == null)
                continue;
            foreach (object id in ids)
                lists[i].Add((int)id);
        }
    }
}
