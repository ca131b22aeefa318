/*
 * Runs the run screen's overlay: the pause button, HP display, score-bonus label and the
 * resurrection and results panels. It only activates, initialises and deactivates those panels.
 * Pausing gives BackMainFun to the stop panel, and closing results calls it too when ResultsManage
 * reports isBackMain, so leaving unpauses and loads UIScene. Finishing the tutorial and refreshing
 * player data go to the server through SendMessage, each with its own reply callback.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 跑酷界面：暂停按钮、血量格子、得分加成，打开和关闭暂停、复活、结算界面
/// </summary>
public class PlayGameUIManage : LGSocketMonoBehaviour
{
    public static PlayGameUIManage instance;

    GameObject m_go_StopBtn;

    GameObject m_go_ResurrectionUI;
    GameObject m_go_ResultsUI;

    GameObject m_go_Hp;
    public HpManage m_HpManage;             //血量格子

    GameObject m_go_ScoreBonus;
    UILabel m_lab_ScoreBonus;

    protected override void LGAwake()
    {
        instance = this;

        Bind(ref m_go_StopBtn, "LG_Btn_Stop");
        UIEventListener.Get(m_go_StopBtn).onClick = ClickStopFun;

        Bind(ref m_go_ResurrectionUI, "ResurrectionUI");
        Bind(ref m_go_ResultsUI, "ResultsUI");

        Bind(ref m_go_Hp, "LG_Go_Hp");
        m_HpManage = m_go_Hp.GetComponent<HpManage>();

        Bind(ref m_go_ScoreBonus, "LG_Lbl_ScoreBonus");
        m_lab_ScoreBonus = m_go_ScoreBonus.GetComponent<UILabel>();
        // Kept hidden until the first bonus is shown.
        NGUITools.SetActive(m_go_ScoreBonus, false);

        // 跑酷中的新手引导（复活和结算）
        NGUITools.AddChild(gameObject, Resources.Load("UI/NewGuide") as GameObject);
    }

    /// <summary>
    /// 暂停：打开暂停界面，回主菜单时执行BackMainFun
    /// </summary>
    public void ClickStopFun(GameObject go)
    {
        // Extra presses while the stop panel is open are ignored, so Pause is not applied twice.
        if (StopUIManage.instance.m_isShow)
            return;
        GameManager.instance.Pause(true);
        StopUIManage.Show(BackMainFun);
    }

    /// <summary>
    /// 离开跑酷，回到UI场景，UIController按CommonData.m_UIKey打开界面
    /// </summary>
    public void BackMainFun()
    {
        // Undoes the pause from ClickStopFun before the scene changes.
        GameManager.instance.Pause(false);
        Application.LoadLevel("UIScene");
    }

    public void CloseStopUIFun()
    {
        StopUIManage.Close();
    }

    /// <summary>
    /// 血量为0时打开复活界面
    /// </summary>
    public void ShowResurrectionUIFun()
    {
        NGUITools.SetActive(m_go_ResurrectionUI, true);
        // Init runs after activation each time the panel opens, so it is set up again for every
        // death.
        m_go_ResurrectionUI.GetComponent<ResurrectionUIManage>().Init();
    }

    public void CloseResurrectionUIFun()
    {
        NGUITools.SetActive(m_go_ResurrectionUI, false);
    }

    public void ShowResultsUIFun()
    {
        NGUITools.SetActive(m_go_ResultsUI, true);
        m_go_ResultsUI.GetComponent<ResultsManage>().Init();
    }

    /// <summary>
    /// 关闭结算：回主菜单或角色界面时离开跑酷，否则是重新开始
    /// </summary>
    public void CloseResultsUIFun()
    {
        NGUITools.SetActive(m_go_ResultsUI, false);
        // Leaves the run only when the results panel says so; otherwise it just closes.
        if (m_go_ResultsUI.GetComponent<ResultsManage>().isBackMain)
            BackMainFun();
    }

    /// <summary>
    /// 血量：血条和格子，hpNum为当前血量
    /// </summary>
    public void ShowHp(float hpNum, float hpMax)
    {
        // The bar gets HP clamped at 0. The cells get HP scaled to the cell count: 30 of 100 HP
        // with 5 cells gives 1.5.
        m_HpManage.SetShowHpBar(Mathf.Max(hpNum, 0), hpMax);
        m_HpManage.SetShowHp(hpNum / hpMax * m_HpManage.list_hplist.Count, m_HpManage.list_hplist.Count);
    }

    /// <summary>
    /// 显示得分加成，一秒后隐藏
    /// </summary>
    public void ShowScoreBonusLabel(int num)
    {
        NGUITools.SetActive(m_go_ScoreBonus, true);
        m_lab_ScoreBonus.text = "+" + num.ToString();
        // Cancelling first restarts the one-second timer, so bonuses that follow quickly keep the
        // label up until one second after the last.
        CancelInvoke("HideScoreBonusLabel");
        Invoke("HideScoreBonusLabel", 1.0f);
    }

    void HideScoreBonusLabel()
    {
        NGUITools.SetActive(m_go_ScoreBonus, false);
    }

    /// <summary>
    /// 新手引导在跑酷中完成
    /// </summary>
    public void NewGuideFinishHandler()
    {
        // The request has no body; only the reply matters.
        SendMessage("user.tutorialHandler.finish", null, OnFinishNewGuideHandler);
    }

    void OnFinishNewGuideHandler(Dictionary<string, object> msg)
    {
        // Success is detected by comparing the reply's "msg" text with language entry 100024. Only
        // on a match does the stored tutorial step go up, starting from 0 when the key is missing.
        if (DictionaryUnity.GetSafeStringValue(msg, "msg") == LanguageManager.GetInstance().Get(100024))
            PlayerPrefs.SetInt("NowNewGuideKey", PlayerPrefs.GetInt("NowNewGuideKey") + 1);
    }

    /// <summary>
    /// 从服务器获取最新的玩家数据（体力、银币、钻石）
    /// </summary>
    public void UpDataResousce()
    {
        SendMessage("user.playerHandler.getInfo", null, OnGetPlayerInfo);
    }

    void OnGetPlayerInfo(Dictionary<string, object> msg)
    {
        Dictionary<string, object> result = DictionaryUnity.GetSafeDictionaryValue(msg, "result");
        // Replaces the shared player info as a whole with the reply's "player" object.
        CommonData.m_PlayerInfo = new LGPlayerInfo(DictionaryUnity.GetSafeDictionaryValue(result, "player"));
    }
}
