/*
 * Controls the loading overlay. It starts hidden, Show opens it at 0%, SetBarNum moves the sprite
 * fill and the percent label, and the overlay hides itself once Unity finishes loading a scene.
 */
using UnityEngine;

/// <summary>
/// 加载进度条界面
/// </summary>
public class LoadBarManage : LGBaseMonoBehaviour
{
    /// <summary>
    /// Set in LGAwake, so other scripts can reach it only after this object has woken.
    /// </summary>
    public static LoadBarManage instance;

    private GameObject m_go_Bar;        //进度条
    private UISprite m_spr_Bar;
    private GameObject m_go_BarNum;     //进度数字
    private UILabel m_lab_BarNum;

    protected override void LGAwake()
    {
        instance = this;
        Bind(ref m_go_Bar, "LG_Spr_Bar");
        m_spr_Bar = m_go_Bar.GetComponent<UISprite>();
        Bind(ref m_go_BarNum, "LG_Lbl_BarNum");
        m_lab_BarNum = m_go_BarNum.GetComponent<UILabel>();

        // Hidden right after binding until a loader calls Show.
        NGUITools.SetActive(gameObject, false);
    }

    public void Show()
    {
        NGUITools.SetActive(gameObject, true);
        SetBarNum(0f);
    }

    public void ShowBar()
    {
        SetBarState(true);
    }

    public void SetBarState(bool flag)
    {
        NGUITools.SetActive(m_go_Bar, flag);
        NGUITools.SetActive(m_go_BarNum, flag);
    }

    public void SetBarNum(float num)
    {
        m_spr_Bar.fillAmount = num;
        // num is a fraction from 0 to 1; 0.456 sets fillAmount to 0.456 and the label to "46%".
        m_lab_BarNum.text = Mathf.RoundToInt(num * 100) + "%";
    }

    public void Hide()
    {
        NGUITools.SetActive(gameObject, false);
    }

    // 场景加载完成后关闭进度条
    void OnLevelWasLoaded(int level)
    {
        // Unity calls OnLevelWasLoaded after a scene loads, so loaders do not need to call Hide
        // themselves.
        Hide();
    }
}
