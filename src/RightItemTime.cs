/*
 * Resets the right-side sprint bar when leaving a run. It clears the crazy flag on
 * ItemSkillRightManager and empties its speed-skill fill.
 */
using UnityEngine;

namespace LG
{
    /// <summary>
    /// 跑酷界面右侧冲刺条的时间
    /// </summary>
    public class RightItemTime : MonoBehaviour
    {
        public static RightItemTime instance;

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// 退出跑酷时清空冲刺条
        /// </summary>
        public void ReSet()
        {
            ItemSkillRightManager.instance.isShowCrazy = false;
            ItemSkillRightManager.instance.m_spr_AddSpeedSkillBar.fillAmount = 0;
        }
    }
}
