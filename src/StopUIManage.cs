/*
 * Runs the in-game pause window as a single instance reached through static Show, Close and
 * CloseAll. Show fills the window with one reused row per task in GameManager's list and stores a
 * callback. Close hides the window and then either runs that callback, when the home button set
 * isBackMain, or plays a four-step countdown. The countdown chains itself through the tween's
 * finish callback and, once done, unpauses GameManager and hides the mask.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using LG;

public class StopUIManage : LGBaseMonoBehaviour
{
    /// <summary>
    /// Set in LGAwake; the static methods do nothing until this object has woken up.
    /// </summary>
    public static StopUIManage instance;

    GameObject m_go_BackBtn;
    GameObject m_go_HomeBtn;

    GameObject m_go_TaskLIst;

    GameObject m_go_TaskItemPrant;

    //是否返回主菜单
    public bool isBackMain = false;

    public bool m_isShow = false;

    //结算倒记时
    GameObject m_go_StopCD;
    UISprite m_spr_StopCD;
    GameObject m_go_Mask;

    //结算面板
    GameObject m_go_StopWin;

    public int cd_count = 0;

    /// <summary>
    /// Callback passed to Show and run by CloseFun only when isBackMain is true.
    /// </summary>
    public Action action;

    GameObject m_go_AddNum;
    GameObject m_go_FinishNum;
    UILabel m_lab_FinishNum;

    GameObject m_go_ScoreAddNum;
    UILabel m_lab_ScoreAddNum;

    bool isPlayCD = false;
    bool isSetCd = false;

    /// <summary>
    /// Row objects kept across openings, so later calls reuse them instead of adding new children.
    /// </summary>
    List<GameObject> m_list_Task = new List<GameObject>();

    /// <summary>
    /// Denominator of the finished-task count label.
    /// </summary>
    int iTaskNumMax = 30;

	// Use this for initialization
	void Start () {
	}

    protected override void LGAwake()
    {
        base.LGAwake();
        instance = this;

        Bind(ref m_go_BackBtn, "LG_Btn_Back");
        UIEventListener.Get(m_go_BackBtn).onClick = ClickBackFun;

        Bind(ref m_go_HomeBtn, "LG_Btn_Home");
        UIEventListener.Get(m_go_HomeBtn).onClick = ClickHomeFun;

        Bind(ref m_go_TaskLIst, "LG_Go_TaskList");

        Bind(ref m_go_Mask, "LG_Go_Mask");

        Bind(ref m_go_StopWin, "LG_Go_StopWin");

        Bind(ref m_go_StopCD, "LG_Spr_StopCD");
        m_spr_StopCD = m_go_StopCD.GetComponent<UISprite>();

        Bind(ref m_go_AddNum, "LG_Go_AddNum");
        Bind(ref m_go_FinishNum, "LG_Lbl_FinishNum");
        m_lab_FinishNum = m_go_FinishNum.GetComponent<UILabel>();

        Bind(ref m_go_ScoreAddNum, "LG_Lbl_ScoreAddNum");
        m_lab_ScoreAddNum = m_go_ScoreAddNum.GetComponent<UILabel>();

        // The loaded prefab is the template for new task rows created in Init.
        m_go_TaskItemPrant = Resources.Load("Prefabs/RunScene/LG_Go_TargetItem") as GameObject;

        // The window starts hidden; Init turns it on.
        NGUITools.SetActive(gameObject, false);

        NGUITools.SetActive(m_go_AddNum, false);

        m_lab_FinishNum.text = "0/" + iTaskNumMax.ToString();
    }

    public static void Show(Action action)
    {
        if (instance != null)
        {
            instance.m_isShow = true;
            instance.Init(action);
        }
    }
    public static void Close()
    {
        if (instance != null)
        {
            instance.CloseFun();
        }
    }


    public static void CloseAll()
    {
        if (instance != null)
        {
            NGUITools.SetActive(instance.m_go_StopWin, false);
            NGUITools.SetActive(instance.m_go_Mask, false);
        }
    }


    /// <summary>
    /// isBackMain comes from the last button pressed: ClickHomeFun sets it true and ClickBackFun
    /// sets it false.
    /// </summary>
    public void CloseFun()
    {
        NGUITools.SetActive(m_go_StopWin, false);

        if (isBackMain)
        {
            if (action != null)
            {
                action();
            }
        }
        else
        {
            ShowStopCD();
        }
    }


    /// <summary>
    /// 显示倒记时
    /// </summary>
    public void ShowStopCD()
    {
        AudioController.instance.PlayCountDown();
        NGUITools.SetActive(m_go_StopCD, true);
        m_spr_StopCD.spriteName = "stop_CD_01";
        m_spr_StopCD.MakePixelPerfect();

        m_go_StopCD.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
        // cd_count tracks which countdown sprite is showing; StopCDAnimation raises it after each
        // tween.
        cd_count = 1;

        m_go_StopCD.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
        Vector3 toscale = new Vector3(0.95f, 0.95f, 1.0f);

        TweenScale.Begin(m_go_StopCD, 1.0f, toscale);

        // The tween calls StopCDAnimation by name when its one-second scale from 2 to 0.95 ends,
        // which is what chains the countdown steps.
        m_go_StopCD.GetComponent<TweenScale>().callWhenFinished = "StopCDAnimation";

        isPlayCD = true;
    }

    ///<summary>
    ///动画播放函数
    ///</summary>
    public void StopCDAnimation()
    {
        cd_count = cd_count + 1;
        m_spr_StopCD.spriteName = "stop_CD_0"+ cd_count.ToString();
        m_spr_StopCD.MakePixelPerfect();

        m_go_StopCD.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
        Vector3 toscale = new Vector3(0.95f, 0.95f, 1.0f);

        TweenScale.Begin(m_go_StopCD, 1.0f, toscale);

        m_go_StopCD.GetComponent<TweenScale>().callWhenFinished = "StopCDAnimation"; 
        // Trace: ShowStopCD shows step 1; the next three finishes show 2, 3 and 4 with a sound
        // each; the fourth finish raises cd_count to 5 and closes, so each of the four sprites
        // shows for about one second.
        if (cd_count > 4)
        {
            CloseStopCD();
        }
        else
        {
            AudioController.instance.PlayCountDown();
        }

    }

    ///<summary>
    ///倒记时关闭
    ///</summary>
    public void CloseStopCD()
    {
        // Disabling the tween stops the just-restarted scale from finishing and calling
        // StopCDAnimation again.
        TweenScale tween = m_go_StopCD.GetComponent<TweenScale>();
        tween.enabled = false;

        NGUITools.SetActive(m_go_Mask, false);
        NGUITools.SetActive(m_go_StopCD, false);

        GameManager.instance.Pause(false);

        isPlayCD = false;
        instance.m_isShow = false;

    }
    public void ClickBackFun(GameObject go)
    {
        //关闭结算窗
        isBackMain = false;
        PlayGameUIManage.instance.CloseStopUIFun();
    }

    public void ClickHomeFun(GameObject go)
    {
        // With isBackMain true, the later CloseFun runs the stored callback instead of the
        // countdown.
        isBackMain = true;
        CommonData.m_UIKey = (int)LoadingSceneState.MainScene;

        //关闭结算窗
        PlayGameUIManage.instance.CloseStopUIFun();

        //退到主页面，需要设置留的CD还原
        RightItemTime.instance.ReSet();

        AudioController.instance.m_CarBulletSource.Stop();
        AudioController.instance.m_CarAudioSource.Stop();
        AudioController.instance.m_CarBulletSource.Stop();

    }

    public void Init(Action action)
    {
        Debug.Log("stop");
        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActive(m_go_Mask, true);
        NGUITools.SetActive(m_go_StopWin, true);

        // iFinishCount from CommonData is shown over iTaskNumMax, for example "7/30".
        m_lab_FinishNum.text = CommonData.m_TaskList.iFinishCount.ToString() + "/" + iTaskNumMax.ToString();

        // With an empty task list the row block is skipped and rows from an earlier opening keep
        // their last state.
        if (GameManager.instance.m_taskList.Count > 0)
        {
            int i = 0;
            foreach (LGTaskItemInfoData item in GameManager.instance.m_taskList)
            {
                // Rows are shown as they are filled; extra rows from an earlier, longer list are
                // hidden after the loop.
                if (i > m_list_Task.Count-1)
                {
                    GameObject tempObj = NGUITools.AddChild(m_go_TaskLIst, m_go_TaskItemPrant);
                    m_list_Task.Add(tempObj);
                    StopTaskItemInfo info = tempObj.GetComponent<StopTaskItemInfo>();
                    info.Init(item);
                }
                else
                {
                    NGUITools.SetActive(m_list_Task[i], true);
                    StopTaskItemInfo info = m_list_Task[i].GetComponent<StopTaskItemInfo>();
                    info.Init(item);
                }
                i++;
            }
            for (; i < m_list_Task.Count; i++)
                NGUITools.SetActive(m_list_Task[i], false);
            // Reposition lays the grid out again after rows were added, shown or hidden.
            m_go_TaskLIst.GetComponent<UIGrid>().Reposition();
        }
        instance.action = action;
    }


    // Update is called once per frame
    void Update()
    {
    }
}
