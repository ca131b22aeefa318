/*
 * Runs the daily sign-in window: it collects the numbered day cells, marks past, current and
 * future days from the shared sign-in count, and shows the reward prompt. ShowPlay(true) runs Init
 * once per opening. The OK button plays the close animation, and Update then waits for it to
 * finish before switching back to the main UI.
 */
using System.Collections.Generic;
using UnityEngine;
///
/// 签到
///
public class SignInManage : LGBaseMonoBehaviour
{
    private GameObject m_go_DayList;
    private GameObject m_go_OkBtn;

    /// <summary>
    /// Day cells in order of their suffix; each one's day is set to that suffix.
    /// </summary>
    public List<SignInItemInfo> list_day = new List<SignInItemInfo>();

    /// <summary>
    /// Set by OkFun so Update can swap windows once the close animation stops playing.
    /// </summary>
    private bool isbackUpUI;

    private bool isPlayAnimation = true;

    /// <summary>
    /// Reward ids and counts for the current day, passed to the prompt dialog and rebuilt on every
    /// Init.
    /// </summary>
    public List<int> idlist = new List<int>();
    public List<int> numlist = new List<int>();

    // Use this for initialization
    void Start()
    {

    }
    /// <summary>
    /// Uses the same scan as the shop's diamond rows: eight passes over m_list pick up
    /// LG_Go_DayItem1, 2, … in suffix order, even when m_list holds them out of order.
    /// </summary>
    protected override void LGAwake()
    {
        Bind(ref m_go_DayList, "LG_Go_DayList");
        Bind(ref m_go_OkBtn, "LG_Btn_OkBtn");
        m_go_OkBtn.GetComponent<NormalButton>().NormalButtonOnClick = OkFun;
        int index = 1;
        for (int i = 0; i < 8; i++)
        {

            foreach (GameObject go in m_list)
            {
                if (go.name == "LG_Go_DayItem" + index.ToString())
                {
                    list_day.Add(go.GetComponent<SignInItemInfo>());
                    go.GetComponent<SignInItemInfo>().day = index;
                    index++;
                }
            }
        }
    }

    /// <summary>
    /// A repeated open runs Init only once until a close re-arms it; the close animation waits for
    /// any clip still playing.
    /// </summary>
    public void ShowPlay(bool flag)
    {
        if (flag)
        {
            if (isPlayAnimation)
            {
                gameObject.animation.Play("ShowUIAnimation");
                Init();
                isPlayAnimation = false;
            }
        }
        else
        {
            gameObject.animation.PlayQueued("CloseUIAnimation", QueueMode.CompleteOthers);
            isPlayAnimation = true;
        }
    }
    public void Init()
    {
        m_go_OkBtn.GetComponent<NormalButton>().Reset();
        int num = 0;
        // Clamps the sign-in count to the range 1–7: 0 or less gives 1, 4 stays 4 and 9 gives 7.
        if (CommonData.m_SignInData.iNum > 0)
        {
            if (CommonData.m_SignInData.iNum >= 7)
            {
                num = 7;
            }
            else
            {
                num = CommonData.m_SignInData.iNum;
            }
        }
        else
        {
            num = 1;
        }
        // With num = 4, days 1–3 become Finish, day 4 becomes Change and days 5 and up become
        // Normal.
        foreach (SignInItemInfo dayItem in list_day)
        {
            if (dayItem.day == num)
            {
                dayItem.myState = ItemState.Change;
            }
            else if (dayItem.day > num)
            {
                dayItem.myState = ItemState.Normal;
            }
            else if (dayItem.day < num)
            {
                dayItem.myState = ItemState.Finish;
            }
            dayItem.Init();
        }

        string prompt = LanguageManager.GetInstance().Get(100011);
        idlist.Clear();
        numlist.Clear();
        // Days 1–6 read the reward id and count from the same localized entries that the day cells
        // show. int.Parse throws if an entry is not numeric.
        switch (num)
        {
            case 1:
                
                idlist.Add(int.Parse(LanguageManager.GetInstance().Get(103000 + num)));
                numlist.Add(int.Parse(LanguageManager.GetInstance().Get(103010 + num)));
                break;
            case 2:
                idlist.Add(int.Parse(LanguageManager.GetInstance().Get(103000 + num)));
                numlist.Add(int.Parse(LanguageManager.GetInstance().Get(103010 + num)));
                break;
            case 3:
                idlist.Add(int.Parse(LanguageManager.GetInstance().Get(103000 + num)));
                numlist.Add(int.Parse(LanguageManager.GetInstance().Get(103010 + num)));
                break;
            case 4:
                idlist.Add(int.Parse(LanguageManager.GetInstance().Get(103000 + num)));
                numlist.Add(int.Parse(LanguageManager.GetInstance().Get(103010 + num)));
                break;
            case 5:
                idlist.Add(int.Parse(LanguageManager.GetInstance().Get(103000 + num)));
                numlist.Add(int.Parse(LanguageManager.GetInstance().Get(103010 + num)));
                break;
            case 6:
                idlist.Add(int.Parse(LanguageManager.GetInstance().Get(103000 + num)));
                numlist.Add(int.Parse(LanguageManager.GetInstance().Get(103010 + num)));
                break;
            // Day 7 uses a separate prompt and takes the reward id and count from the first two
            // values of CommonFuntion.SingnRangeNumList.
            case 7:
                prompt = LanguageManager.GetInstance().Get(100012);
                List<int> list = CommonFuntion.SingnRangeNumList();
                idlist.Add(list[0]);
                numlist.Add(list[1]);
                break;
        }
        Debug.Log(prompt + "---" + num);
        // Stored each time the window initializes, regardless of which day it is.
        PlayerPrefs.SetInt("EveryDayOnceShare",1);
        CommonPromptUIManage.Show(prompt, idlist, numlist, CommonPromptBtnType.ok, null);
        UIController.instance.UpDataResousce();
    }

    /// <summary>
    /// Only starts the close animation; Update performs the window swap once it finishes.
    /// </summary>
    private void OkFun(GameObject go)
    {
        ShowPlay(false);
        isbackUpUI = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Polls every frame until the close animation stops, then hides this window, shows the
        // main UI and clears the flag so the swap happens once.
        if (isbackUpUI)
        {
            if (!gameObject.animation.isPlaying)
            {
                UIController.instance.DisappearController(base.gameObject);
                UIController.instance.AppearController(UIController.instance.m_go_MainUI);
                isbackUpUI = false;
            }
        }
    }
}
