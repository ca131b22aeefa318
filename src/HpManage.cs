/*
 * Drives a health display: a continuous bar with a "current/max" label, an optional trailing loss
 * bar that drains toward a new value over several steps, and a row of segment sprites filled one
 * unit per segment. LGAwake fetches the widgets through Bind and must run before any setter.
 * SetShowHpBar stores the maximum that SetLossHpBar later divides by. SetLossHpBar starts the
 * drain that Update advances about every 0.05 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 包括血条的移动，以及掉血的格数
/// </summary>
public class HpManage : LGBaseMonoBehaviour
{
    private GameObject m_go_HpBar = null;
    private UISprite m_spr_HpBar = null;

    private GameObject m_go_LossHpBar = null;
    private UISprite m_spr_LossHpBar = null;

    private GameObject m_go_HpBarNum = null;
    private UILabel m_lab_HpBarNum = null;

    /// <summary>
    /// Set only in SetShowHpBar. SetLossHpBar divides by it, so SetShowHpBar has to be called first
    /// or the float division by zero gives infinity or NaN.
    /// </summary>
    private float HpMaxNum;                   //血量上限

    /// <summary>
    /// lossTime is when the last drain step ran, lossSpeed is the growing divisor for each step,
    /// and lossHpstart and lossHpend are the fill amounts the loss bar drains between.
    /// </summary>
    private float lossTime;
    private float lossSpeed;   
    private bool isPlayLossHp;
    private float lossHpstart;
    private float lossHpend;

    /// <summary>
    /// Index i holds segment i+1. SetShowHp indexes list_hpbglist with the same i, so it needs at
    /// least as many entries as list_hplist.
    /// </summary>
    public List<UISprite> list_hplist = new List<UISprite>();//显示几格血
    public List<UISprite> list_hpbglist = new List<UISprite>();//显示几格血

	// Use this for initialization
	void Start () 
    {

    }

    protected override void LGAwake()
    {
        Bind(ref m_go_HpBar, "LG_Bar_HpBar");
        m_spr_HpBar = m_go_HpBar.GetComponent<UISprite>();

        Bind(ref m_go_LossHpBar, "LG_Bar_LossHpBar");
        if (m_go_LossHpBar != null)
        {
            m_spr_LossHpBar = m_go_LossHpBar.GetComponent<UISprite>();
        }

        Bind(ref m_go_HpBarNum, "LG_Lbl_HpBarNum");
        m_lab_HpBarNum = m_go_HpBarNum.GetComponent<UILabel>();

        // The counter advances only on a match, so names are picked up only in the order they
        // appear in m_list. For example, with Hp1, Hp3, Hp2, only Hp1 and Hp2 are added.
        int i = 1;
        foreach (GameObject go in m_list)
        {
            if (go.name == "LG_Spr_Hp" + i.ToString())
            {
                list_hplist.Add(go.GetComponent<UISprite>());
                i++;
            }
        }

        // Same ordered matching for the background sprites.
        i = 1;
        foreach (GameObject go in m_list)
        {
            if (go.name == "LG_Spr_Hpbg" + i.ToString())
            {
                list_hpbglist.Add(go.GetComponent<UISprite>());
                i++;
            }
        }
    }

    public void SetShowHpBar(float hpNum, float hpMax)
    {
        // Stops any drain in progress so Update cannot later pull the loss bar away from the value
        // set here.
        isPlayLossHp = false;

        HpMaxNum = hpMax;

        // Fill is a 0..1 ratio, e.g. 30 of 120 gives 0.25.
        m_spr_HpBar.fillAmount = hpNum / HpMaxNum;
        if (m_go_LossHpBar != null)
        {
            // The loss bar is snapped to the same value, so no drain is visible after a direct
            // set.
            m_spr_LossHpBar.fillAmount = hpNum / HpMaxNum;
        }

        // Health between 0 and 1 is shown as 1 so a living unit never reads 0, e.g. 0.4 shows
        // "1/120". The int cast truncates, so 57.9 shows 57.
        if ((int)hpNum < 1 && hpNum > 0)
        {
            hpNum = 1;
        }
        //显示的血量
        m_lab_HpBarNum.text = ((int)hpNum).ToString() + "/" + HpMaxNum.ToString();
    }

    public void SetLossHpBar(float hpNum)
    {
        // The drain starts from the main bar's fill before this update.
        lossHpstart = m_spr_HpBar.fillAmount;
        // Negative health is clamped to 0. There is no upper clamp.
        if (hpNum <= 0)
        {
            hpNum = 0;
        }

        // The main bar jumps straight to the new value; the loss bar stays put and Update drains
        // it.
        m_spr_HpBar.fillAmount = hpNum / HpMaxNum;
        lossHpend = m_spr_HpBar.fillAmount;

        isPlayLossHp = true;

        lossTime = Time.time;
        // The divisor starts at 10 and grows by one each step, so steps shrink as the drain goes
        // on.
        lossSpeed = 10;

        if ((int)hpNum < 1 && hpNum > 0)
        {
            hpNum = 1;
        }

        //显示的血量
        m_lab_HpBarNum.text = ((int)hpNum).ToString() + "/" + HpMaxNum.ToString();
    }

    /// <summary>
    /// hpNum 为显示的血量格数
    /// </summary>
    /// <param name="hpNum"></param>
    public void SetShowHp(float hpNum)
    {
        int i =0;
        // Segment i is full when hpNum is at least i+1, partly filled with hpNum-i when hpNum lies
        // between i and i+1, and hidden together with its background when hpNum is at most i. For
        // example, 2.5 over four segments gives full, full, 0.5, hidden.
        foreach (UISprite spr in list_hplist)
        {
            //现有格数
            if (hpNum < i + 1f)
            {
                if (hpNum > i)
                {
                    NGUITools.SetActive(list_hplist[i].gameObject, true);
                    NGUITools.SetActive(list_hpbglist[i].gameObject, true);

                    list_hplist[i].fillAmount = hpNum - i;
                }
                else
                {
                    NGUITools.SetActive(list_hplist[i].gameObject, false);
                    NGUITools.SetActive(list_hpbglist[i].gameObject, false);
                }
            }
            else
            {
                NGUITools.SetActive(list_hplist[i].gameObject, true);
                list_hplist[i].fillAmount = 1;
                NGUITools.SetActive(list_hpbglist[i].gameObject, true);
            }
            i++;
        }
    }

    /// <summary>
    /// Same segment rule for the foreground. Backgrounds follow hpbgNum on their own and are shown
    /// while hpbgNum exceeds i. For example, hpNum 1.5 with hpbgNum 3 shows one full and one half
    /// segment over three backgrounds.
    /// </summary>
    public void SetShowHp(float hpNum, float hpbgNum)
    {
        int i = 0;
        foreach (UISprite spr in list_hplist)
        {
            //现有格数
            if (hpNum < i + 1f)
            {
                if (hpNum > i)
                {
                    NGUITools.SetActive(list_hplist[i].gameObject, true);
                    list_hplist[i].fillAmount = hpNum - i;
                }
                else
                {
                    NGUITools.SetActive(list_hplist[i].gameObject, false);
                }
            }
            else
            {
                NGUITools.SetActive(list_hplist[i].gameObject, true);
                list_hplist[i].fillAmount = 1;
            }

            if (hpbgNum < i + 1f)
            {
                if (hpbgNum > i)
                {
                    NGUITools.SetActive(list_hpbglist[i].gameObject, true);
                }
                else
                {
                    NGUITools.SetActive(list_hpbglist[i].gameObject, false);
                }
            }
            else
            {
                NGUITools.SetActive(list_hpbglist[i].gameObject, true);
            }


            i++;
        }
    }

    /// <summary>
    /// Updates only the foreground segments by the same rule and leaves every background as it is.
    /// </summary>
    public void SetLossHp(float hpNum)
    {
        int i = 0;
        foreach (UISprite spr in list_hplist)
        {
            //现有格数
            if (hpNum < i + 1f)
            {
                if (hpNum > i)
                {
                    NGUITools.SetActive(list_hplist[i].gameObject, true);
                    list_hplist[i].fillAmount = hpNum - i;
                }
                else
                {
                    NGUITools.SetActive(list_hplist[i].gameObject, false);
                }
            }
            else
            {
                NGUITools.SetActive(list_hplist[i].gameObject, true);
                list_hplist[i].fillAmount = 1;
            }
            i++;
        }
    }



	// Update is called once per frame
	void Update () 
    {
        // Runs at most once per frame and only after 0.05 seconds have passed since the last step.
        // Each step removes the gap divided by 10, 11, 12 and so on. Since 1/10+...+1/26 first
        // passes 1, a drain from the start value lands after 17 steps, taking more than 0.85
        // seconds whatever the gap's size.
        if (isPlayLossHp && Time.time > (lossTime + 0.05f) && m_go_LossHpBar != null)
        {
            m_spr_LossHpBar.fillAmount -= ((lossHpstart - lossHpend) / lossSpeed);
            lossSpeed ++ ;

            lossTime = Time.time;


            // The overshoot is snapped to the end value and the drain stops. When the end is above
            // the start, the first step already passes this test and the bar jumps to the end.
            if (m_spr_LossHpBar.fillAmount <= lossHpend)
            {
                m_spr_LossHpBar.fillAmount = lossHpend;
                isPlayLossHp = false;
            }
        }
	}
}
