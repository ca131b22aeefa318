/*
 * Holds the result of a run: silver and experience gained, the experience after settlement, and
 * whether the player levelled up.
 */
using System.Collections.Generic;

/// <summary>
/// 跑酷结算（fight.fightHandler.end的result）
/// </summary>
public class LGResultsData
{
    public int iSilver;             //获得的银币
    public int iExp;                //获得的经验
    public int iExp_now;            //结算后的经验
    public bool isLevelup;          //是否升级

    public LGResultsData(Dictionary<string, object> data)
    {
        if (data == null)
            return;
        iSilver = DictionaryUnity.GetSafeIntValue(data, "silver");
        iExp = DictionaryUnity.GetSafeIntValue(data, "exp");
        iExp_now = DictionaryUnity.GetSafeIntValue(data, "exp_now");
        // Any nonzero "levelup" counts as a level up. A null entry leaves every number at 0 and
        // isLevelup false.
        isLevelup = DictionaryUnity.GetSafeIntValue(data, "levelup") != 0;
    }
}
