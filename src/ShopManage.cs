/*
 * Runs a four-tab shop window (items, strength, money, diamonds), fills each tab with rows built
 * from a server shop list, and sends purchase and upgrade requests. LGAwake binds the UI objects
 * and loads the row prefabs, and Start builds the tab list that every tab switch walks. Showing
 * the window runs Init, then GetShopData, which either asks the server for the list or reuses the
 * cached copy; ShopSetDataHandler then rebuilds the rows and calls ChangeMenu, which goes through
 * ClickOnline to ShowWindows. The isReset* flags decide which tabs are rebuilt on the next fetch,
 * while menu and isResetPosition decide which tab opens and whether its scroll position is reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
///
/// 商店
///
public class ShopManage : LGSocketMonoBehaviour
{
    /// <summary>
    /// Tab buttons; ClickOnline and ShowWindows match their GameObject names exactly, so renaming
    /// one in the scene breaks tab switching.
    /// </summary>
    private GameObject m_go_ItemPage;
    private GameObject m_go_StrengthPage;
    private GameObject m_go_MoneyPage;
    private GameObject m_go_DiamondPage;
    /// <summary>
    /// Grid and scroll-view containers, one per tab; only the one for the selected tab is active at
    /// a time.
    /// </summary>
    private GameObject m_go_ItemList;
    private GameObject m_go_StrengthList;
    private GameObject m_go_MoneyList;
    private GameObject m_go_DiamondList;
    /// <summary>
    /// Row prefabs loaded in LGAwake; the strength, money and diamond tabs share one prefab, and
    /// the item tab uses its own.
    /// </summary>
    private GameObject m_go_ItemPrant;
    private GameObject m_go_StrengthPrant;
    private GameObject m_go_MoneyPrant;
    private GameObject m_go_DiamondPrant;
    private GameObject m_go_Item;
    private GameObject m_go_BackBtn;
    private GameObject m_lbl_EnergyNum;
    /// <summary>
    /// Label inside m_lbl_EnergyNum that shows the player's action count; UpdateEnergy writes it.
    /// </summary>
    private UILabel m_lab_EnergtNum;
    /// <summary>
    /// Energy panel, shown only while the strength tab is open.
    /// </summary>
    private GameObject m_go_Energy;

    /// <summary>
    /// Tab that ChangeMenu opens; purchase paths set it to Money or Diamond before they ask the
    /// player to top up.
    /// </summary>
    public ShopMenuChange menu;
    public Vector3 up_item;
    public Vector3 click_back;

    /// <summary>
    /// Filled in Start in the order Item, Strength, Money, Diamond; ListSort numbers them 1 to 4 in
    /// that order.
    /// </summary>
    private List<MySprite> m_list_Menu = new List<MySprite>();

    /// <summary>
    /// Rows created so far for each tab; ShopSetDataHandler reuses them by index and only appends
    /// new ones.
    /// </summary>
    private List<GameObject> m_list_ItemList = new List<GameObject>();
    private List<GameObject> m_list_StrengthList = new List<GameObject>();
    private List<GameObject> m_list_MoneyList = new List<GameObject>();
    /// <summary>
    /// Diamond rows are not created at run time: they are existing scene children, collected in
    /// LGAwake in order of their numeric suffix.
    /// </summary>
    public List<GameObject> m_list_DiamondList = new List<GameObject>();

    /// <summary>
    /// Set when a tab's rows must be rebuilt from the next shop-list response; a flag is cleared
    /// only after a non-empty list for that tab has been applied.
    /// </summary>
    private bool isResetItemData = true;
    private bool isResetActionData = true;
    public bool isResetMoneyData = true;
    private bool isResetDiamondData = true;

    /// <summary>
    /// When true, ChangeMenu re-clicks the tab in menu and ShowWindows repositions the grid and
    /// scrolls back to the top; purchase paths set it false so a refresh keeps the current view.
    /// </summary>
    public bool isResetPosition = true;

    /// <summary>
    /// BackFun brings back the main UI only while this is true; Init sets it true again each time
    /// the window opens.
    /// </summary>
    public bool isShowMain = true;

    /// <summary>
    /// Ensures that consecutive ShowPlay(true) calls play the show animation and run Init just once
    /// until ShowPlay(false) re-arms it.
    /// </summary>
    private bool isPlayAnimation = true;

    /// <summary>
    /// Prompt text built by the buy and upgrade flows; only the emoney confirmation dialog shows
    /// it.
    /// </summary>
    private string prompt = string.Empty;

    /// <summary>
    /// Category comes from the hundreds digit of the id: 201 / 100 = 2 gives Money and 305 gives
    /// Diamond, while 4 or any other quotient (for example 99 / 100 = 0) gives Item.
    /// </summary>
    public ShopMenuChange GetShopItemType(int itemId)
    {
        switch (itemId / 100)
        {
            case 1:
                return ShopMenuChange.Strength;
            case 2:
                return ShopMenuChange.Money;
            case 3:
                return ShopMenuChange.Diamond;
            case 4:
                return ShopMenuChange.Item;
            default:
                return ShopMenuChange.Item;
        }
    }

    /// <summary>
    /// Depends on the tab objects bound in LGAwake. ListReset highlights the first tab (items) and
    /// shows its list, then ChangeMenu switches to the tab stored in menu.
    /// </summary>
    void Start()
    {
        m_list_Menu.Add(m_go_ItemPage.GetComponent<MySprite>());
        m_list_Menu.Add(m_go_StrengthPage.GetComponent<MySprite>());
        m_list_Menu.Add(m_go_MoneyPage.GetComponent<MySprite>());
        m_list_Menu.Add(m_go_DiamondPage.GetComponent<MySprite>());
        ListReset(m_list_Menu);
        ChangeMenu();
    }
    /// <summary>
    /// Binds named child objects, loads the prefabs, wires the tab and back-button handlers and
    /// collects the diamond rows.
    /// </summary>
    protected override void LGAwake()
    {
        Bind(ref m_go_ItemPage, "LG_Go_ItemPage");
        Bind(ref m_go_StrengthPage, "LG_Go_StrengthPage");
        Bind(ref m_go_MoneyPage, "LG_Go_MoneyPage");
        Bind(ref m_go_DiamondPage, "LG_Go_DiamondPage");
        Bind(ref m_go_ItemList, "LG_Go_ItemList");

        Bind(ref m_go_StrengthList, "LG_Go_StrengthList");

        Bind(ref m_go_MoneyList, "LG_Go_MoneyList");
        Bind(ref m_go_DiamondList, "LG_Go_DiamondList");

        Bind(ref m_lbl_EnergyNum, "LG_Lbl_EnergyNum");
        m_lab_EnergtNum = m_lbl_EnergyNum.GetComponent<UILabel>();

        Bind(ref m_go_Energy, "LG_Go_Energy");

        m_go_ItemPrant = Resources.Load("Prefabs/UI/Shop/LG_Go_ShopItem") as GameObject;
        m_go_StrengthPrant = Resources.Load("Prefabs/UI/Shop/LG_Go_ShopNormalItem") as GameObject;
        m_go_MoneyPrant = Resources.Load("Prefabs/UI/Shop/LG_Go_ShopNormalItem") as GameObject;
        m_go_DiamondPrant = Resources.Load("Prefabs/UI/Shop/LG_Go_ShopNormalItem") as GameObject;

        // All four tabs share one handler, which tells them apart by the clicked object's name.
        UIEventListener.Get(m_go_ItemPage).onClick = ClickOnline;
        UIEventListener.Get(m_go_StrengthPage).onClick = ClickOnline;
        UIEventListener.Get(m_go_MoneyPage).onClick = ClickOnline;
        UIEventListener.Get(m_go_DiamondPage).onClick = ClickOnline;
        Bind(ref m_go_BackBtn, "LG_Btn_BackBtn");
        m_go_BackBtn.GetComponent<NormalButton>().NormalButtonOnClick = BackFun;

        // The name wanted grows by one on each match, so one scan of m_list can find several rows.
        // The eight outer scans also find rows that m_list holds out of order: if Item2 comes
        // before Item1, the first scan takes only Item1 and the second takes Item2. Collection
        // stops at the first missing suffix.
        int maxDiamondnum = 8;
        int index = 1;
        for (int i = 0; i < maxDiamondnum; i++)
        {

            foreach (GameObject go in m_list)
            {
                if (go.name == "LG_Go_DiamondItem" + index.ToString())
                {
                    m_list_DiamondList.Add(go);
                    index++;
                }
            }
        }
        up_item = new Vector3(305, 445, 0);
        click_back = new Vector3(-345, -745, 0);
    }

    /// <summary>
    /// Opening runs Init, which refreshes data and energy. Closing queues the close animation
    /// behind any clip still playing and re-arms the next open.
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

    /// <summary>
    /// Does nothing while isResetPosition is false, so a refresh after a purchase leaves the
    /// current tab and scroll position alone. Any unlisted menu value falls back to the items tab.
    /// </summary>
    public void ChangeMenu()
    {
        switch (menu)
        {
            case ShopMenuChange.Item:
                if (isResetPosition)
                {
                    ClickOnline(m_go_ItemPage);
                }
                break;
            case ShopMenuChange.Strength:
                if (isResetPosition)
                {
                    ClickOnline(m_go_StrengthPage);
                }
                  
                break;
            case ShopMenuChange.Money:
                if (isResetPosition)
                {
                    ClickOnline(m_go_MoneyPage);
                }
                break;
            case ShopMenuChange.Diamond:
                if (isResetPosition)
                {
                    ClickOnline(m_go_DiamondPage);
                }
                break;
            default:
                if (isResetPosition)
                {
                    ClickOnline(m_go_ItemPage);
                }
                break;
        }
    }

    /// <summary>
    /// Selects the tab whose name matches go: it shows that tab's list and gives it the clicked
    /// sprite, and every other tab gets the normal sprite.
    /// </summary>
    private void ClickOnline(GameObject go)
    {
        int num = 1;
        // Set before ShowWindows runs, so a real tab click always resets the grid, and later
        // ChangeMenu calls act again.
        isResetPosition = true;
        foreach (MySprite mb in m_list_Menu)
        {
            if (mb.gameObject.name == go.name)
            {
                ShowWindows(mb.gameObject.name);
                mb.SetClickSprite();
                mb.MakePixelPerfectMySprite();
            }
            else
            {
                mb.NoClickSprite();
                mb.MakePixelPerfectMySprite();
            }
            num++;
        }
    }

    /// <summary>
    /// ListSort numbers the tabs from 1, then the tab numbered 1 is highlighted and its list shown;
    /// called from Start, this is the items tab.
    /// </summary>
    public void ListReset(List<MySprite> list)
    {
        ListSort(m_list_Menu);
        int num = 1;
        foreach (MySprite mb in list)
        {
            if (mb.iMyNum == 1)
            {
                ShowWindows(mb.gameObject.name);
                mb.SetClickSprite();
                mb.MakePixelPerfectMySprite();
            }
            else
            {
                mb.NoClickSprite();
                mb.MakePixelPerfectMySprite();
            }
        }
    }

    /// <summary>
    /// Numbers the entries 1, 2, 3 … in list order and clears every highlight.
    /// </summary>
    public void ListSort(List<MySprite> list)
    {
        int num = 1;
        foreach (MySprite mb in list)
        {
            mb.iMyNum = num;
            mb.NoClickSprite();
            mb.MakePixelPerfectMySprite();
            num++;
        }
    }

    /// <summary>
    /// Activates only the list for the named tab and hides the other three; an unknown name changes
    /// nothing.
    /// </summary>
    public void ShowWindows(string btnNane)
    {
        switch (btnNane)
        {
            case "LG_Go_ItemPage":
                NGUITools.SetActive(m_go_ItemList, true);
                NGUITools.SetActive(m_go_Energy, false);
                // Reposition re-lays out the grid cells before ResetPosition scrolls back to the
                // start, so the scroll view measures the new layout.
                if (isResetPosition)
                {
                    m_go_ItemList.GetComponent<UIGrid>().Reposition();

                    m_go_ItemList.GetComponent<UIScrollView>().ResetPosition();
                }
                NGUITools.SetActive(m_go_StrengthList, false);
                NGUITools.SetActive(m_go_MoneyList, false);
                NGUITools.SetActive(m_go_DiamondList, false);
                break;
            case "LG_Go_StrengthPage":
                NGUITools.SetActive(m_go_ItemList, false);
                NGUITools.SetActive(m_go_StrengthList, true);
                // The energy panel appears only for the strength tab; every other case hides it.
                NGUITools.SetActive(m_go_Energy, true);
                if (isResetPosition)
                {
                    m_go_StrengthList.GetComponent<UIGrid>().Reposition();

                    m_go_StrengthList.GetComponent<UIScrollView>().ResetPosition();
                }
                NGUITools.SetActive(m_go_MoneyList, false);
                NGUITools.SetActive(m_go_DiamondList, false);
                break;
            case "LG_Go_MoneyPage":
                NGUITools.SetActive(m_go_Energy, false);
                NGUITools.SetActive(m_go_ItemList, false);
                NGUITools.SetActive(m_go_StrengthList, false);
                NGUITools.SetActive(m_go_MoneyList, true);
                if (isResetPosition)
                {
                    m_go_MoneyList.GetComponent<UIGrid>().Reposition();
                    m_go_MoneyList.GetComponent<UIScrollView>().ResetPosition();
                }
                NGUITools.SetActive(m_go_DiamondList, false);
                break;
            case "LG_Go_DiamondPage":
                NGUITools.SetActive(m_go_Energy, false);
                NGUITools.SetActive(m_go_ItemList, false);
                NGUITools.SetActive(m_go_StrengthList, false);
                NGUITools.SetActive(m_go_MoneyList, false);
                NGUITools.SetActive(m_go_DiamondList, true);
                if (isResetPosition)
                {
                    m_go_DiamondList.GetComponent<UIGrid>().Reposition();
                    m_go_DiamondList.GetComponent<UIScrollView>().ResetPosition();
                }
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Resets state so the next open starts on the items tab with the item rows marked for rebuild.
    /// It then closes this window through UIController and, if isShowMain is set, shows the main
    /// UI. The go argument is not read.
    /// </summary>
    public void BackFun(GameObject go)
    {
        Debug.Log("Back");
        isResetPosition = true;
        menu = ShopMenuChange.Item;
        isResetItemData = true;
        ShowPlay(false);
        UIController.instance.DisappearController(base.gameObject);
        if (isShowMain)
        {
            UIController.instance.AppearController(UIController.instance.m_go_MainUI);
        }
    }

    /// <summary>
    /// Runs each time the window opens and after each successful purchase or upgrade; it fetches or
    /// reuses shop data and refreshes the energy label.
    /// </summary>
    public void Init()
    {
        m_go_BackBtn.GetComponent<NormalButton>().Reset();
        isShowMain = true;
        GetShopData();
        UpdateEnergy();
    }

    public void UpdateEnergy()
    {
        // Read from the shared player data, so a purchase that changes the action count must call
        // Init or UpdateEnergy to refresh the label.
        m_lab_EnergtNum.text = CommonData.m_PlayerInfo.iAction.ToString();
    }

    /// <summary>
    /// With no reset flag set, it only re-applies the tab selection. Otherwise it shows the waiting
    /// view, and ShopSetDataHandler or the cache branch below closes it.
    /// </summary>
    private void GetShopData()
    {
        if (isResetActionData || isResetItemData||isResetMoneyData||isResetDiamondData)
        {
            LoadWaitingView.Show();
            // Cache shortcut: with money marked for rebuild and a cached list, if there are
            // already at least as many money rows as cached silver entries (say 3 rows for 3
            // entries), no request is sent. The tab is just switched, and isResetMoneyData stays
            // set.
            if (isResetMoneyData&&CommonData.m_ShopBuffItemList != null)
            {
                if (m_list_MoneyList.Count >= CommonData.m_ShopBuffItemList.listSilvers.Count)
                {
                    ChangeMenu();
                    LoadWaitingView.Close();
                }
                else
                {
                    Dictionary<string, object> _msg = new Dictionary<string, object>();
                    SendMessage("shop.shopHandler.getList", _msg, ShopSetDataHandler);
                }
            }
            else
            {
                // The request carries an empty payload; the response arrives in
                // ShopSetDataHandler.
                Dictionary<string, object> _msg = new Dictionary<string, object>();
                SendMessage("shop.shopHandler.getList", _msg, ShopSetDataHandler);
            }
           
        }
        else
        {
            ChangeMenu();
        }
    }



    /// <summary>
    /// Only a non-null response is processed. The parsed list replaces the shared cache that
    /// GetShopData checks, and each tab whose flag is set is rebuilt before the tab selection is
    /// re-applied.
    /// </summary>
    private void ShopSetDataHandler(Dictionary<string, object> msg)
    {
        if (msg != null)
        {
            LGShopListData lgsldResult = new LGShopListData(msg);
            CommonData.m_ShopBuffItemList = lgsldResult;
            // If 3 rows exist and 5 entries arrive, rows 0–2 are re-initialised and 2 new rows are
            // created. An empty list skips the block and leaves the flag set, so the next
            // GetShopData requests again.
            if (isResetActionData && lgsldResult.listActions.Count>0)
            {
                int num = 0;
                foreach (LGAction lgaction in lgsldResult.listActions)
                {
                    if (num > m_list_StrengthList.Count - 1)
                    {
                        GameObject go = NGUITools.AddChild(m_go_StrengthList, m_go_StrengthPrant);
                        m_list_StrengthList.Add(go);
                        ShopItemInfo sii = go.GetComponent<ShopItemInfo>();
                        sii.Init(lgaction);
                        // The callback is set only on new rows; reused rows keep the one they got
                        // when they were created.
                        sii.click = OnBuyItemFun;
                    }
                    else
                    {
                        ShopItemInfo sii = m_list_StrengthList[num].GetComponent<ShopItemInfo>();
                        sii.Init(lgaction);
                    }

                    num++;
                }
                isResetActionData = false;
            }

            if (isResetMoneyData && lgsldResult.listSilvers.Count > 0)
            {
                int num = 0;
                foreach (LGSilver lgaction in lgsldResult.listSilvers)
                {
                    if (num > m_list_MoneyList.Count - 1)
                    {
                        GameObject go = NGUITools.AddChild(m_go_MoneyList, m_go_MoneyPrant);
                        m_list_MoneyList.Add(go);
                        ShopItemInfo sii = go.GetComponent<ShopItemInfo>();
                        sii.Init(lgaction);
                        sii.click = OnBuyItemFun;
                    }
                    else
                    {
                        ShopItemInfo sii = m_list_MoneyList[num].GetComponent<ShopItemInfo>();
                        sii.Init(lgaction);
                    }

                    num++;
                }
                isResetMoneyData = false;
            }

            if (isResetItemData && lgsldResult.listProps.Count > 0)
            {
                int num = 0;
                foreach (LGProp lgsii in lgsldResult.listProps)
                {
                    if (num > m_list_ItemList.Count - 1)
                    {
                        GameObject go = NGUITools.AddChild(m_go_ItemList, m_go_ItemPrant);
                        m_list_ItemList.Add(go);
                        ShopItemInfo sii = go.GetComponent<ShopItemInfo>();
                        sii.Init(lgsii);
                        // Item rows get the upgrade callback rather than click, so items on this
                        // tab go through the upgrade flow.
                        sii.upgrade = OnUpGradeItemFun;
                    }
                    else
                    {
                        ShopItemInfo sii = m_list_ItemList[num].GetComponent<ShopItemInfo>();
                        sii.Init(lgsii);
                    }
                    num++;
                }
                isResetItemData = false;
            }

            if(isResetDiamondData)
            {
                        // Diamond entries come from a local JSON text file rather than the server
                        // response; the server's listDiamonds is cleared and refilled from the
                        // file's "ConfigsAndroid" array.
                        Dictionary<string, object> configs = Json.Deserialize(TxtHelper.ReadTxtFileToString("TxtFiles/DiamondConfig")) as Dictionary<string, object>;
                        lgsldResult.listDiamonds.Clear();
                        int num = 0;
                        num=0;
                        List<object> listSilvertConfigsAndrpoid = DictionaryUnity.GetSafeListValue(configs, "ConfigsAndroid");
                        if (listSilvertConfigsAndrpoid != null)
                        {
                            foreach (object obj in listSilvertConfigsAndrpoid)
                            {
                                Dictionary<string, object> dictData = obj as Dictionary<string, object>;
                                LGDiamond lgsilver = new LGDiamond(dictData);
                                lgsldResult.listDiamonds.Add(lgsilver);
                            }
                        }
                        // Fills the existing rows in order, so the config must not list more
                        // entries than rows were collected in LGAwake.
                        foreach (LGDiamond lgaction in lgsldResult.listDiamonds)
                        {
                            ShopItemInfo sii = m_list_DiamondList[num].GetComponent<ShopItemInfo>();
                            sii.Init(lgaction);
                            sii.click = OnBuyDiamondFun;
                            num++;
                        }
                        // Hides the unused trailing rows. With 5 rows and 3 entries, num starts at
                        // 3, so rows 3 and 4 match by name in turn and are deactivated.
                        if(num<m_list_DiamondList.Count)
                        {
                            foreach(GameObject go in m_list_DiamondList)
                            {
                                if(go.name==m_list_DiamondList[num].name)
                                {
                                    NGUITools.SetActive(go, false);
                                    num++;
                                }
                            }
                        }
                isResetDiamondData = false;
            }

            // m_list_Menu is empty until Start has run, so a response that arrives earlier skips
            // the tab switch.
            if (m_list_Menu.Count > 0)
            {
                ChangeMenu();
            }
            LoadWaitingView.Close();
        }
    }
    /// <summary>
    /// Closes the new-player guide and upgrades the first item row. At least one item row must
    /// already exist; OnUpGradeItemFun closes the waiting view shown here whenever it takes a
    /// branch that sends no request.
    /// </summary>
    public void UpItemFun()
    {
        NewGuideManage.instance.isNotClose = true;
        NewGuideManage.Close();
        LoadWaitingView.Show();
        OnUpGradeItemFun(m_list_ItemList[0].GetComponent<ShopItemInfo>());
    }

    /// <summary>
    /// Row chosen by the last buy or upgrade call; the request methods and the upgrade level check
    /// read it.
    /// </summary>
    ShopItemInfo buyitem_info;

    /// <summary>
    /// pay_type 0 spends silver. Other pay types go to the Android purchase call when the id is
    /// 201–203, and to emoney otherwise.
    /// </summary>
    public void OnBuyItemFun(ShopItemInfo info)
    {
        buyitem_info = info;
        prompt = string.Format(LanguageManager.GetInstance().Get(100028), info.str_itemName);
        if (info.pay_type == 0)
        {
            if (CommonData.m_PlayerInfo.iSilver >= info.moneyNum)
            {
                prompt += string.Format(LanguageManager.GetInstance().Get(100104), info.moneyNum);
                // When there is enough silver, the request is sent at once, with no confirmation
                // dialog.
                OnBuyItemAction();
            }
            else
            {
                // With too little silver, the money tab is marked for refresh and selected. The
                // "go to" button runs OnGotoBuyMoneyAction, which lands on that tab.
                isResetMoneyData = true;
                menu = ShopMenuChange.Money;
                isResetPosition = true;
                CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100044), CommonPromptBtnType.back, CommonPromptBtnType.gotobtn, OnGotoBuyMoneyAction);
            }
        }
        else
        {
            // Only ids 201–203 have a product code; every other id takes the emoney branch below.
            string  productId =  string.Empty;
            switch(info.id)
            {
                case 201:
                    productId = "PAYCODE_PLACEHOLDER_201";
                break;
                case 202:
                    productId = "PAYCODE_PLACEHOLDER_202";
                break;
                case 203:
                    productId = "PAYCODE_PLACEHOLDER_203";
                break;
            default:
                productId = string.Empty;
                break;
            }
            if(productId!=string.Empty)
            {
		    	// Calls an "order" method on the current Android activity. The finally blocks
		    	// release both JNI references even if the call throws.
		    	AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			    try
			    {
			    	AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				    try
				    {
                        if(CommonFuntion.IsConnectNetwork())
                        {
                            string _order = string.Empty;
                            switch(info.id)
                            {
                                case 201:
                                    // With a network connection, an order string of
                                    // "<code>,<player id>" is also passed; id 202 for player 5
                                    // gives "302,5". Without a connection, only the product code
                                    // is sent.
                                    _order = 301.ToString() +","+ CommonData.m_PlayerInfo.iId.ToString();
                                break;
                                case 202:
                                    _order = 302.ToString()+","+ CommonData.m_PlayerInfo.iId.ToString();
                                break;
                                case 203:
                                    _order = 303.ToString()+","+ CommonData.m_PlayerInfo.iId.ToString();
                                break;
                            }
                            jo.Call("order",new object[]{productId,_order});
                        }
                        else
                        {
                            jo.Call("order", new object[]{productId});
                        }
				    }
				    finally
				    {
					    if (jo != null) jo.Dispose ();
				    };
			    }
			    finally
			    {
				    if (jc != null) jc.Dispose ();
			    }; 
            }
              else if(CommonData.m_PlayerInfo.iEmoney>=info.moneyNum)
            {
                // Emoney purchases ask for confirmation first; OK runs OnBuyItemAction.
                prompt += string.Format(LanguageManager.GetInstance().Get(100105), info.moneyNum);
                CommonPromptUIManage.Show(prompt, CommonPromptBtnType.back, CommonPromptBtnType.ok, OnBuyItemAction);
            }
            else
            {
                // With too little emoney, the diamond tab is selected for the "go to" button.
                menu = ShopMenuChange.Diamond;
                isResetPosition = true;
                CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100042), CommonPromptBtnType.back, CommonPromptBtnType.gotobtn, OnGotoBuyMoneyAction);
            }
        }
    }
    #region 购买银币提示具体操作
    /// <summary>
    /// Runs the normal data refresh. Because the caller has set menu and isResetPosition, the
    /// refresh ends by opening the top-up tab.
    /// </summary>
    public void OnGotoBuyMoneyAction()
    {
        GetShopData();
    }
    #endregion
    #region 购买道具
    /// <summary>
    /// Sends the purchase for buyitem_info. Clearing isResetPosition stops the refresh after the
    /// response from moving the tab or scroll position.
    /// </summary>
    public void OnBuyItemAction()
    {
        Dictionary<string, object> _msg = new Dictionary<string, object>();
        _msg["good_id"] = buyitem_info.id;//物品id
        _msg["pay_type"] = buyitem_info.pay_type;//购买类型
        isResetPosition = false;
        LoadWaitingView.Show();
        SendMessage("shop.shopHandler.buy", _msg, BuyItemHandler);
    }

    /// <summary>
    /// 购买道具response
    /// </summary>
    /// <param name="msg"></param>
    private void BuyItemHandler(Dictionary<string, object> msg)
    {
        // Success is detected by comparing the server's "msg" text with localized entry 100024.
        // Any other text is shown to the player as the error.
        string flag = DictionaryUnity.GetSafeStringValue(msg, "msg");
        if (flag == LanguageManager.GetInstance().Get(100024))
        {
            LoadWaitingView.Close();
            UIController.instance.UpDataResousce();
            // Init fetches fresh data for whichever tabs are still flagged and refreshes the
            // energy label.
            Init();
        }
        else
        {
            LoadWaitingView.Close();
            CommonPromptUIManage.Show(flag, CommonPromptBtnType.ok);
        }
    }
    #endregion
    #region 道具升级
    /// <summary>
    /// 道具升级
    /// </summary>
    /// <param name="info"></param>
    public void OnUpGradeItemFun(ShopItemInfo info)
    {
        // Only silver upgrades are handled; any other pay type just closes the waiting view that
        // UpItemFun may have opened.
        buyitem_info = info;
        prompt = string.Format(LanguageManager.GetInstance().Get(100029), info.str_itemName);
        if (info.pay_type == 0)
        {
            if (CommonData.m_PlayerInfo.iSilver >= info.moneyNum)
            {
                prompt += string.Format(LanguageManager.GetInstance().Get(100104), info.moneyNum);
                OnUpGradeItemAction();
            }
            else
            {
                LoadWaitingView.Close();
                isResetMoneyData = true;
                menu = ShopMenuChange.Money;
                isResetPosition = true;
                CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100044), CommonPromptBtnType.back, CommonPromptBtnType.gotobtn, OnGotoBuyMoneyAction);
            }
        }
        else
        {
            LoadWaitingView.Close();
        }
    }

    /// <summary>
    /// 道具升级操作
    /// </summary>
    public void OnUpGradeItemAction()
    {

        // A request is sent only for level 9 and below; at level 10 or higher, a prompt with entry
        // 100039 and the item name is shown instead.
        if (buyitem_info.iLv < 10)
        {
            Dictionary<string, object> _msg = new Dictionary<string, object>();
            _msg["good_id"] = buyitem_info.id;//物品id
            _msg["pay_type"] = buyitem_info.pay_type;//购买类型
            _msg["prop_lv"] = buyitem_info.iLv;//升级道具等级
            _msg["prewar"] = 0;
            // Marks the item rows for rebuild so the refresh after the response shows the new
            // level.
            isResetItemData = true;
            LoadWaitingView.Show();
            SendMessage("shop.shopHandler.buy", _msg, UpGradeItemHandler);
        }
        else
        {
            LoadWaitingView.Close();
            CommonPromptUIManage.Show(string.Format(LanguageManager.GetInstance().Get(100039), buyitem_info.str_itemName), CommonPromptBtnType.ok);
        }
    }

    /// <summary>
    /// 升级道具response
    /// </summary>
    /// <param name="msg"></param>
    private void UpGradeItemHandler(Dictionary<string, object> msg)
    {
        string flag = DictionaryUnity.GetSafeStringValue(msg, "msg");
        if (flag == LanguageManager.GetInstance().Get(100024))
        {
            LoadWaitingView.Close();
            UIController.instance.UpDataResousce();
            // Setting isResetMoneyData false steers GetShopData past the cache shortcut, so a
            // fresh list is always requested. Clearing isResetPosition keeps the current scroll
            // position.
            isResetItemData = true;
            isResetMoneyData = false;
            isResetPosition = false;
            Init();
        }
        else
        {
            LoadWaitingView.Close();
            CommonPromptUIManage.Show(flag, CommonPromptBtnType.ok);
        }
    }
    #endregion
    /// <summary>
    /// Parameterless overload for callers that have no GameObject to pass.
    /// </summary>
    public void BackFun()
    {
        BackFun(null);
    }

    #region 钻石购买
    /// <summary>
    /// Maps ids 301–303 to a product code and an order string "&lt;code&gt;,&lt;player id&gt;" (301
    /// for player 42 gives "101,42"), calls the activity's "order" method, then shows the waiting
    /// view. The using blocks dispose both JNI references.
    /// </summary>
    public void OnBuyDiamondFun(ShopItemInfo info)
    {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
                string productId = string.Empty;
                string _order = string.Empty;
                switch(info.id)
                {
                    case 301:
                        productId = "PAYCODE_PLACEHOLDER_301";
                        _order = 101.ToString() +","+ CommonData.m_PlayerInfo.iId.ToString();
                    break;
                    case 302:
                        productId = "PAYCODE_PLACEHOLDER_302";
                        _order = 102.ToString()+","+ CommonData.m_PlayerInfo.iId.ToString();
                    break;
                    case 303:
                        productId = "PAYCODE_PLACEHOLDER_303";
                        _order = 103.ToString()+","+ CommonData.m_PlayerInfo.iId.ToString();
                    break;
                }

                jo.Call("order", new object[]{productId,_order});
			}
		}

        LoadWaitingView.Show();
    }
    #endregion
    void Update()
    {
    }
}//class
