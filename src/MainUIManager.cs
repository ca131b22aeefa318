/*
 * Drives the main menu screen: it wires its buttons to handlers that open other panels through
 * UIController, pages through the character list, and fills badges and labels from server replies.
 * LGAwake binds every child object and click handler, so it has to run before Init or any handler
 * touches a field. Init sends separate requests for mail, roles, daily tasks, achievements and
 * exchange info, and each reply lands in its own handler that updates CommonData and the widgets.
 * The daily-task and achievement handlers both add to the shared rewardCount, so the reward badge
 * shows their combined total. Init also reads the PlayerPrefs key "NowNewGuideKey" to pick which
 * button the new-player guide points at.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainUIManager : LGSocketMonoBehaviour
{
    //开始按钮
    private GameObject m_go_PlayGameBtn;
    //菜单列表
    private GameObject m_go_RightBtn;
    private GameObject m_go_LeftBtn;

    private GameObject m_go_Trophybg;
    /// <summary>
    /// Sprite on the trophy background; Init and SetScore swap its sprite name and label text to
    /// show the player's rank.
    /// </summary>
    private UISprite m_spr_Trophybg;
    private GameObject m_go_Trophy;
    private UILabel m_lab_Trophy;

    private GameObject m_go_MainBtnList;
    private GameObject m_go_Stage;

    private GameObject m_go_RoleBtn;
    private GameObject m_go_PetBtn;
    private GameObject m_go_ItemBtn;
    private GameObject m_go_RewardBtn;

    //右上按钮
    private GameObject m_go_UpBtn;
    private GameObject m_go_MailBtn;
    private GameObject m_go_MailNum;
    private GameObject m_go_MailNumLabel;
    private UILabel m_lab_MailNumLabel;
    public bool isShowMailNum=true;

    private GameObject m_go_RewardNum;
    private GameObject m_go_RewardNumLabel;
    private UILabel m_lab_RewardNumLabel;
    /// <summary>
    /// Running count of claimable daily tasks and achievements, reset to 0 by Init and incremented
    /// by both task and achievement reply handlers.
    /// </summary>
    public int rewardCount = 0;


    //角色界面
    private GameObject m_go_RoleList;
    private RoleItemListManage m_rilm_RoleList;

    //底部
    private GameObject m_go_BackBtn;
    private GameObject m_go_CarBtn;
    private GameObject m_go_CarNowInfo;
    private UILabel m_lab_CarNowInfo;
    private GameObject m_go_PetNowInfo;
    private UILabel m_lab_PetNowInfo;
    private GameObject m_go_SkillInfo;
    private UILabel m_lab_SkillInfo;
    private GameObject m_go_CarNowIcon;
    private UISprite m_spr_CarNowIcon;
    private GameObject m_go_HaoLiBtn;
    private GameObject m_go_ExchangeBtn;
    private GameObject m_go_ExchangeNum;
    private UILabel m_lab_ExchangeNum;
    /// <summary>
    /// Where the exchange button is moved when Init finds iGift == 1 and hides the gift button;
    /// being a public field, it can be overridden in the inspector.
    /// </summary>
    public Vector3 noHaoLiPosition=new Vector3(-170,36,0);
    /// <summary>
    /// Guide arrow targets; LGAwake overwrites all of these except youHaoLiPosition with fixed
    /// values, so inspector edits to them have no effect.
    /// </summary>
    public Vector3 rewardBtnPosition;
    public Vector3 playBtnPosition;
    public Vector3 uproleBtnPosition;
    public Vector3 carBtnPosition;
    /// <summary>
    /// Filled in LGAwake from the exchange button's scene position before anything moves it, so
    /// Init can put the button back when the gift button is shown.
    /// </summary>
    public Vector3 youHaoLiPosition;
    public Vector3 shopBtnPosition;
    public Vector3 activityBtnPosition;

    //菜单按钮列表
    private List<GameObject> m_list_MenuBtn = new List<GameObject>();

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Binds every named child into its field, then reads components and attaches click handlers.
    /// Each GetComponent call runs on a field that Bind has just set, so a missing or renamed child
    /// in the scene surfaces here.
    /// </summary>
    protected override void LGAwake()
    {
        Bind(ref m_go_PlayGameBtn, "LG_Btn_PlayGame");

        Bind(ref m_go_RightBtn, "LG_Btn_Right");
        Bind(ref m_go_LeftBtn, "LG_Btn_Left");

        Bind(ref m_go_Trophybg, "LG_Btn_Trophybg");
        // The sprite is read from the same object the click listener is attached to below, so one
        // object both shows the rank and opens the rank panel.
        m_spr_Trophybg = m_go_Trophybg.GetComponent<UISprite>();
        Bind(ref m_go_Trophy, "LG_Lbl_Trophy");
        m_lab_Trophy = m_go_Trophy.GetComponent<UILabel>();

        Bind(ref m_go_MainBtnList, "LG_Go_MainBtnList");

        Bind(ref m_go_Stage, "LG_Go_Stage");

        Bind(ref m_go_RoleBtn, "LG_Btn_Role");
        Bind(ref m_go_PetBtn, "LG_Btn_Pet");
        Bind(ref m_go_ItemBtn, "LG_Btn_Item");
        Bind(ref m_go_RewardBtn, "LG_Btn_Reward");

        //右上按钮
        UIEventListener.Get(m_go_Trophybg).onClick = ShowRankFun;

        Bind(ref m_go_RoleList, "LG_Go_RoleList");
        m_rilm_RoleList = m_go_RoleList.GetComponent<RoleItemListManage>();


        // Role, item and reward buttons use the NormalButton callback, while the pet button uses
        // UIEventListener; a handler must be wired through the component that the object actually
        // carries.
        m_go_RoleBtn.GetComponent<NormalButton>().NormalButtonOnClick=ShowRoleFun;
        UIEventListener.Get(m_go_PetBtn).onClick = ShowPetFun;
        m_go_ItemBtn.GetComponent<NormalButton>().NormalButtonOnClick=ShowItemFun;
        m_go_RewardBtn.GetComponent<NormalButton>().NormalButtonOnClick=ShowRewardFun;

        //初始化菜单按钮列表
        m_list_MenuBtn.Add(m_go_RoleBtn);
        m_list_MenuBtn.Add(m_go_PetBtn);
        m_list_MenuBtn.Add(m_go_ItemBtn);
        m_list_MenuBtn.Add(m_go_RewardBtn);
        //开始游戏按钮
        m_go_PlayGameBtn.GetComponent<NormalButton>().NormalButtonOnClick=PlayGameFun;

        //切换角色按钮
        UIEventListener.Get(m_go_RightBtn).onClick = RightFun;
        UIEventListener.Get(m_go_LeftBtn).onClick = LeftFun;

        Bind(ref m_go_UpBtn, "LG_Go_UpBtn");

        Bind(ref m_go_MailBtn, "LG_Btn_MailBtn");
        UIEventListener.Get(m_go_MailBtn).onClick =ShowMailUI;

        Bind(ref m_go_HaoLiBtn, "LG_Btn_HaoLi");
        m_go_HaoLiBtn.GetComponent<NormalButton>().NormalButtonOnClick=ShowHaoLiUI;

        Bind(ref m_go_ExchangeBtn, "LG_Btn_Exchange");
        m_go_ExchangeBtn.GetComponent<NormalButton>().NormalButtonOnClick=ShowActivityUI;

        // Captured before Init can move the exchange button, so this is its layout position with
        // the gift button visible.
        youHaoLiPosition = m_go_ExchangeBtn.transform.localPosition;

        Bind(ref m_go_ExchangeNum, "LG_Lbl_ExchangeNum");
        m_lab_ExchangeNum = m_go_ExchangeNum.GetComponent<UILabel>();

        Bind(ref m_go_MailNum, "LG_Go_MailNum");
        Bind(ref m_go_MailNumLabel, "LG_Lbl_MailNum");
        m_lab_MailNumLabel = m_go_MailNumLabel.GetComponent<UILabel>();

        Bind(ref m_go_RewardNum, "LG_Go_RewardNum");
        Bind(ref m_go_RewardNumLabel, "LG_Lbl_RewardNum");
        m_lab_RewardNumLabel = m_go_RewardNumLabel.GetComponent<UILabel>();

        //底部
        Bind(ref m_go_BackBtn, "LG_Btn_BackBtn");
        UIEventListener.Get(m_go_BackBtn).onClick = BackFun;

        Bind(ref m_go_CarBtn, "LG_Btn_CarBtn");
        m_go_CarBtn.GetComponent<NormalButton>().NormalButtonOnClick=ShowCarFun;

        Bind(ref m_go_CarNowInfo, "LG_Lbl_CarNowInfo");
        m_lab_CarNowInfo = m_go_CarNowInfo.GetComponent<UILabel>();
        Bind(ref m_go_PetNowInfo, "LG_Lbl_PetNowInfo");
        m_lab_PetNowInfo = m_go_PetNowInfo.GetComponent<UILabel>();
        Bind(ref m_go_SkillInfo, "LG_Lbl_SkillInfo");
        m_lab_SkillInfo = m_go_SkillInfo.GetComponent<UILabel>();

        Bind(ref m_go_CarNowIcon, "LG_Spr_CarNowIcon");
        m_spr_CarNowIcon = m_go_CarNowIcon.GetComponent<UISprite>();

        // Fixed guide arrow positions for the reward, play, role upgrade, car, shop and activity
        // buttons, passed to NewGuideManage.Show by Init, GetActivityInfoHandler and
        // CountiueGuide.
        rewardBtnPosition = new Vector3(-348, -558, 0);
        playBtnPosition = new Vector3(225, -782, 0);
        uproleBtnPosition=new Vector3(-330,-320,0);
        carBtnPosition=new Vector3(400,355,0);
        shopBtnPosition=new Vector3(-348,-750,0);
        activityBtnPosition=new Vector3(85,720,0);
    }

    //直接返回登录界面
    public void BackFun(GameObject go)
    {
        Debug.Log("Back");
        // Returns to login straight away, with no network check and no prompt.
        UIController.instance.BackLogin();
    }

    //重置动画状态
    public void ResetAnimation()
    {

    }

    //刷新展示界面的形象
    public void ResetFashionFun(GameObject go)
    {
        // Refreshes the shown character's appearance by passing null to the role list; the clicked
        // object is ignored.
        m_rilm_RoleList.ShowFashionFun(null);
    }

    //设置开始按钮状态
    public void ShowPlayBtn(bool flag)
    {
        // The play and car buttons are shown or hidden together.
        NGUITools.SetActive(m_go_PlayGameBtn, flag);
        NGUITools.SetActive(m_go_CarBtn, flag);
    }




    #region 设定点击函数
    //开始游戏
    void PlayGameFun(GameObject go)
    {
        // Opens the checkpoint selection panel; PlayGameHandler reuses this for the guide.
        UIController.instance.AppearController(UIController.instance.m_go_ChangeCheckpointUI);
    }

    //选择按钮
    void RightFun(GameObject go)
    {
        // Moves the selection one step forward in CommonData's character list, wrapping at the
        // end, and stores the new type in PlayerPrefs under "now_role_type".
        AudioController.instance.PlayOpenView();
        List<LGCharacterInfo> ci = CommonData.m_CharacterList.listCharacter;
        for (int i = 0; i < ci.Count; i++)
        {
            if (ci[i].iType == CommonData.m_CurrentSelectCharacter.iType)
            {
                // With three characters and the current one at index 1, the selection becomes
                // index 2; at index 2 the else branch wraps to index 0. That is the last
                // iteration, so the loop ends without a break.
                if(i<ci.Count-1)
                {
                    CommonData.m_CurrentSelectCharacter = ci[i + 1];
                    PlayerPrefs.SetInt("now_role_type", CommonData.m_CurrentSelectCharacter.iType);
                    break;
                }
                else
                {
                    // If no entry matches the current type, the selection stays as it is, but the
                    // role list below is still told to move and show it.
                    CommonData.m_CurrentSelectCharacter = ci[0];
                    PlayerPrefs.SetInt("now_role_type", CommonData.m_CurrentSelectCharacter.iType);
                }
            }
        }

        // The last ShowRole argument is false here and true in LeftFun, which tells the role list
        // which direction to animate.
        m_rilm_RoleList.isListMove = true;
        m_rilm_RoleList.ShowRole(CommonData.m_CurrentSelectCharacter, false);
    }

    //选择按钮
    void LeftFun(GameObject go)
    {
        // Mirror of RightFun: steps one back, so index 0 wraps to the last entry (index Count-1),
        // and saves the type under "now_role_type".
        AudioController.instance.PlayOpenView();
        List<LGCharacterInfo> ci = CommonData.m_CharacterList.listCharacter;
        for (int i = 0; i < ci.Count; i++)
        {
            if (ci[i].iType == CommonData.m_CurrentSelectCharacter.iType)
            {
                if(i>0)
                {
                    CommonData.m_CurrentSelectCharacter = ci[i - 1];
                    PlayerPrefs.SetInt("now_role_type", CommonData.m_CurrentSelectCharacter.iType);
                    break;
                }
                else
                {
                    CommonData.m_CurrentSelectCharacter = ci[ci.Count-1];
                    PlayerPrefs.SetInt("now_role_type", CommonData.m_CurrentSelectCharacter.iType);
                    break;
                }
            }
        }

        m_rilm_RoleList.isListMove = true;
        m_rilm_RoleList.ShowRole(CommonData.m_CurrentSelectCharacter,true);
    }

    //显示车界面
    void ShowCarFun(GameObject go)
    {
        // Every panel handler below checks the network first and shows prompt text 200008 when
        // offline.
        if (CommonFuntion.IsConnectNetwork())
        {
            // Players below level 5 get prompt 100055 instead of the car panel; at level 5 or
            // above it opens.
            if (CommonData.m_PlayerInfo.iLv < 5)
            {
                CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100055), CommonPromptBtnType.ok);
            }
            else
            {
                // The car view and the role view share the RoleUI panel, so isShowCar has to be
                // set before each AppearController; ShowRoleFun sets it back to false.
                UIController.instance.m_go_RoleUI.GetComponent<RoleUIManage>().isShowCar=true;
                UIController.instance.AppearController(UIController.instance.m_go_RoleUI);
            }

        }
        else
        {
            CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200008), CommonPromptBtnType.ok);
        }
    }


    //显示排行界面
    void ShowRankFun(GameObject go)
    {
        if (CommonFuntion.IsConnectNetwork())
        {
            // m_iRanlKey 0 opens the name input panel and any positive value opens the rank panel;
            // a negative value opens nothing.
            if (CommonData.m_iRanlKey == 0)
                UIController.instance.AppearController(UIController.instance.m_go_InputName);
            else if (CommonData.m_iRanlKey > 0)
                UIController.instance.AppearController(UIController.instance.m_go_Rank);
        }
        else
        {

            CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200008), CommonPromptBtnType.ok);
        }
    }


    //显示豪礼界面
    private void ShowHaoLiUI(GameObject go)
    {
        if (CommonFuntion.IsConnectNetwork())
            UIController.instance.AppearController(UIController.instance.m_go_PremiumGiftBagUI);
        else
            CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200008), CommonPromptBtnType.ok);
    }


    //显示兑换界面
    private void ShowActivityUI(GameObject go)
    {
        if (CommonFuntion.IsConnectNetwork())
            UIController.instance.AppearController(UIController.instance.m_go_ActivityUI);
        else
            CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200008), CommonPromptBtnType.ok);
    }



    //显示邮件界面
    private void ShowMailUI(GameObject go)
    {
        if (CommonFuntion.IsConnectNetwork())
        {
            // Reads listMailItems from CommonData.m_MailListData, so a mail reply must have filled
            // it first; an empty list shows prompt 100014 instead of the panel.
            if (CommonData.m_MailListData.listMailItems.Count > 0)
                UIController.instance.AppearController(UIController.instance.m_go_MailUI);
            else
                CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100014), CommonPromptBtnType.ok);
        }
        else
            CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200008), CommonPromptBtnType.ok);
    }



    //显示角色界面
    void ShowRoleFun(GameObject go)
    {
        if (CommonFuntion.IsConnectNetwork())
        {
            // Clears the car flag set by ShowCarFun so the shared RoleUI opens in its role view.
            UIController.instance.m_go_RoleUI.GetComponent<RoleUIManage>().isShowCar = false;
            UIController.instance.AppearController(UIController.instance.m_go_RoleUI);
        }
        else
            CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200008), CommonPromptBtnType.ok);
    }

    //显示宠物界面
    void ShowPetFun(GameObject go)
    {
        Debug.Log("Pet!!");
        // The pet button only shows prompt 100010 and opens no panel.
        CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100010),CommonPromptBtnType.ok);
    }

    //设定是否显示角色菜单
    public void SetShowRoleList(bool flag)
    {
        NGUITools.SetActive(m_go_RoleList, flag);
    }


    //显示道具界面
    void ShowItemFun(GameObject go)
    {
        if (CommonFuntion.IsConnectNetwork())
        {
            // The shop menu is set to Item before the shop appears, so it opens on that tab.
            UIController.instance.m_go_Shop.GetComponent<ShopManage>().menu = ShopMenuChange.Item;
            UIController.instance.AppearController(UIController.instance.m_go_Shop);
        }
        else
            CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200008), CommonPromptBtnType.ok);
    }


    //显示每日任务界面
    void ShowRewardFun(GameObject go)
    {
        if (CommonFuntion.IsConnectNetwork())
        {
            UIController.instance.AppearController(UIController.instance.m_go_RewardUI);
        }
        else
            CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200008), CommonPromptBtnType.ok);
    }
    #endregion






    //设置主界面菜单是否显示
    public void ShowMainUI(bool falg)
    {
        // The role list is hidden at once and brought back by ShowRoleList 0.25 seconds later,
        // after the 0.2 second tweens finish, whichever way the menu is switched.
        SetShowRoleList(false);
        if(falg)
        {
            // Showing scales the stage back to full size and slides the top-right buttons to
            // offset 0; hiding scales the stage to zero and slides them 300 units right.
            TweenScale.Begin(m_go_Stage, 0.2f, new Vector3(1, 1, 1));
            TweenPosition.Begin(m_go_UpBtn, 0.2f, new Vector3(0, 0, 0));
            //从左边进入菜单按钮
            m_go_MainBtnList.GetComponent<TweenPosition>().PlayReverse();
        }
        else
        {
            TweenScale.Begin(m_go_Stage, 0.2f, new Vector3(0, 0, 0));
            TweenPosition.Begin(m_go_UpBtn, 0.2f, new Vector3(300, 0, 0));
            //转换到右边进出菜单按钮
            m_go_MainBtnList.GetComponent<TweenPosition>().PlayForward();
        }

        // Invoke finds the method by its name string, so renaming ShowRoleList breaks this call
        // without a compile error.
        Invoke("ShowRoleList", 0.25f);
    }


    //设置显示角色菜单
    void ShowRoleList()
    {
        SetShowRoleList(true);
    }


    //设置未重置
    public void SetResetPage()
    {
        // Sets a flag on the role list component; this class does not read it back.
        m_rilm_RoleList.isResetPage = true;
    }

	//加载服务器数据
	public void Init()
	{
        // Online, sends the five server requests and sets up labels, the gift button layout, the
        // car icon, the trophy and the new-player guide; offline, it only inits the role list with
        // the current selection.
        if (CommonFuntion.IsConnectNetwork())
        {

            // The waiting view opened here is closed by the mail, task and achievement reply
            // handlers; the role and exchange handlers do not close it.
            LoadWaitingView.Show(true);
                    #region 获取邮件
                    Dictionary<string, object> sendMsg = new Dictionary<string, object>();
                    // The replies to these requests arrive later in their handlers, so the code
                    // below still works with CommonData from earlier replies.
                    SendMessage("mail.mailHandler.getList", sendMsg, OnGetMailListHandler);
                    #endregion


                    //重置当前角色列表
        #region 重置角色列表
        sendMsg = new Dictionary<string, object>();

        // Uses OnCharacterListResetHandler, which rewrites the list and inits the role list;
        // InitRoleList uses a different handler that also refreshes the current selection.
        SendMessage("entity.roleHandler.getList", sendMsg, OnCharacterListResetHandler);

        #endregion

        #region 获取每日任务
        // Cleared before both the task and achievement requests because both handlers add to
        // rewardCount; without this, each Init would add to the previous total.
        rewardCount = 0;
        NGUITools.SetActive(m_go_RewardNum, false);
        Dictionary<string, object> taskMsg = new Dictionary<string, object>();
        SendMessage("task.taskHandler.getDayList", taskMsg, OnGetTaskListHandler);

        #endregion

        #region 获取成就任务
        Dictionary<string, object> achieveMsg = new Dictionary<string, object>();
        SendMessage("achieve.achieveHandler.getList", achieveMsg, OnGetAchievementListHandler);

        #endregion

        // iGift == 1 hides the gift button and moves the exchange button into its slot; any other
        // value shows it and restores the position captured in LGAwake.
        if (CommonData.m_PlayerInfo.iGift == 1)
        {
            NGUITools.SetActive(m_go_HaoLiBtn, false);
            m_go_ExchangeBtn.transform.localPosition = noHaoLiPosition;
        }
        else
        {
            NGUITools.SetActive(m_go_HaoLiBtn, true);
            m_go_ExchangeBtn.transform.localPosition = youHaoLiPosition;
        }
        // Car and pet labels start with text 100036; the car label is replaced below only when a
        // car with a positive type is set.
        m_lab_CarNowInfo.text = LanguageManager.GetInstance().Get(100036);
        m_lab_PetNowInfo.text = LanguageManager.GetInstance().Get(100036);
        m_lab_SkillInfo.text = CommonData.m_CurrentSelectCharacter.strSkill_name;

        // When now_car is set but its iType is 0 or less, the icon keeps whatever active state it
        // had.
        if (CommonData.now_car != null)
        {

            if (CommonData.now_car.iType > 0)
            {
                NGUITools.SetActive(m_go_CarNowIcon, true);
                // Sprite names are built from the type, e.g. iType 3 gives "car_icon_03"; a
                // two-digit type would give names like "car_icon_012".
                m_spr_CarNowIcon.spriteName = "car_icon_0" + CommonData.now_car.iType.ToString();
                m_spr_CarNowIcon.MakePixelPerfect();
                m_lab_CarNowInfo.text = CommonData.now_car.strName;
            }
        }
        else
        {
            NGUITools.SetActive(m_go_CarNowIcon, false);
        }

        //显示奖杯

        if (CommonData.rankData != null)
        {
            // The floor number picks the trophy sprite, e.g. iFloor 2 gives "main_rank_02", and
            // the label shows the rank number.
            m_spr_Trophybg.spriteName = "main_rank_0" + CommonData.rankData.mineData.iFloor.ToString();
            m_spr_Trophybg.MakePixelPerfect();
            m_lab_Trophy.text = CommonData.rankData.mineData.iRank.ToString();
        }
        else
        {
            // With no rank data, the first trophy sprite and text 100007 are shown instead of a
            // rank.
            m_spr_Trophybg.spriteName = "main_rank_01";
            m_spr_Trophybg.MakePixelPerfect();
            m_lab_Trophy.text = LanguageManager.GetInstance().Get(100007);
        }


        #region 获取兑换码信息
        Dictionary<string, object> msg = new Dictionary<string, object>();
        SendMessage("entity.exchangeHandler.getInfo", msg, GetActivityInfoHandler);
        #endregion

            #region 显示新手指引
            // PlayerPrefs.GetInt returns 0 when the key was never set, which matches none of these
            // steps, so no guide is shown. Steps 1, 5, 10 and 11 point at the play button and
            // steps 2, 3, 4, 12 and 13 at the reward button.
            if (PlayerPrefs.GetInt("NowNewGuideKey") == 1)
              NewGuideManage.Show(playBtnPosition, NewGuideArowLabelType.nothing, true, PlayGameHandler);
            if (PlayerPrefs.GetInt("NowNewGuideKey") == 2)
                NewGuideManage.Show(rewardBtnPosition, NewGuideArowLabelType.nothing, true, ShowRewardHandler);
            if (PlayerPrefs.GetInt("NowNewGuideKey") == 3)
                NewGuideManage.Show(rewardBtnPosition, NewGuideArowLabelType.nothing, true, ShowRewardHandler);
            if (PlayerPrefs.GetInt("NowNewGuideKey") == 4)
                NewGuideManage.Show(rewardBtnPosition, NewGuideArowLabelType.nothing, true, ShowRewardHandler);
            Debug.Log("NowNewGuideKey = " + PlayerPrefs.GetInt("NowNewGuideKey"));
            if (PlayerPrefs.GetInt("NowNewGuideKey") == 5)
                NewGuideManage.Show(playBtnPosition, NewGuideArowLabelType.nothing, true, PlayGameHandler);
            // Steps 6 through 9 all point at the role upgrade button.
            if (PlayerPrefs.GetInt("NowNewGuideKey") >= 6&&PlayerPrefs.GetInt("NowNewGuideKey") <= 9)
                NewGuideManage.Show(uproleBtnPosition, NewGuideArowLabelType.nothing, true, ShowRoleHandler);
            if (PlayerPrefs.GetInt("NowNewGuideKey") == 10)
                NewGuideManage.Show(playBtnPosition, NewGuideArowLabelType.nothing, true, PlayGameHandler);
            if (PlayerPrefs.GetInt("NowNewGuideKey") == 11)
                NewGuideManage.Show(playBtnPosition, NewGuideArowLabelType.nothing, true, PlayGameHandler);
            if (PlayerPrefs.GetInt("NowNewGuideKey") == 12 || PlayerPrefs.GetInt("NowNewGuideKey") == 13)
                NewGuideManage.Show(rewardBtnPosition, NewGuideArowLabelType.nothing, true, ShowRewardHandler);

            // Checked apart from the step key, so this can show a play-button guide even after a
            // step above has already shown one.
            if (CommonData.isUpLockCar)
            {
                NewGuideManage.Show(playBtnPosition, NewGuideArowLabelType.nothing, true, PlayGameHandler);
            }
            #endregion

        }
        else
        {
            // The offline path sends no requests; the role list is built from the selection
            // already in CommonData.
            m_rilm_RoleList.Init(CommonData.m_CurrentSelectCharacter);
        }
    }

    //角色列表刷新解析
    void OnCharacterListResetHandler(Dictionary<string, object> msg)
    {
        // Overwrites listCharacter by position in reply order. The list must already hold at least
        // as many entries as the reply, since the List indexer does not grow it, and entries past
        // the reply count keep their old values.
        List<object> roles = DictionaryUnity.GetSafeListValue(msg, "result");
        int count = 0;
        if (roles != null)
        {
            foreach (var value in roles)
            {
                Dictionary<string, object> dict = value as Dictionary<string, object>;
                LGCharacterInfo mCharacter = new LGCharacterInfo(dict);
                CommonData.m_CharacterList.listCharacter[count] = mCharacter;
                count++;
            }
        }
        // Inits the role list even when the reply had no "result" list.
        m_rilm_RoleList.Init();
    }
   
    public void InitRoleList()
    {
        // Sends a null payload, where Init sends an empty dictionary to the same route.
        SendMessage("entity.roleHandler.getList", null, OnCharacterListHandler);
    }

    //角色列表解析
    void OnCharacterListHandler(Dictionary<string, object> msg)
    {
        List<object> roles = DictionaryUnity.GetSafeListValue(msg, "result");
        int count = 0;
        if (roles != null)
        {
            foreach (var value in roles)
            {
                Dictionary<string, object> dict = value as Dictionary<string, object>;
                LGCharacterInfo mCharacter = new LGCharacterInfo(dict);
                CommonData.m_CharacterList.listCharacter[count] = mCharacter;
                // Points the current selection at the fresh object with the same iType, so fields
                // such as isLock reflect the new server data instead of the stale object.
                if (CommonData.m_CharacterList.listCharacter[count].iType == CommonData.m_CurrentSelectCharacter.iType)
                    CommonData.m_CurrentSelectCharacter = CommonData.m_CharacterList.listCharacter[count];
                count++;
            }
            Debug.Log("SetUpLockInfo----CommonData.m_CurrentSelectCharacter = " + CommonData.m_CurrentSelectCharacter.isLock);
            // The role list is redrawn only when the reply contained a "result" list.
            m_rilm_RoleList.ShowRole(CommonData.m_CurrentSelectCharacter);
        }
    }

    //兑换码信息解析
    void GetActivityInfoHandler(Dictionary<string, object> msg)
    {
        LGActivityInfoData activityInfo = new LGActivityInfoData(DictionaryUnity.GetSafeDictionaryValue(msg, "result"));
        // Label shows used over total, e.g. iNum 2 and iTotal 5 give "2/5".
        m_lab_ExchangeNum.text = activityInfo.iNum.ToString() + "/" + activityInfo.iTotal.ToString();
        // The activity guide appears only when the activity guide key is 0, iNum is above 0, the
        // guide step is 14 or later and the range-buy panel is not in buying mode. In that case
        // iActivityOnceKey is set to 0, otherwise to 1.
        CommonData.iActivityExchangeCount = activityInfo.iStep;
        //新手延迟显示兑换码
        if (CommonData.newGuideKey.iActivity == 0 && activityInfo.iNum > 0 && PlayerPrefs.GetInt("NowNewGuideKey") >= 14 && !UIController.instance.m_go_RangeBuyUI.GetComponent<RangeBuyManage>().isRangeBuy)
        {
            Debug.Log("NowNewGuideKey = " + PlayerPrefs.GetInt("NowNewGuideKey"));
            CommonData.iActivityOnceKey = 0;
            NewGuideManage.Show(activityBtnPosition, NewGuideArowLabelType.nothing, true, ShowActivityHandler);
        }
        else
            CommonData.iActivityOnceKey = 1;

    }

    /// <summary>
    /// 继续新手引导
    /// </summary>
    public void CountiueGuide()
    {
        // Only at guide step 14 does this close the current guide and show one pointing at the car
        // button with text 900012, then apply the guide masks.
        if (PlayerPrefs.GetInt("NowNewGuideKey") == 14)
        {
            NewGuideManage.instance.isNotClose = true;
            NewGuideManage.Close();
            NewGuideManage.Show(LanguageManager.GetInstance().Get(900012), NewGuideManage.instance.promptPosition1, carBtnPosition, CommonData.m_CurrentSelectCharacter.iType, NewGuideArowLabelType.nothing, true, false, ShowCarHandler);
            NewGuideManage.instance.SetMask();
            NewGuideManage.instance.SetLeftMask(true);
        }

    }

    //任务信息解析
    private void OnGetTaskListHandler(Dictionary<string, object> msg)
    {
		// Replaces the cached task list, then counts each task whose progress iNow has reached its
		// target iAim.
		CommonData.m_TaskList = new LGTaskListData(DictionaryUnity.GetSafeDictionaryValue(msg, "result"));
        foreach (var value in CommonData.m_TaskList.listTaskItems)
        {
            if (value.iNow >= value.iAim)
            {
                rewardCount++;
            }
        }
        // Closes the waiting view whether or not other requests from Init are still pending.
        LoadWaitingView.Close();
        if (rewardCount > 0)
        {
            NGUITools.SetActive(m_go_RewardNum, true);
            m_lab_RewardNumLabel.text = rewardCount.ToString();
        }
        // Later thresholds overwrite earlier ones, so the last match wins: iFinishCount 17 passes
        // the 5, 10 and 15 checks and ends at 1.8, below 5 gives 0, and 30 or more gives 3.
        if (CommonData.m_TaskList.iFinishCount < 5)
            CommonData.f_TaskAddNum = 0;
        if (CommonData.m_TaskList.iFinishCount >= 5)
            CommonData.f_TaskAddNum = 1.2f;
        if (CommonData.m_TaskList.iFinishCount >= 10)
            CommonData.f_TaskAddNum = 1.5f;
        if (CommonData.m_TaskList.iFinishCount >= 15)
            CommonData.f_TaskAddNum = 1.8f;
        if (CommonData.m_TaskList.iFinishCount >= 20)
            CommonData.f_TaskAddNum = 2f;
        if (CommonData.m_TaskList.iFinishCount >= 25)
            CommonData.f_TaskAddNum = 2.5f;
        if (CommonData.m_TaskList.iFinishCount >= 30)
            CommonData.f_TaskAddNum = 3f;
    }

    //成就信息解析
    private void OnGetAchievementListHandler(Dictionary<string, object> msg)
    {
        // Unlike the task handler, the whole reply is passed to the constructor and the result is
        // not stored in CommonData.
        LGAchieveListData mData = new LGAchieveListData(msg);
        foreach (var value in mData.listAchieveItems)
        {
            if (value.iNow >= value.iAim)
            {
                // Adds to the same counter as the task handler, so with 2 finished tasks and 3
                // finished achievements the badge shows 5, in whichever order the replies arrive.
                rewardCount++;
            }
        }
        LoadWaitingView.Close();
        if (rewardCount > 0)
        {
            NGUITools.SetActive(m_go_RewardNum, true);
            m_lab_RewardNumLabel.text = rewardCount.ToString();
        }
        Debug.Log("count = " + rewardCount);
    }

    /// <summary>
    /// Each guide callback below sets isNotClose before closing the guide, then runs the normal
    /// click handler with a null sender.
    /// </summary>
    void ShowRoleHandler()
    {
        NewGuideManage.instance.isNotClose = true;
        NewGuideManage.Close();
        ShowRoleFun(null);
    }

    void PlayGameHandler()
    {
        NewGuideManage.instance.isNotClose = true;
        NewGuideManage.Close();
        PlayGameFun(null);
    }

    void ShowRewardHandler()
    {
        NewGuideManage.instance.isNotClose = true;
        NewGuideManage.Close();
        ShowRewardFun(null);
    }


    private void ShowShopHandler()
    {
        NewGuideManage.instance.isNotClose = true;
        NewGuideManage.Close();
        ShowItemFun(null);
    }

    private void ShowCarHandler()
    {
        NewGuideManage.instance.isNotClose = true;
        NewGuideManage.Close();
        ShowCarFun(null);
    }

    void ShowActivityHandler()
    {
        NewGuideManage.instance.isNotClose = true;
        NewGuideManage.Close();
        ShowActivityUI(null);
    }

    #region 显示玩家排名
    //改变排名
    public void SetScore()
    {
        // Updates only the rank text; the trophy sprite set by Init is left as it is.
        if (CommonData.rankData != null)
        {
            m_lab_Trophy.text = CommonData.rankData.mineData.iRank.ToString();
        }
        else
        {
            m_lab_Trophy.text = LanguageManager.GetInstance().Get(100007);
        }
    }

    #endregion
    #region 获取邮件
    //获取邮件
    private void OnGetMailListHandler(Dictionary<string, object> msg)
    {
        // Caches the mail list, which ShowMailUI and SetMailNumShow later read.
        CommonData.m_MailListData = new LGMailListData(msg);
        if (CommonData.m_MailListData != null)
        {
           
            LoadWaitingView.Close();
            // An empty list hides the unread badge.
            if (CommonData.m_MailListData.listMailItems.Count > 0)
            {
               
                //检查新消息
                int i = 0;
                foreach (var value in CommonData.m_MailListData.listMailItems)
                {
                    // Mail with iRead equal to 0 counts as unread; the badge shows that count, and
                    // it is hidden when the count is zero.
                    if (value.iRead == 0)
                    {
                        i++;
                    }
                }
                if (i > 0)
                {
                    NGUITools.SetActive(m_go_MailNum, true);
                    m_lab_MailNumLabel.text = i.ToString();
                }
                else
                {
                    NGUITools.SetActive(m_go_MailNum, false);
                }
            }
            else
            {
                NGUITools.SetActive(m_go_MailNum, false);
            }
        }
    }
    public void SetMailNumShow()
    {
        // Recomputes the unread badge from the cached list without a request. When nothing is
        // cached yet, the badge is left as it is, while an empty cached list hides it.
        if (CommonData.m_MailListData != null && CommonData.m_MailListData.listMailItems.Count > 0)
        {
            //检查新消息
            int i = 0;
            foreach (var value in CommonData.m_MailListData.listMailItems)
            {
                if (value.iRead == 0)
                {
                    i++;
                }
            }
            if (i > 0)
            {
                NGUITools.SetActive(m_go_MailNum, true);
                m_lab_MailNumLabel.text = i.ToString();
            }
            else
            {
                NGUITools.SetActive(m_go_MailNum, false);
            }
        }
        else if (CommonData.m_MailListData != null)
        {
            NGUITools.SetActive(m_go_MailNum, false);
        }
    }
    #endregion
    
    // Update is called once per frame
    void Update()
    {
		
    }
}
