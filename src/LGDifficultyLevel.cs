/*
 * Holds the damage settings of one difficulty level. LGDifficultyLevelList builds one per config
 * entry and picks among them by iLevel.
 */
using System.Collections.Generic;

/// <summary>
/// 难度等级的伤害配置（TxtFiles/DifficultyLevelConfig 的一项）
/// </summary>
public class LGDifficultyLevel
{
    public int iLevel;              //难度等级
    public float fStartDamage;      //伤害倍数
    public float fSceneDamage;      //场景附加伤害
    public float fDamageBonus;      //伤害加成

    public LGDifficultyLevel(Dictionary<string, object> data)
    {
        // The three damage values are read as floats; only "level" is an int.
        iLevel = DictionaryUnity.GetSafeIntValue(data, "level");
        fStartDamage = DictionaryUnity.GetSafeFloatValue(data, "start_damage");
        fSceneDamage = DictionaryUnity.GetSafeFloatValue(data, "scene_damage");
        fDamageBonus = DictionaryUnity.GetSafeFloatValue(data, "damage_bonus");
    }
}
