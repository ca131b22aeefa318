/*
 * Holds a role's attributes from the role attribute reply or the game start reply: type, level,
 * lock state, upgrade cost, hp, bonuses, skill timing and revives. LGCharacterInfo takes iType,
 * iLv, isLock and iCost from it, storing iCost as iSilver.
 */
using System.Collections.Generic;

/// <summary>
/// 角色属性（角色属性回复、开始游戏回复的 "result"）
/// 加成为 -1 表示没有
/// </summary>
public class LGRoleInfoData
{
    public int iType;           //角色类型
    public int iLv;             //等级
    public bool isLock;         //是否未解锁
    public int iCost;           //升级需要的银币
    public int iHp;             //血量
    public int iSilver_add;     //银币加成
    public int iScore_add;      //分数加成
    public int iSkill_sec;      //技能持续时间
    public int iSkill_cd;       //技能冷却
    public int iRevive_num;     //复活次数
    public int iRevive_hp;      //复活血量

    public LGRoleInfoData(Dictionary<string, object> data)
    {
        // isLock defaults to true, so a null reply describes a locked role; every other field
        // stays 0.
        isLock = true;
        if (data == null)
            return;
        iType = DictionaryUnity.GetSafeIntValue(data, "type");
        iLv = DictionaryUnity.GetSafeIntValue(data, "lv");
        // Any nonzero "lock" counts as locked.
        isLock = DictionaryUnity.GetSafeIntValue(data, "lock") != 0;
        iCost = DictionaryUnity.GetSafeIntValue(data, "cost");
        iHp = DictionaryUnity.GetSafeIntValue(data, "hp");
        // The bonus values are stored as sent, including -1 for no bonus; nothing here clamps
        // them.
        iSilver_add = DictionaryUnity.GetSafeIntValue(data, "silver_add");
        iScore_add = DictionaryUnity.GetSafeIntValue(data, "score_add");
        iSkill_sec = DictionaryUnity.GetSafeIntValue(data, "skill_sec");
        iSkill_cd = DictionaryUnity.GetSafeIntValue(data, "skill_cd");
        iRevive_num = DictionaryUnity.GetSafeIntValue(data, "revive_num");
        iRevive_hp = DictionaryUnity.GetSafeIntValue(data, "revive_hp");
    }
}
