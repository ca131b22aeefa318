/*
 * Holds one role from the role list and can be built three ways: straight from a role dictionary,
 * by merging a set-default or unlock reply over the previous entry of the same type, or by
 * combining a role attribute reply with the previous entry. LGCharacterList uses the merging
 * constructor to swap entries in place. Both merging constructors chain to the dictionary
 * constructor first, so the defaults are in place before any field is overwritten.
 */
using System.Collections.Generic;

/// <summary>
/// 角色信息（角色列表的一项）
/// </summary>
public class LGCharacterInfo
{
    public int iId;                     //角色ID（未解锁时为0）
    public int iType;                   //角色类型
    public int iLv;                     //等级
    public int iTex;                    //当前时装
    public bool isLock;                 //是否未解锁
    public int iEmoney;                 //解锁需要的钻石
    public int iSilver;                 //升级需要的银币
    public string strName;              //名字
    public string strSkill_name;        //技能名
    public string strSkill_desp;        //技能描述
    public string strCondition_type;    //解锁条件类型 emoney/collect...
    public string strCondition_dsrp;    //解锁条件描述
    public int iCondition_num;          //解锁条件1需要的数量
    public int iCondition_num_now;      //解锁条件1当前的数量
    public int iCondition_num2;         //解锁条件2需要的数量
    public int iCondition_num_now2;     //解锁条件2当前的数量

    public LGCharacterInfo(Dictionary<string, object> data)
    {
        // Defaults are set before the null check, so a null entry still has non-null strings and
        // counts as locked.
        strName = string.Empty;
        strSkill_name = string.Empty;
        strSkill_desp = string.Empty;
        strCondition_type = string.Empty;
        strCondition_dsrp = string.Empty;
        isLock = true;
        if (data == null)
            return;
        iId = DictionaryUnity.GetSafeIntValue(data, "id");
        iType = DictionaryUnity.GetSafeIntValue(data, "type");
        iLv = DictionaryUnity.GetSafeIntValue(data, "lv");
        iTex = DictionaryUnity.GetSafeIntValue(data, "tex");
        // Any nonzero "lock" means locked.
        isLock = DictionaryUnity.GetSafeIntValue(data, "lock") != 0;
        iEmoney = DictionaryUnity.GetSafeIntValue(data, "emoney");
        iSilver = DictionaryUnity.GetSafeIntValue(data, "silver");
        strName = DictionaryUnity.GetSafeStringValue(data, "name");
        strSkill_name = DictionaryUnity.GetSafeStringValue(data, "skill_name");
        strSkill_desp = DictionaryUnity.GetSafeStringValue(data, "skill_desp");
        strCondition_type = DictionaryUnity.GetSafeStringValue(data, "condition_type");
        strCondition_dsrp = DictionaryUnity.GetSafeStringValue(data, "condition_dsrp");
        iCondition_num = DictionaryUnity.GetSafeIntValue(data, "condition_num");
        iCondition_num_now = DictionaryUnity.GetSafeIntValue(data, "condition_num_now");
        iCondition_num2 = DictionaryUnity.GetSafeIntValue(data, "condition_num2");
        iCondition_num_now2 = DictionaryUnity.GetSafeIntValue(data, "condition_num_now2");
    }

    /// <summary>
    /// 设置默认或解锁角色的回复（整条角色数据），回复里缺的值取同类型的旧数据
    /// </summary>
    public LGCharacterInfo(LGChangeRoleData data, LGCharacterInfo info)
        : this(data.dicRole)
    {
        // Nothing is restored when there is no previous entry or when it is of another type; every
        // field then stays as the dictionary constructor read it.
        if (info == null || info.iType != iType)
            return;
        // Each field is restored only when its key is absent; a key present in the reply wins even
        // if its value is empty. iSilver and iType are not in this list, so they always come from
        // the reply. For example, a reply {type:2, lv:5} over an old type 2 entry keeps lv 5 from
        // the reply and takes name, tex and the unlock conditions from the old entry.
        if (!data.dicRole.ContainsKey("id")) iId = info.iId;
        if (!data.dicRole.ContainsKey("lv")) iLv = info.iLv;
        if (!data.dicRole.ContainsKey("tex")) iTex = info.iTex;
        if (!data.dicRole.ContainsKey("lock")) isLock = info.isLock;
        if (!data.dicRole.ContainsKey("emoney")) iEmoney = info.iEmoney;
        if (!data.dicRole.ContainsKey("name")) strName = info.strName;
        if (!data.dicRole.ContainsKey("skill_name")) strSkill_name = info.strSkill_name;
        if (!data.dicRole.ContainsKey("skill_desp")) strSkill_desp = info.strSkill_desp;
        if (!data.dicRole.ContainsKey("condition_type")) strCondition_type = info.strCondition_type;
        if (!data.dicRole.ContainsKey("condition_dsrp")) strCondition_dsrp = info.strCondition_dsrp;
        if (!data.dicRole.ContainsKey("condition_num")) iCondition_num = info.iCondition_num;
        if (!data.dicRole.ContainsKey("condition_num_now")) iCondition_num_now = info.iCondition_num_now;
        if (!data.dicRole.ContainsKey("condition_num2")) iCondition_num2 = info.iCondition_num2;
        if (!data.dicRole.ContainsKey("condition_num_now2")) iCondition_num_now2 = info.iCondition_num_now2;
    }

    /// <summary>
    /// 角色属性回复：等级、类型、解锁状态、升级价格取回复，其余取旧数据
    /// </summary>
    public LGCharacterInfo(LGRoleInfoData data, LGCharacterInfo info)
        : this((Dictionary<string, object>)null)
    {
        // The null argument gives the defaults. When info exists, its descriptive and
        // unlock-condition fields are copied whatever its type, unlike the merge above.
        if (info != null)
        {
            iId = info.iId;
            iTex = info.iTex;
            iEmoney = info.iEmoney;
            strName = info.strName;
            strSkill_name = info.strSkill_name;
            strSkill_desp = info.strSkill_desp;
            strCondition_type = info.strCondition_type;
            strCondition_dsrp = info.strCondition_dsrp;
            iCondition_num = info.iCondition_num;
            iCondition_num_now = info.iCondition_num_now;
            iCondition_num2 = info.iCondition_num2;
            iCondition_num_now2 = info.iCondition_num_now2;
        }
        // These four always come from the attribute reply, which must not be null. Its upgrade
        // cost iCost becomes iSilver.
        iType = data.iType;
        iLv = data.iLv;
        isLock = data.isLock;
        iSilver = data.iCost;
    }
}
