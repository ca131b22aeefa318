/*
 * Hosts the role screen's two tabs, for role and car upgrades, and its back button. LGAwake binds
 * the widgets and captures both tab label outline colours. ChangeMenuFun moves the highlight,
 * swaps the colours, toggles the panels and runs the chosen panel's Init, but refuses the car tab
 * below player level 5. ShowPlay plays the open and close animations; after BackFun, Update waits
 * for the close animation to end before returning control to the main UI.
 */
using UnityEngine;

public class RoleUIManage : LGBaseMonoBehaviour
{
    private GameObject m_go_RoleUI;
    public RoleNatureUIManage roleNature;

    private GameObject m_go_CarUI;
    private CarUIManage carNature;

    private GameObject m_go_MenuChange;
    private GameObject m_go_RoleBtn;
    private UILabel m_lab_RoleBtn;
    private GameObject m_go_CarBtn;
    private UILabel m_lab_CarBtn;
    private GameObject m_go_BackBtn;

    private Color color_blue;
    private Color color_yello;

    bool isPlayAnimation = true;
    private bool isbackUpUI = false;


    public bool isShowCar = false;
    
    // Use this for initialization
    void Start()
    {

    }


    protected override void LGAwake()
    {
        Bind(ref m_go_RoleUI, "LG_Go_RoleUI");
        roleNature = m_go_RoleUI.GetComponent<RoleNatureUIManage>();
        Bind(ref m_go_CarUI, "LG_Go_CarUI");
        carNature = m_go_CarUI.GetComponent<CarUIManage>();


        Bind(ref m_go_MenuChange, "LG_Spr_MenuChange");
        Bind(ref m_go_RoleBtn, "LG_Lbl_UpGradeRole");
        m_lab_RoleBtn = m_go_RoleBtn.GetComponent<UILabel>();
        UIEventListener.Get(m_go_RoleBtn).onClick = ChangeMenuFun;

        // The role label's starting outline becomes the selected colour and the car label's the
        // unselected one, so the scene's initial colours define both states.
        color_yello = m_lab_RoleBtn.effectColor;

        Bind(ref m_go_CarBtn, "LG_Lbl_CarUpGrade");
        m_lab_CarBtn = m_go_CarBtn.GetComponent<UILabel>();
        UIEventListener.Get(m_go_CarBtn).onClick = ChangeMenuFun;

        color_blue = m_lab_CarBtn.effectColor;

        Bind(ref m_go_BackBtn, "LG_Btn_BackBtn");
        m_go_BackBtn.GetComponent<NormalButton>().NormalButtonOnClick = BackFun;
    }


    // 展示
    public void ShowPlay(bool flag)
    {
        if (flag)
        {
            // Repeated show calls do not replay the animation or reinitialise until a close resets
            // the flag.
            if (isPlayAnimation)
            {
                gameObject.animation.Play("ShowUIAnimation");
                Init();
                isPlayAnimation = false;
            }
        }
        else
        {
            // CompleteOthers makes the close clip start only after the other playing animations
            // finish.
            gameObject.animation.PlayQueued("CloseUIAnimation", QueueMode.CompleteOthers);
            isPlayAnimation = true;
        }
    }

    public void ChangeMenuFun(GameObject go)
    {
        // The tab is chosen by object name, so clicks and Init's direct calls with the button
        // objects take the same path.
        if (go.name == "LG_Lbl_UpGradeRole")
        {
            m_go_MenuChange.transform.localPosition = new Vector3(-250, m_go_MenuChange.transform.localPosition.y, m_go_MenuChange.transform.localPosition.z);
            m_go_MenuChange.transform.localScale = new Vector3(1, 1, 1);
            m_lab_RoleBtn.effectColor = color_yello;
            m_lab_CarBtn.effectColor = color_blue;
            NGUITools.SetActive(m_go_RoleUI, true);
            NGUITools.SetActive(m_go_CarUI, false);

            roleNature.Init();

        }
        else
        {
            if (CommonData.m_PlayerInfo.iLv < 5)
            {
                CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100055), CommonPromptBtnType.ok);
            }
            else
            {
                m_go_MenuChange.transform.localPosition = new Vector3(250, m_go_MenuChange.transform.localPosition.y, m_go_MenuChange.transform.localPosition.z);
                m_go_MenuChange.transform.localScale = new Vector3(-1, 1, 1);
                m_lab_RoleBtn.effectColor = color_blue;
                m_lab_CarBtn.effectColor = color_yello;

                NGUITools.SetActive(m_go_RoleUI, false);
                NGUITools.SetActive(m_go_CarUI, true);

                carNature.Init();


            }


        }
    }

    public void BackFun(GameObject go)
    {
        ShowPlay(false);
        // Hiding is deferred: Update swaps the controllers only once the close animation has
        // stopped.
        isbackUpUI = true;
        UIController.instance.m_go_MainUI.GetComponent<MainUIManager>().InitRoleList(); ;
    }

    public void Init()
    {
        m_go_BackBtn.GetComponent<NormalButton>().Reset();

        if (!isShowCar)
        {
            ChangeMenuFun(m_go_RoleBtn);
        }
        else
        {
            ChangeMenuFun(m_go_CarBtn);
        }

    }

    public void ShoeCarGuide()
    {
        carNature.ShowCarGuide();
    }

    /// <summary>
    /// 任务引导 强制推出
    /// </summary>
    public void BackFun()
    {
        // Closes the guide overlay before leaving; BackAddCloseGuideFun runs the same three steps.
        NewGuideManage.instance.isNotClose = true;
        NewGuideManage.Close();
        BackFun(null);
    }

    public void BackAddCloseGuideFun()
    {
        NewGuideManage.instance.isNotClose = true;
        NewGuideManage.Close();
        BackFun(null);
    }

    // Update is called once per frame
    void Update()
    {
        // Runs once per back request, because the flag clears after the swap; the role tab is
        // restored for the next opening.
        if (isbackUpUI && !gameObject.animation.isPlaying)
        {
            UIController.instance.DisappearController(gameObject);
            UIController.instance.AppearController(UIController.instance.m_go_MainUI);
            NGUITools.SetActive(m_go_RoleUI, true);
            NGUITools.SetActive(m_go_CarUI, false);
            isbackUpUI = false;
        }
    }
}
