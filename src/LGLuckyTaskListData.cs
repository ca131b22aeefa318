/*
 * Holds one lottery task from the "list" of the lottery info reply, with progress iNow toward the
 * target iAim.
 */
using System.Collections.Generic;

/// <summary>
/// 一个抽奖任务（getLotteryInfo回复的 "list"），完成后多一次抽奖
/// </summary>
public class LGLuckyTaskListData
{
    public int iId;     //任务id
    public int iType;   //任务类型，24:分享
    public int iNow;    //当前进度
    public int iAim;    //目标

    public LGLuckyTaskListData(Dictionary<string, object> data)
    {
        // A null entry leaves all four fields at 0.
        if (data == null)
            return;
        iId = DictionaryUnity.GetSafeIntValue(data, "id");
        iType = DictionaryUnity.GetSafeIntValue(data, "type");
        iNow = DictionaryUnity.GetSafeIntValue(data, "now");
        iAim = DictionaryUnity.GetSafeIntValue(data, "aim");
    }
}
