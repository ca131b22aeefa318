using System.Collections.Generic;

/// <summary>
/// 角色属性上限配置（TxtFiles/UpLockRoleNatureConfig），按角色类型排列
/// </summary>
public class LGRoleInfoListConfigData
{
    /// <summary>
    /// One role's caps as read from one role_infos entry; every value is a float, whatever the
    /// field prefix says.
    /// </summary>
    public class RoleInfo
    {
        public float Hp_Max;            //血量上限
        public float iSilver_Max;       //金币加成上限
        public float iScore_Max;        //得分加成上限
        public float iSkill_Sec_Max;    //技能时间上限
        public float iSkill_Cd_Start;   //技能冷却初始值
        public float fRevive_Hp_Max;    //复活血量上限
    }

    public class Config
    {
        public List<RoleInfo> listRole_infos = new List<RoleInfo>();
    }

    public List<Config> listConfigs = new List<Config>();

    /// <summary>
    /// Order is kept: listConfigs[i] is the i-th "configs" entry, and each listRole_infos follows
    /// the order of its role_infos array.
    /// </summary>
    public LGRoleInfoListConfigData(Dictionary<string, object> data)
    {
        foreach (object obj in DictionaryUnity.GetSafeListValue(data, "configs"))
        {
            Config config = new Config();
            foreach (object info in DictionaryUnity.GetSafeListValue(obj as Dictionary<string, object>, "role_infos"))
            {
                Dictionary<string, object> dict = info as Dictionary<string, object>;
                RoleInfo role = new RoleInfo();
                role.Hp_Max = DictionaryUnity.GetSafeFloatValue(dict, "Hp_Max");
                // The file's keys drop the field prefixes: this field reads "Silver_Max".
                role.iSilver_Max = DictionaryUnity.GetSafeFloatValue(dict, "Silver_Max");
                role.iScore_Max = DictionaryUnity.GetSafeFloatValue(dict, "Score_Max");
                role.iSkill_Sec_Max = DictionaryUnity.GetSafeFloatValue(dict, "Skill_Sec_Max");
                role.iSkill_Cd_Start = DictionaryUnity.GetSafeFloatValue(dict, "Skill_Cd_Start");
                role.fRevive_Hp_Max = DictionaryUnity.GetSafeFloatValue(dict, "Revive_Hp_Max");
                config.listRole_infos.Add(role);
            }
            listConfigs.Add(config);
        }
    }
}
