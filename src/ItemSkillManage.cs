/*
 * Drives four countdown bars for magnet, sprint, invincibility and multiplier. Other code sets a
 * duration field and raises the matching open flag. The next Update consumes the flag, restarts
 * that bar at full, and shrinks its fill each frame until it hides at zero. The tween on this
 * object slides the bars aside during the car ride, and CloseTween snaps them back.
 */
using UnityEngine;

/// <summary>
/// 道具技能条：磁铁、冲刺、无敌、双倍，吃到道具时显示，时间走完自己隐藏
/// </summary>
public class ItemSkillManage : LGBaseMonoBehaviour
{
    public static ItemSkillManage instance;

    public float m_CitieCoolTime;           //磁铁时间
    public float m_AddSpeedCoolTime;        //冲刺时间
    public float m_NodieCoolTime;           //无敌时间
    public float m_MultiplyCoolTime;        //双倍时间
    public bool m_isOpenCiTie;              //吃到磁铁，下一帧开始
    public bool m_isOpenAddSpeed;
    public bool m_isOpenNodie;
    public bool m_isOpenMultiply;
    public bool m_isAddSpeedCooling;        //冲刺（或坐车）中
    public TweenPosition m_TweenPos;        //坐车时技能条移开

    private GameObject m_go_CiTieBar = null;
    private GameObject m_go_AddSpeedBar = null;
    private GameObject m_go_NodieBar = null;
    private GameObject m_go_MultiplyBar = null;
    private float m_citieTime;
    private float m_addSpeedTime;
    private float m_nodieTime;
    private float m_multiplyTime;

    protected override void LGAwake()
    {
        instance = this;
        Bind(ref m_go_CiTieBar, "LG_Spr_CiTieBar");
        Bind(ref m_go_AddSpeedBar, "LG_Spr_AddSpeedBar");
        Bind(ref m_go_NodieBar, "LG_Spr_NodieBar");
        Bind(ref m_go_MultiplyBar, "LG_Spr_MultiplyBar");
        m_TweenPos = GetComponent<TweenPosition>();
    }

    void Update()
    {
        UpdateBar(ref m_isOpenCiTie, m_CitieCoolTime, ref m_citieTime, m_go_CiTieBar);
        UpdateBar(ref m_isOpenAddSpeed, m_AddSpeedCoolTime, ref m_addSpeedTime, m_go_AddSpeedBar);
        UpdateBar(ref m_isOpenNodie, m_NodieCoolTime, ref m_nodieTime, m_go_NodieBar);
        UpdateBar(ref m_isOpenMultiply, m_MultiplyCoolTime, ref m_multiplyTime, m_go_MultiplyBar);
    }

    /// <summary>
    /// 技能条从满到空
    /// </summary>
    void UpdateBar(ref bool isOpen, float coolTime, ref float time, GameObject bar)
    {
        // Raising the flag again while a bar is running restarts it at full.
        if (isOpen)
        {
            isOpen = false;
            // The duration is read only when the flag is consumed, so it must be set before the
            // next Update.
            time = coolTime;
            NGUITools.SetActive(bar, true);
        }
        if (time > 0)
        {
            time -= Time.deltaTime;
            // Example: a 5 s bar shows a fill of 0.6 after 2 s.
            bar.GetComponent<UISprite>().fillAmount = time / coolTime;
            if (time <= 0)
                NGUITools.SetActive(bar, false);
        }
    }

    /// <summary>
    /// 技能条回到原处
    /// </summary>
    public void CloseTween()
    {
        m_TweenPos.enabled = false;
        // The tween is stopped and the bars jump straight to its start position instead of playing
        // back.
        transform.localPosition = m_TweenPos.from;
    }
}
