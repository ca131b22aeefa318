/*
 * Parses one vehicle entry into typed fields. A null entry still gets placeholder values: iType
 * -1, isLock true, empty strings and zeros elsewhere.
 */
using System.Collections.Generic;

/// <summary>
/// 汽车信息（登录回复的 "vehicle"，汽车列表的一项）
/// </summary>
public class LGCarInfo
{
    public int iId;             //汽车ID（未解锁时为0）
    public int iType;           //汽车类型，没有汽车时为-1
    public int iLv;             //等级
    public bool isLock;         //是否未解锁
    public int iCost_Silver;    //解锁需要的银币
    public int iCost_Emoney;    //解锁需要的钻石
    public int iSilver;         //升级需要的银币
    public int iEmoney;         //升级需要的钻石
    public int iEnergy;         //能量
    public float fSpeed;        //冲刺速度
    public float fLasttime;     //持续时间
    public int iMin;            //最小启动
    public int iMax;            //最大启动
    public string strName;      //名字
    public string skill_desp;   //技能描述

    public LGCarInfo(Dictionary<string, object> data)
    {
        // These defaults are set before the null check. A null entry, including a non-dictionary
        // list element passed through by LGCarListData, therefore still yields empty strings and
        // iType -1 rather than null fields.
        iType = -1;
        isLock = true;
        strName = string.Empty;
        skill_desp = string.Empty;
        if (data == null)
            return;
        iId = DictionaryUnity.GetSafeIntValue(data, "id");
        iType = DictionaryUnity.GetSafeIntValue(data, "type");
        iLv = DictionaryUnity.GetSafeIntValue(data, "lv");
        // Any nonzero "lock" value counts as locked; only 0 unlocks.
        isLock = DictionaryUnity.GetSafeIntValue(data, "lock") != 0;
        iCost_Silver = DictionaryUnity.GetSafeIntValue(data, "cost_silver");
        iCost_Emoney = DictionaryUnity.GetSafeIntValue(data, "cost_emoney");
        iSilver = DictionaryUnity.GetSafeIntValue(data, "silver");
        iEmoney = DictionaryUnity.GetSafeIntValue(data, "emoney");
        iEnergy = DictionaryUnity.GetSafeIntValue(data, "energy");
        // speed and lasttime are read as floats; the other numeric fields are read as ints.
        fSpeed = DictionaryUnity.GetSafeFloatValue(data, "speed");
        fLasttime = DictionaryUnity.GetSafeFloatValue(data, "lasttime");
        iMin = DictionaryUnity.GetSafeIntValue(data, "min");
        iMax = DictionaryUnity.GetSafeIntValue(data, "max");
        strName = DictionaryUnity.GetSafeStringValue(data, "name");
        skill_desp = DictionaryUnity.GetSafeStringValue(data, "skill_desp");
    }
}
