/*
 * Drives a vehicle (mount) screen built on NGUI: it binds the labels, bars and buttons, loads
 * per-type maximum stats from a JSON text file, asks the server for the player's vehicle list and
 * shows one scrollable grid item per vehicle. The field count is the index of the vehicle on
 * screen; the arrow buttons move it and slide the grid, and SetCarNature redraws the stat panel
 * and buttons for that vehicle. The upgrade, unlock and select buttons send server requests. Their
 * reply handlers treat the "msg" field equal to localized text 100024 as success and then call
 * Init again, which refetches the list and restores the index from info_temp or the vehicle in
 * use. LGAwake must run before Init, and the arrow and action buttons need m_list_cars, which is
 * only filled by a list reply. A tutorial chain (CountiueGuide, counted by ikey) runs after the
 * first unlock.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarUIManage : LGSocketMonoBehaviour
{
    #region UI控件
    #region LG_View_Property
    /// <summary>
    /// Each stat has a label showing "value/max" and a sprite whose fillAmount shows value divided
    /// by max, both set in SetCarNature.
    /// </summary>
    private GameObject m_go_EnergyInfo;
    private UILabel m_lab_EnergyInfo;
    private GameObject m_go_EnergyBar;
    private UISprite m_spr_EnergyBar;

    private GameObject m_go_SprintInfo;
    private UILabel m_lab_SprintInfo;
    private GameObject m_go_SprintBar;
    private UISprite m_spr_SprintBar;

    private GameObject m_go_ContinuousTimeInfo;
    private UILabel m_lab_ContinuousTimeInfo;
    private GameObject m_go_ContinuousTimeBar;
    private UISprite m_spr_ContinuousTimeBar;

    private GameObject m_go_MinStartInfo;
    private UILabel m_lab_MinStartInfo;
    private GameObject m_go_MinStartBar;
    private UISprite m_spr_MinStartBar;

    private GameObject m_go_MaxStartInfo;
    private UILabel m_lab_MaxStartInfo;
    private GameObject m_go_MaxStartBar;
    private UISprite m_spr_MaxStartBar;

    private GameObject m_go_CarName;
    private UILabel m_lab_CarName;

    private GameObject m_go_CarSkill;
    private UILabel m_lab_CarSkill;

    private GameObject m_go_CarLv;
    private UILabel m_lab_CarLv;

    private GameObject m_go_UpGradeNeed;
    private UILabel m_lab_UpGradeNeed;

    /// <summary>
    /// Currency icon next to the upgrade cost; SetCarNature switches it between the silver and
    /// diamond sprites.
    /// </summary>
    private GameObject m_go_MoneyType;
    private UISprite m_spr_MoneyType;

    private GameObject m_go_UpLockNeed;
    private UILabel m_lab_UpLockNeed;

    /// <summary>
    /// Currency icon next to the unlock cost, set in SetCarNature for locked types 1 and 2.
    /// </summary>
    private GameObject m_go_CostMoneyType;
    private UISprite m_spr_CostMoneyType;

    private GameObject m_go_UpGradeBtn;
    private GameObject m_go_UpLockBtn;
    private GameObject m_go_ChangeBtn;
    private GameObject m_go_RightBtn;
    private GameObject m_go_LeftBtn;
    /// <summary>
    /// Marker shown when the displayed vehicle has the same type as CommonData.now_car; it is shown
    /// and hidden as the opposite of the change button.
    /// </summary>
    private GameObject m_go_Change;
    /// <summary>
    /// Shown instead of the unlock and upgrade buttons for locked vehicles whose type is neither 1
    /// nor 2.
    /// </summary>
    private GameObject m_go_NoOpen;

    /// <summary>
    /// Parent of the UIGrid items; scrolling sets its local x to -count * iCellWidth.
    /// </summary>
    private GameObject m_go_CarList;
    /// <summary>
    /// Item prefab loaded in bindUI; one clone per vehicle is added under m_go_CarList in
    /// OnGetCarListHandler.
    /// </summary>
    private GameObject CarItemPrant;
    /// <summary>
    /// Grid cell width truncated to int, used as the scroll step per item.
    /// </summary>
    private int iCellWidth;
    #endregion
    #endregion

    #region myVar
    /// <summary>
    /// Index into m_list_cars of the vehicle shown in the panel; the action buttons read the item
    /// at this index.
    /// </summary>
    public int count = 0;
    /// <summary>
    /// Grid items in list order. A reply reuses them by position and only adds more when the list
    /// is longer, so this list never shrinks in this class.
    /// </summary>
    private List<GameObject> m_list_cars = new List<GameObject>();

    /// <summary>
    /// Keyed by vehicle type as a string; each value holds the maxima "Energy", "Speed",
    /// "Lasttime", "Min" and "Max" used as denominators in SetCarNature.
    /// </summary>
    private Dictionary<string, object> m_vehicleInfo;
    /// <summary>
    /// When true, a list reply shows the vehicle in use (or the first item); when false it shows
    /// info_temp. Init and each action set it false.
    /// </summary>
    private bool isStartPosition = true;
    private bool isResetPosition = true;

    /// <summary>
    /// Screen positions handed to NewGuideManage to highlight the back, unlock and change buttons
    /// during the tutorial.
    /// </summary>
    public Vector3 click_back;
    public Vector3 uplockBtnPosition;
    public Vector3 changeBtnPosition;
    /// <summary>
    /// Tutorial step counter: it is set to 0 before the chain starts, and each CountiueGuide call
    /// raises it by one.
    /// </summary>
    public int ikey = 0;

    /// <summary>
    /// Item of the vehicle last acted on; reply handlers and OnGetCarListHandler read it, so an
    /// action must set it before its request goes out.
    /// </summary>
    private CarItemInfo info_temp;
    #endregion

    #region MonoFun
    void Start()
    {

    }
    #endregion

    #region LGSocketBase
    /// <summary>
    /// Binds the widgets, parses the stat maxima and sets the fixed tutorial positions. The list
    /// itself is fetched only by Init.
    /// </summary>
    protected override void LGAwake()
    {
        bindUI();
        // The "as" cast leaves m_vehicleInfo null when the parsed JSON is not an object.
        m_vehicleInfo = Json.Deserialize(TxtHelper.ReadTxtFileToString("TxtFiles/VehicleInfo")) as Dictionary<string, object>;
        click_back = new Vector3(-380, -780, 0);
        uplockBtnPosition = new Vector3(-30, -520, 0);
        changeBtnPosition = new Vector3(270, 50, 0);
    }

    /// <summary>
    /// Bind is given each field by ref with a scene object name. The GetComponent calls that follow
    /// need that field already set and the component present on that object.
    /// </summary>
    private void bindUI()
    {
        #region LG_View_Property

        Bind(ref m_go_EnergyInfo, "LG_Lbl_EnergyInfo");
        m_lab_EnergyInfo = m_go_EnergyInfo.GetComponent<UILabel>();
        Bind(ref m_go_EnergyBar, "LG_Spr_EnergyBar");
        m_spr_EnergyBar = m_go_EnergyBar.GetComponent<UISprite>();

        Bind(ref m_go_SprintInfo, "LG_Lbl_SprintInfo");
        m_lab_SprintInfo = m_go_SprintInfo.GetComponent<UILabel>();
        Bind(ref m_go_SprintBar, "LG_Spr_SprintBar");
        m_spr_SprintBar = m_go_SprintBar.GetComponent<UISprite>();

        Bind(ref m_go_ContinuousTimeInfo, "LG_Lbl_ContinuousTimeInfo");
        m_lab_ContinuousTimeInfo = m_go_ContinuousTimeInfo.GetComponent<UILabel>();
        Bind(ref m_go_ContinuousTimeBar, "LG_Spr_ContinuousTimeBar");
        m_spr_ContinuousTimeBar = m_go_ContinuousTimeBar.GetComponent<UISprite>();

        Bind(ref m_go_MinStartInfo, "LG_Lbl_MinStartInfo");
        m_lab_MinStartInfo = m_go_MinStartInfo.GetComponent<UILabel>();
        Bind(ref m_go_MinStartBar, "LG_Spr_MinStartBar");
        m_spr_MinStartBar = m_go_MinStartBar.GetComponent<UISprite>();

        Bind(ref m_go_MaxStartInfo, "LG_Lbl_MaxStartInfo");
        m_lab_MaxStartInfo = m_go_MaxStartInfo.GetComponent<UILabel>();
        Bind(ref m_go_MaxStartBar, "LG_Spr_MaxStartBar");
        m_spr_MaxStartBar = m_go_MaxStartBar.GetComponent<UISprite>();

        Bind(ref m_go_UpGradeNeed, "LG_Lbl_UpGradeNeed");
        m_lab_UpGradeNeed = m_go_UpGradeNeed.GetComponent<UILabel>();
        Bind(ref m_go_MoneyType, "LG_Spr_MoneyType");
        m_spr_MoneyType = m_go_MoneyType.GetComponent<UISprite>();

        Bind(ref m_go_UpLockNeed, "LG_Lbl_UpLockNeed");
        m_lab_UpLockNeed = m_go_UpLockNeed.GetComponent<UILabel>();
        Bind(ref m_go_CostMoneyType, "LG_Spr_CostMoneyType");
        m_spr_CostMoneyType = m_go_CostMoneyType.GetComponent<UISprite>();

        Bind(ref m_go_CarName, "LG_Lbl_CarName");
        m_lab_CarName = m_go_CarName.GetComponent<UILabel>();
        Bind(ref m_go_CarSkill, "LG_Lbl_CarSkill");
        m_lab_CarSkill = m_go_CarSkill.GetComponent<UILabel>();
        Bind(ref m_go_CarLv, "LG_Lbl_CarLv");
        m_lab_CarLv = m_go_CarLv.GetComponent<UILabel>();

        Bind(ref m_go_UpGradeBtn, "LG_Btn_UpGradeBtn");
        // Assigning onClick replaces any handler already on the listener instead of adding to it.
        UIEventListener.Get(m_go_UpGradeBtn).onClick = UpGradeFun;
        Bind(ref m_go_UpLockBtn, "LG_Btn_UpLockBtn");
        UIEventListener.Get(m_go_UpLockBtn).onClick = UpLockFun;
        Bind(ref m_go_ChangeBtn, "LG_Btn_ChangeBtn");
        // The change button takes its callback through NormalButton, not UIEventListener;
        // ChangeCarHandler calls ChangeCarFun directly during the tutorial.
        m_go_ChangeBtn.GetComponent<NormalButton>().NormalButtonOnClick = ChangeCarFun;
        Bind(ref m_go_RightBtn, "LG_Btn_Right");
        UIEventListener.Get(m_go_RightBtn).onClick = RightMoveFun;
        Bind(ref m_go_LeftBtn, "LG_Btn_Left");
        UIEventListener.Get(m_go_LeftBtn).onClick = LeftMoveFun;

        Bind(ref m_go_NoOpen, "LG_Go_NoOpen");
        Bind(ref m_go_Change, "LG_Spr_Change");

        Bind(ref m_go_CarList, "LG_Go_CarList");
        // Cast truncates; for example a cell width of 240.7 gives a step of 240.
        iCellWidth = (int)m_go_CarList.GetComponent<UIGrid>().cellWidth;
        // Only loads the prefab; nothing is created until a list reply arrives.
        CarItemPrant = Resources.Load("Prefabs/UI/CarItem/LG_Go_CarItem") as GameObject;
        #endregion
    }
    #endregion


    #region myFun
    /// <summary>
    /// 右滑
    /// </summary>
    public void RightMoveFun(GameObject go)
    {
        // Advances the index and tweens the grid over 0.2 s; for example count 2 with a 300-wide
        // cell targets x = -600. There is no upper bound check here, so the hidden right button is
        // what keeps count inside the list.
        count++;
		TweenPosition.Begin(m_go_CarList,0.2f,new Vector3(-1 * count * iCellWidth, m_go_CarList.transform.localPosition.y, m_go_CarList.transform.localPosition.z));
        // Hides the right arrow at the last index; with 4 items it hides once count reaches 3.
        if (count >= (m_list_cars.Count-1))
        {
            NGUITools.SetActive(m_go_RightBtn, false);
        }
        else
        {
            NGUITools.SetActive(m_go_RightBtn, true);
        }
        if (count > 0)
        {
            NGUITools.SetActive(m_go_LeftBtn, true);
        }

        SetCarNature(m_list_cars[count].GetComponent<CarItemInfo>().myData);
    }
    /// <summary>
    /// 左滑
    /// </summary>
    public void LeftMoveFun(GameObject go)
    {
        // Mirror of RightMoveFun. Nothing here stops count going below 0, so hiding the left arrow
        // at 0 keeps the index valid.
        count--;
		TweenPosition.Begin(m_go_CarList,0.2f,new Vector3(-1 * count * iCellWidth, m_go_CarList.transform.localPosition.y, m_go_CarList.transform.localPosition.z));
        if (count <= 0)
        {
            NGUITools.SetActive(m_go_LeftBtn, false);
        }
        else
        {
            NGUITools.SetActive(m_go_LeftBtn, true);
        }
        // Shows the right arrow again whenever an item lies to the right.
        if (count < (m_list_cars.Count - 1))
        {
            NGUITools.SetActive(m_go_RightBtn, true);
        }

        SetCarNature(m_list_cars[count].GetComponent<CarItemInfo>().myData);
    }
    /// <summary>
    /// 升级按钮逻辑
    /// </summary>
    public void UpGradeFun(GameObject go)
    {
        // Marks that the next list reply should show this vehicle rather than the one in use.
        isStartPosition = false;
        info_temp = m_list_cars[count].GetComponent<CarItemInfo>();
        // Level cap: level 10 or above goes to the max-level prompt. The level comes from the
        // item, but the cost is read from its myData.
        if (info_temp.iLv < 10)
        {
            // Not enough silver: the shop menu is preset to Money before the prompt, so the
            // prompt's go button opens the shop on that tab through OnGotoBuyMoneyAction.
            if (info_temp.myData.iSilver > CommonData.m_PlayerInfo.iSilver)
            {
                LoadWaitingView.Close();
                UIController.instance.m_go_Shop.GetComponent<ShopManage>().menu = ShopMenuChange.Money;
                CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100044), CommonPromptBtnType.back, CommonPromptBtnType.gotobtn, OnGotoBuyMoneyAction);
                return;
            }
            LoadWaitingView.Show();
            Dictionary<string, object> args = new Dictionary<string, object>();
            args["vehicle_id"] = info_temp.iId;
            // The reply goes to OnUpGradeCarHandler, which reads info_temp again through Init.
            this.SendMessage("entity.vehicleHandler.upgrade", args, OnUpGradeCarHandler);
        }
        else
        {
            CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100043), CommonPromptBtnType.ok);
        }
    }

    /// <summary>
    /// 升级推动
    /// </summary>
    private void OnUpGradeCarHandler(Dictionary<string,object> msg)
    {
        // Success redraws through Init, which keeps the index on info_temp's type because
        // isStartPosition is false. Any other message is shown as it is.
        LoadWaitingView.Close();
        string strMsg = DictionaryUnity.GetSafeStringValue(msg, "msg");
        if (strMsg == LanguageManager.GetInstance().Get(100024))
        {
            CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100032), CommonPromptBtnType.ok);
            isStartPosition = false;
            Init();
            UIController.instance.UpDataResousce();
        }
        else
        {
            CommonPromptUIManage.Show(strMsg, CommonPromptBtnType.ok);
        }
    }

    /// <summary>
    /// 解锁按钮逻辑
    /// </summary>
    public void UpLockFun(GameObject go)
    {
        // The waiting view is shown before the cost checks, and each not-enough-funds branch
        // closes it again.
        LoadWaitingView.Show();
        info_temp = m_list_cars[count].GetComponent<CarItemInfo>();
        Debug.Log("uplock carType = "+ info_temp.iType);
        isStartPosition = false;
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["type"] = info_temp.iType;

        // Silver wins: when silver cost > 0, the diamond cost is never checked. The final else is
        // reached only when both costs are <= 0; it then compares a cost of 0 or less with the
        // player's diamonds (for example 0 > 5 is false), and it sends the unlock request.
        if (info_temp.myData.iCost_Silver > 0)//银币
        {
            if (info_temp.myData.iCost_Silver > CommonData.m_PlayerInfo.iSilver)
            {
                LoadWaitingView.Close();
                UIController.instance.m_go_Shop.GetComponent<ShopManage>().menu = ShopMenuChange.Money;
                CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100044), CommonPromptBtnType.back, CommonPromptBtnType.gotobtn, OnGotoBuyMoneyAction);
            }
            else
            {
                // Every path that sends an unlock request sets pay to 1 and passes the vehicle
                // type, not its id.
                args["pay"] = 1;
                this.SendMessage("entity.vehicleHandler.unlock", args, OnUpLockCarHandler);
            }
        }
        else if (info_temp.myData.iCost_Emoney > 0)//钻石
        {
            // For type 2 with a diamond cost, the Android activity's "order" method is called
            // instead of the server. This branch neither sends the unlock request nor closes the
            // waiting view.
            if (info_temp.iType == 2)
            {
                // AndroidJavaClass only works in an Android player; the using blocks dispose the
                // Java references after the call.
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        if (CommonFuntion.IsConnectNetwork())
                        {
                            // With a network, a second argument is built by concatenation, for
                            // example "701,42" for player id 42.
                            jo.Call("order", "30000871333220", 701 + "," + CommonData.m_PlayerInfo.iId);
                        }
                        else
                        {
                            jo.Call("order", "30000871333220");
                        }
                    }
                }
            }
            else if (info_temp.myData.iCost_Emoney > CommonData.m_PlayerInfo.iEmoney)
            {
                LoadWaitingView.Close();
                UIController.instance.m_go_Shop.GetComponent<ShopManage>().menu = ShopMenuChange.Diamond;
                CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100042), CommonPromptBtnType.back, CommonPromptBtnType.gotobtn, OnGotoBuyMoneyAction);
            }
            else
            {
                args["pay"] = 1;
                this.SendMessage("entity.vehicleHandler.unlock", args, OnUpLockCarHandler);
            }
        }
        else
        {
            if (info_temp.myData.iCost_Emoney > CommonData.m_PlayerInfo.iEmoney)
            {
                LoadWaitingView.Close();
                UIController.instance.m_go_Shop.GetComponent<ShopManage>().menu = ShopMenuChange.Diamond;
                CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100042), CommonPromptBtnType.back, CommonPromptBtnType.gotobtn, OnGotoBuyMoneyAction);
            }
            else
            {
                args["pay"] = 1;
                this.SendMessage("entity.vehicleHandler.unlock", args, OnUpLockCarHandler);
            }
        }       
    }
    /// <summary>
    /// 到金币商店
    /// </summary>
    public void OnGotoBuyMoneyAction()
    {
        // Shows the shop, then ChangeMenu switches to the menu that UpGradeFun or UpLockFun
        // assigned before the prompt.
        UIController.instance.AppearController(UIController.instance.m_go_Shop);
        UIController.instance.m_go_Shop.GetComponent<ShopManage>().ChangeMenu();
        UIController.instance.m_go_Shop.GetComponent<ShopManage>().isShowMain = false;
    }

    /// <summary>
    /// 解锁推动
    /// </summary>
    private void OnUpLockCarHandler(Dictionary<string, object> msg)
    {
        // On success the waiting view is closed and the list is refetched. A first unlock also
        // starts the tutorial: ikey is reset so that dismissing the prompt calls CountiueGuide at
        // step 1, and recordVehicle stores the step on the server.
        string strMsg = DictionaryUnity.GetSafeStringValue(msg, "msg");
        if (strMsg == LanguageManager.GetInstance().Get(100024))
        {
            LoadWaitingView.Close();
            if (CommonData.newGuideKey.iUplockCar == 0)
            {
                ikey = 0;
                // Formats the vehicle name into localized text 100031; info_temp is the item set
                // in UpLockFun.
                CommonPromptUIManage.Show(string.Format(LanguageManager.GetInstance().Get(100031),new object[]{info_temp.myData.strName}), CommonPromptBtnType.ok, CountiueGuide);
                this.SendMessage("user.tutorialHandler.recordVehicle", null, FinishUpLockCarGuideHandler);
            }
            Init();
            UIController.instance.UpDataResousce();
        }
        else
        {
            LoadWaitingView.Close();
            // The failure prompt also calls CountiueGuide when dismissed, moving ikey one step
            // from whatever value it holds.
            CommonPromptUIManage.Show(strMsg, CommonPromptBtnType.ok, CountiueGuide);
        }
    }

    /// <summary>
    /// Same tutorial start as in OnUpLockCarHandler; info_temp must already be set because its name
    /// is read.
    /// </summary>
    public void ShowCarGuide()
    {
        if (CommonData.newGuideKey.iUplockCar == 0)
        {
            ikey = 0;
            CommonPromptUIManage.Show(string.Format(LanguageManager.GetInstance().Get(100031), new object[] { info_temp.myData.strName }), CommonPromptBtnType.ok, CountiueGuide);
            this.SendMessage("user.tutorialHandler.recordVehicle", null, FinishUpLockCarGuideHandler);
        }
    }


    private void OnGetNowNewGuideHandler(Dictionary<string, object> msg)
    {
        // Replaces the shared tutorial state with the step data under "result".
        Dictionary<string, object> result = DictionaryUnity.GetSafeDictionaryValue(msg, "result");
        CommonData.newGuideKey = new LGNewGuideData(result);
        Debug.Log("newGuideKey = " + CommonData.newGuideKey.iUplockCar);
    }

    private void FinishUpLockCarGuideHandler(Dictionary<string, object> msg)
    {
        // Only a successful record reply triggers getStep, which refreshes CommonData.newGuideKey.
        string strMsg = DictionaryUnity.GetSafeStringValue(msg, "msg");
        if (strMsg == LanguageManager.GetInstance().Get(100024))
        {
            this.SendMessage("user.tutorialHandler.getStep", null, OnGetNowNewGuideHandler);
        }
    }

    private void SetChangeCarGuide()
    {
        // Highlights the change button; clicking it runs ChangeCarHandler.
        NewGuideManage.Show(changeBtnPosition, NewGuideArowLabelType.nothing, true, ChangeCarHandler);
    }

    /// <summary>
    /// Each step's prompt passes this method as its callback, so each dismissal moves one step
    /// forward: 1 to 7. Steps 2, 4 and 6 also pass the character type and turn on the left mask.
    /// From step 2 on, the current guide is closed before the next is shown. Values above 7 do
    /// nothing.
    /// </summary>
    public void CountiueGuide()
    {
        Debug.Log("ikey = "+ikey);
        ikey++;
        if (ikey == 1)
        {
            NewGuideManage.Show(LanguageManager.GetInstance().Get(900037), NewGuideManage.instance.promptPosition1, NewGuideArowLabelType.nothing, false, CountiueGuide);
        }
        else if (ikey == 2)
        {
            NewGuideManage.instance.isNotClose = true;
            NewGuideManage.Close();
            NewGuideManage.Show(LanguageManager.GetInstance().Get(900038), NewGuideManage.instance.promptPosition1, CommonData.m_CurrentSelectCharacter.iType, NewGuideArowLabelType.nothing, false, true, true, CountiueGuide);
            NewGuideManage.instance.SetLeftMask(true);
        }
        else if (ikey == 3)
        {
            NewGuideManage.instance.isNotClose = true;
            NewGuideManage.Close();
            NewGuideManage.Show(LanguageManager.GetInstance().Get(900039), NewGuideManage.instance.promptPosition1, NewGuideArowLabelType.nothing, false, CountiueGuide);
        }
        else if (ikey == 4)
        {
            NewGuideManage.instance.isNotClose = true;
            NewGuideManage.Close();
            // Step 4 hands off to SetChangeCarGuide, not to this method. The chain waits for the
            // change button highlight, and ChangeCarHandler then resumes it at step 5.
            NewGuideManage.Show(LanguageManager.GetInstance().Get(900040), NewGuideManage.instance.promptPosition1, CommonData.m_CurrentSelectCharacter.iType, NewGuideArowLabelType.nothing, false, true, true, SetChangeCarGuide);
            NewGuideManage.instance.SetLeftMask(true);
        }
        else if (ikey == 5)
        {
            NewGuideManage.instance.isNotClose = true;
            NewGuideManage.Close();
            NewGuideManage.Show(LanguageManager.GetInstance().Get(900015), NewGuideManage.instance.promptPosition1, NewGuideArowLabelType.nothing, false, CountiueGuide);
        }
        else if (ikey == 6)
        {
            NewGuideManage.instance.isNotClose = true;
            NewGuideManage.Close();
            NewGuideManage.Show(LanguageManager.GetInstance().Get(900016), NewGuideManage.instance.promptPosition1, CommonData.m_CurrentSelectCharacter.iType, NewGuideArowLabelType.nothing, false, true, true, CountiueGuide);
            NewGuideManage.instance.SetLeftMask(true);
        }
        else if (ikey == 7)
        {
            NewGuideManage.instance.isNotClose = true;
            NewGuideManage.Close();
            // The last step highlights the back button; clicking it closes the guide and leaves
            // the screen through BackAddCloseGuideFun.
            NewGuideManage.Show(click_back, NewGuideArowLabelType.nothing, true, BackAddCloseGuideFun);
        }
    }
    /// <summary>
    /// 选车逻辑
    /// </summary>
    public void ChangeCarFun(GameObject go)
    {
        // Selects the item at the current index; no waiting view is shown for this request.
        info_temp = m_list_cars[count].GetComponent<CarItemInfo>();
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["vehicle_id"] = info_temp.iId;
        this.SendMessage("entity.vehicleHandler.select", args, OnChangeCarHandler);
    }

    private void OnChangeCarHandler(Dictionary<string, object> msg)
    {
        string strMsg = DictionaryUnity.GetSafeStringValue(msg, "msg");
        if (strMsg == LanguageManager.GetInstance().Get(100024))
        {
            // On success the selected vehicle becomes the one in use, so SetCarNature now shows
            // the in-use marker and hides the change button for it.
            CommonData.now_car = info_temp.myData;
            SetCarNature(info_temp.myData);
            UIController.instance.UpDataResousce();
        }
        else
        {
            CommonPromptUIManage.Show(strMsg, CommonPromptBtnType.ok);
        }
    }

    private void OnFinishNowNewGuideHandler(Dictionary<string, object> msg)
    {
        string strMsg = DictionaryUnity.GetSafeStringValue(msg, "msg");
        if (strMsg == LanguageManager.GetInstance().Get(100024))
        {
            Debug.Log("finish newguide change car!!");
            // PlayerPrefs.GetInt returns 0 for a missing key, so the first success stores 1.
            PlayerPrefs.SetInt("NowNewGuideKey", PlayerPrefs.GetInt("NowNewGuideKey") + 1);
        }
    }

    private void BackAddCloseGuideFun()
    {
        NewGuideManage.instance.isNotClose = true;
        NewGuideManage.Close();
        // Leaves through the role screen's back action after the guide is closed.
        UIController.instance.m_go_RoleUI.GetComponent<RoleUIManage>().BackFun();
    }

    /// <summary>
    /// 设置角色属性
    /// </summary>
    public void SetCarNature(LGCarInfo car)
    {
        // Looks up maxima by type, for example type 3 reads key "3".
        Dictionary<string, object> vehicleInfo_Dic = DictionaryUnity.GetSafeDictionaryValue(m_vehicleInfo, car.iType.ToString());

        m_lab_CarName.text = car.strName;
        m_lab_CarSkill.text = car.skill_desp;
        // A level of 0 or less is shown as "1".
        if (car.iLv <= 0)
        {
            m_lab_CarLv.text = "1";
        }
        else
        {
            m_lab_CarLv.text = car.iLv.ToString();
        }
          

        // Each stat shows "0/max" with an empty bar when its value is 0 or less. Otherwise it
        // shows "value/max" with the bar filled to value/max.
        if (car.iEnergy <= 0)
        {
            m_lab_EnergyInfo.text = "0/" + DictionaryUnity.GetSafeIntValue(vehicleInfo_Dic, "Energy");
            m_spr_EnergyBar.fillAmount = 0 / DictionaryUnity.GetSafeIntValue(vehicleInfo_Dic, "Energy");
        }
        else
        {
            m_lab_EnergyInfo.text = car.iEnergy.ToString() + "/" + DictionaryUnity.GetSafeIntValue(vehicleInfo_Dic, "Energy");
            // Int stats are cast to float before dividing: energy 30 of 120 gives 0.25, whereas
            // integer division would give 0.
            m_spr_EnergyBar.fillAmount = (float)car.iEnergy / (float)DictionaryUnity.GetSafeIntValue(vehicleInfo_Dic, "Energy");
        }

        if (car.fSpeed <= 0)
        {
            m_lab_SprintInfo.text = "0/" + DictionaryUnity.GetSafeFloatValue(vehicleInfo_Dic, "Speed");
            m_spr_SprintBar.fillAmount = 0 / DictionaryUnity.GetSafeFloatValue(vehicleInfo_Dic, "Speed");
        }
        else
        {
            m_lab_SprintInfo.text = car.fSpeed.ToString() + "/" + DictionaryUnity.GetSafeFloatValue(vehicleInfo_Dic, "Speed");
            m_spr_SprintBar.fillAmount = car.fSpeed / DictionaryUnity.GetSafeFloatValue(vehicleInfo_Dic, "Speed");
        }

        if (car.fLasttime <= 0)
        {
            m_lab_ContinuousTimeInfo.text = "0/" + DictionaryUnity.GetSafeFloatValue(vehicleInfo_Dic, "Lasttime");
            m_spr_ContinuousTimeBar.fillAmount = 0 / DictionaryUnity.GetSafeFloatValue(vehicleInfo_Dic, "Lasttime");
        }
        else
        {
            m_lab_ContinuousTimeInfo.text = car.fLasttime.ToString() + "/" + DictionaryUnity.GetSafeFloatValue(vehicleInfo_Dic, "Lasttime");
            m_spr_ContinuousTimeBar.fillAmount = car.fLasttime / DictionaryUnity.GetSafeFloatValue(vehicleInfo_Dic, "Lasttime");
        }

        if (car.iMin <= 0)
        {
            m_lab_MinStartInfo.text = "0/" + DictionaryUnity.GetSafeIntValue(vehicleInfo_Dic, "Min");
            m_spr_MinStartBar.fillAmount = 0 / DictionaryUnity.GetSafeIntValue(vehicleInfo_Dic, "Min");
        }
        else
        {
            m_lab_MinStartInfo.text = car.iMin.ToString() + "/" + DictionaryUnity.GetSafeIntValue(vehicleInfo_Dic, "Min");
            m_spr_MinStartBar.fillAmount = (float)car.iMin / (float)DictionaryUnity.GetSafeIntValue(vehicleInfo_Dic, "Min");
        }

        if (car.iMax <= 0)
        {
            m_lab_MaxStartInfo.text = "0/" + DictionaryUnity.GetSafeIntValue(vehicleInfo_Dic, "Max");
            m_spr_MaxStartBar.fillAmount = 0 / DictionaryUnity.GetSafeIntValue(vehicleInfo_Dic, "Max");
        }
        else
        {
            m_lab_MaxStartInfo.text = car.iMax.ToString() + "/" + DictionaryUnity.GetSafeIntValue(vehicleInfo_Dic, "Max");
            m_spr_MaxStartBar.fillAmount = (float)car.iMax / (float)DictionaryUnity.GetSafeIntValue(vehicleInfo_Dic, "Max");
        }

        // Locked: no marker and no change button. Unlocked: the marker is shown for the type in
        // use, and the change button for the others. With no vehicle in use, every unlocked one
        // gets the change button.
        if (car.isLock)
        {
            NGUITools.SetActive(m_go_Change, false);
            NGUITools.SetActive(m_go_ChangeBtn, false);
        }
        else if(CommonData.now_car != null)//是否已经更换坐骑
        {
            if (car.iType == CommonData.now_car.iType)
            {
                NGUITools.SetActive(m_go_Change, true);
                NGUITools.SetActive(m_go_ChangeBtn, false);
            }
            else
            {
                NGUITools.SetActive(m_go_Change, false);
                NGUITools.SetActive(m_go_ChangeBtn, true);
            }
        }else
        {
            NGUITools.SetActive(m_go_Change, false);
            NGUITools.SetActive(m_go_ChangeBtn, true);
        }
     

        if (car.isLock)
        {
            // Only locked types 1 and 2 offer unlocking; other locked types show the not-open
            // object and no buttons.
            if (car.iType != 1 && car.iType != 2)
            {
                NGUITools.SetActive(m_go_UpLockBtn, false);
                NGUITools.SetActive(m_go_UpGradeBtn, false);
                NGUITools.SetActive(m_go_NoOpen, true);
            }
            else
            {
                NGUITools.SetActive(m_go_UpLockBtn, true);
                NGUITools.SetActive(m_go_UpGradeBtn, false);
                NGUITools.SetActive(m_go_NoOpen, false);
                if (car.iCost_Silver > 0)
                {
                    m_lab_UpLockNeed.text = car.iCost_Silver.ToString();
                    m_spr_CostMoneyType.spriteName = "main_res_money";
                    m_spr_CostMoneyType.MakePixelPerfect();
                }
                // Runs after the silver block, so a positive diamond cost replaces the silver text
                // and icon.
                if (car.iCost_Emoney > 0)
                {
                    m_lab_UpLockNeed.text = car.iCost_Emoney.ToString();
                    m_spr_CostMoneyType.spriteName = "main_res_diamond";
                    m_spr_CostMoneyType.MakePixelPerfect();
                    // The label turns white when the player has enough diamonds and red when not.
                    if (CommonData.m_PlayerInfo.iEmoney >= car.iCost_Emoney)
                    {
                        m_lab_UpLockNeed.color = new Color(255 / 255f, 255 / 255f, 255 / 255f, 255 / 255f);
                    }
                    else
                    {
                        m_lab_UpLockNeed.color = new Color(255 / 255f, 0/ 255f, 0 / 255f, 255 / 255f);
                    }
                    // These lines run after that color check and set the icon, text and color
                    // again, so they decide what the label finally shows: "6" followed by
                    // localized text 100058, in white.
                    m_spr_CostMoneyType.spriteName = "shop_icon_rmb";
                    m_spr_CostMoneyType.MakePixelPerfect();
                    m_lab_UpLockNeed.text = "6" + LanguageManager.GetInstance().Get(100058);
                    m_lab_UpLockNeed.color = new Color(255 / 255f, 255 / 255f, 255 / 255f, 255 / 255f);
                }
            }
            
        }
        else
        {

            // Unlocked vehicles show the upgrade button with its cost. A positive iEmoney replaces
            // the silver cost, just as in the unlock case.
            NGUITools.SetActive(m_go_UpLockBtn, false);
            NGUITools.SetActive(m_go_UpGradeBtn, true);
            NGUITools.SetActive(m_go_NoOpen, false);
            if (car.iSilver > 0)
            {
                m_lab_UpGradeNeed.text = car.iSilver.ToString();
                m_spr_MoneyType.spriteName = "main_res_money";
            }
            if (car.iEmoney > 0)
            {
                m_lab_UpGradeNeed.text = car.iEmoney.ToString();
                m_spr_MoneyType.spriteName = "main_res_diamond";
            }
        }
    }

    public void Init()
    {
        // Shows the waiting view until OnGetCarListHandler closes it, and requests the list with
        // no arguments.
        LoadWaitingView.Show();
        isStartPosition = false;
        Dictionary<string, object> args = new Dictionary<string, object>();
        this.SendMessage("entity.vehicleHandler.getList", args, OnGetCarListHandler);
    }

    private void OnGetCarListHandler(Dictionary<string, object> msg)
    {
        LoadWaitingView.Close();
        // Stores the parsed list globally before the message check, so a failed reply also
        // replaces CommonData.m_CarList.
        CommonData.m_CarList = new LGCarListData(msg);
        if (CommonData.m_CarList.strMsg == LanguageManager.GetInstance().Get(100024))
        {
            if (CommonData.m_CarList.listCarItems.Count > 0)
            {
                // This local count walks the reply; the field is written only through this.count.
                int count = 0;
                foreach (LGCarInfo item in CommonData.m_CarList.listCarItems)
                {
                    // Reuses the item at this position when one exists and clones the prefab only
                    // when the reply is longer. Items past the end of a shorter reply stay with
                    // their old data.
                    if (count > m_list_cars.Count - 1)
                    {
                        GameObject go = NGUITools.AddChild(m_go_CarList,CarItemPrant);//拷贝坐骑
                        m_list_cars.Add(go);

                        CarItemInfo info = go.GetComponent<CarItemInfo>();
                        info.Init(item);
                    }
                    else
                    {
                        CarItemInfo info = m_list_cars[count].GetComponent<CarItemInfo>();
                        info.Init(item);
                    }
                    // info_temp is the field, the mount last acted on; when a mount was acted on
                    // before the refresh, this keeps the scroll index on that mount's type.
                    if (info_temp != null)
                    {
                        if (info_temp.iType == item.iType)
                        {
                            this.count = count;
                            info_temp = m_list_cars[count].GetComponent<CarItemInfo>();
                        }
                    }
                    else if (CommonData.now_car != null)
                    {
                        if (item.iType == CommonData.now_car.iType)//是否是现在使用的坐骑
                        {
                            this.count = count;
                        }
                    }
                    else
                    {
                        isStartPosition = true;
                        this.count = 0;
                    }
                    count++;
                }
                // Lays out newly added children in grid cells so that the -count * iCellWidth
                // offset lines up with items.
                m_go_CarList.GetComponent<UIGrid>().Reposition();
            }
            // Flags only the item of the in-use type; with no vehicle in use, every item is
            // cleared.
            foreach (GameObject item in m_list_cars)
            {
                CarItemInfo info = item.GetComponent<CarItemInfo>();
                if (CommonData.now_car != null)
                {
                    if (info.iType == CommonData.now_car.iType)//是否是现在使用的坐骑
                    {
                        info.isChange = true;
                    }
                    else
                    {
                        info.isChange = false;
                    }
                }
                else
                {
                    info.isChange = false;
                }
                
            }
            // Resets the tutorial counter when the unlock step is recorded but no vehicle is in
            // use.
            if (CommonData.newGuideKey.iUplockCar == 1 && CommonData.now_car == null)
            {
                ikey = 0;
            }
        }
        else
        {
            CommonPromptUIManage.Show(CommonData.m_CarList.strMsg, CommonPromptBtnType.ok);
        }
        // Back outside the loop block, count here is the field. For example, 3 items with count 0
        // hide the left arrow and show the right one.
        if (count >= (m_list_cars.Count - 1))
        {
            NGUITools.SetActive(m_go_RightBtn, false);
        }
        else
        {
            NGUITools.SetActive(m_go_RightBtn, true);
        }
        if (count <= 0)
        {
            NGUITools.SetActive(m_go_LeftBtn, false);
        }
        else
        {
            NGUITools.SetActive(m_go_LeftBtn, true);
        }

        // With no vehicle acted on yet, the start view is forced so that the info_temp branches
        // below are not taken.
        if (info_temp == null)
        {
            isStartPosition = true;
        }

        // Shows the in-use vehicle in the start view and info_temp otherwise. The grid is then
        // placed at once, without a tween, at the current index.
        if (CommonData.now_car != null)
        {
            if (isStartPosition)
            {
                SetCarNature(CommonData.now_car);
            }
            else
            {
                SetCarNature(info_temp.myData);
            }
            m_go_CarList.transform.localPosition = new Vector3(-1 * iCellWidth * count, m_go_CarList.transform.localPosition.y, m_go_CarList.transform.localPosition.z);
        }
        else if (CommonData.m_CarList.listCarItems.Count > 0)
        {
            if (isStartPosition)
            {
                // This branch reads the first list entry; a reply with no mount skips it above.
                Debug.Log("@@@@CommonData.m_CarList.listCarItems[0] = "+ CommonData.m_CarList.listCarItems[0]);
                m_go_CarList.transform.localPosition = new Vector3(0, m_go_CarList.transform.localPosition.y, m_go_CarList.transform.localPosition.z);
                SetCarNature(CommonData.m_CarList.listCarItems[0]);
            }else
            {
                Debug.Log("@@@@info_temp = " + info_temp.isLock);
                m_go_CarList.transform.localPosition = new Vector3(-1 * iCellWidth * count, m_go_CarList.transform.localPosition.y, m_go_CarList.transform.localPosition.z);
                SetCarNature(info_temp.myData);
            }
        }
    }

    /// <summary>
    /// Parameterless wrapper for callbacks; UpLockFun does not read its GameObject argument.
    /// </summary>
    private void UpLockCarHandler()
    {
        UpLockFun(null);
    }
    /// <summary>
    /// Moves the tutorial to step 5 before the select request is sent, and sets the global unlock
    /// flag.
    /// </summary>
    private void ChangeCarHandler()
    {
        CountiueGuide();
        ChangeCarFun(null);
        CommonData.isUpLockCar = true;
    }
    #endregion

    #region Update
    void Update()
    {
    }
    #endregion


   
}
