/*
 * Holds tutorial progress: the main step plus completion flags for the exchange event guide and
 * the car unlock guide.
 */
using System.Collections.Generic;

/// <summary>
/// 新手引导的进度（新手步骤回复的 "result"）
/// </summary>
public class LGNewGuideData
{
    public int iStep;       //新手步骤
    public int iActivity;   //兑换活动引导 1:已完成
    public int iUplockCar;  //解锁汽车引导 1:已完成

    public LGNewGuideData(Dictionary<string, object> data)
    {
        if (data == null)
            return;
        iStep = DictionaryUnity.GetSafeIntValue(data, "step");
        iActivity = DictionaryUnity.GetSafeIntValue(data, "activity");
        // The car unlock flag is read from the "vehicle" key.
        iUplockCar = DictionaryUnity.GetSafeIntValue(data, "vehicle");
    }
}
