/*
 * The pre-run screen before a stage starts. It shows the player's energy with a recovery
 * countdown, lists the pre-run items fetched from the server, and starts a run. LGAwake binds the
 * widgets and click handlers. ShowPlay(true) plays the show animation and calls Init, which
 * requests the item list; OnGetBuyItemListHandler fills the item widgets and may point tutorial
 * arrows at the buttons. PlayFun takes one energy and sends the start request, and Update then
 * calls Close every frame until the energy animation ends. The tutorial step kept in PlayerPrefs
 * under "NowNewGuideKey" decides which guide prompts appear and what they trigger.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 换档道具界面管理类
/// </summary>
public class ChangeItemUIManage : LGSocketMonoBehaviour {
	//返回按钮,play按钮
	private GameObject m_go_BackBtn, m_go_PlayBtn;
	private GameObject m_go_Energy, m_go_EnergyIcon, m_go_EnergyNum, m_go_EnergyCD, m_go_AddEnergy;
	private UILabel m_lab_EnergyNum, m_lab_EnergyCD;
	/// <summary>
	/// Holds a prefab loaded from Resources, not a scene object; it is only the template cloned
	/// when the server lists more items than there are widgets.
	/// </summary>
	private GameObject m_go_ChangeItemList,m_go_ChangeItemPrant;
	/// <summary>
	/// Item widgets in display order; index n shows the nth server item. LGAwake seeds it from the
	/// pre-placed widgets and OnGetBuyItemListHandler appends clones.
	/// </summary>
	private List<ChangeItemInfo> m_list_Item = new List<ChangeItemInfo>();
	private GameObject m_go_AddInfo;
	private UILabel m_lab_AddInfo;
	
	public GameObject resAdd_prefab;

	public bool b_playGame;//是否已点击开始游戏
	/// <summary>
	/// Makes an expired countdown start only one polling coroutine. It is cleared by a successful
	/// reply or when a future recovery time is shown again.
	/// </summary>
	private bool m_haveSendActionMessage;//是否已经发送获取体力消息

	/// <summary>
	/// Both arrow targets are overwritten in LGAwake, so values set in the inspector do not
	/// survive.
	/// </summary>
	public Vector3 playBtnPosition;
	public Vector3 buyBtnPosition;
	/// <summary>
	/// Base bonus fractions; OnBuyItemHandler adds 0.01 per item level above 1, so a level 3 item
	/// gives 0.04 + 0.02 = 0.06.
	/// </summary>
	private float f_StartAddCoinNum = 0.04f;
	private float f_StartAddHpNum = 0.04f;
	private float f_StartAddScoreNum = 0.04f;
	private float f_StartDamageReductionNum = 0.04f;

	/// <summary>
	/// True while the screen is closed; ShowPlay(true) acts only then, so a repeated show call does
	/// not replay the animation or reload the list.
	/// </summary>
	private bool isPlayAnimation = true;

	/// <summary>
	/// Cleared when an item is bought and set again by the back button.
	/// </summary>
	public bool isResetPosition = true;

	/// <summary>
	/// Init sets this; PlayFun clears it so a later list reply does not show the play-button arrow
	/// again once the run has started.
	/// </summary>
	public bool isShowArow = true;

	//返回按钮，Play动画结束后需要执行的动作
	private bool isbackUpUI;

	//点击购买时Prompt提示信息
	private string prompt = string.Empty;

	/// <summary>
	/// The item from the latest ItemBuyFun call; OnBuyItemAction sends it and OnBuyItemHandler
	/// reads it when the reply arrives.
	/// </summary>
	private ChangeItemInfo buyitem_info;

	/// <summary>
	/// Shows the energy group without its animation and resets every item widget to its empty
	/// state.
	/// </summary>
	void Start()
	{
		NGUITools.SetActive(m_go_Energy,true);
		m_go_Energy.animation.Stop();
		ListReset();
	}

	/// <summary>
	/// Binds widgets by name and wires the click handlers; every other method here dereferences
	/// these fields.
	/// </summary>
	protected override void LGAwake()
	{
		Bind(ref m_go_BackBtn,"LG_Btn_BackBtn");
		m_go_BackBtn.GetComponent<NormalButton>().NormalButtonOnClick = BackFun;
		Bind(ref m_go_PlayBtn,"LG_Btn_PlayGame");
		m_go_PlayBtn.GetComponent<NormalButton>().NormalButtonOnClick = PlayFun;
		Bind(ref m_go_Energy,"LG_Go_Energy");
		Bind(ref m_go_EnergyIcon,"LG_Spr_EnergyIcon");
		Bind(ref m_go_EnergyNum,"LG_Lbl_EnergyNum");
		m_lab_EnergyNum=m_go_EnergyNum.GetComponent<UILabel>();
		Bind(ref m_go_EnergyCD,"LG_Lbl_EnergyCD");
		m_lab_EnergyCD=m_go_EnergyCD.GetComponent<UILabel>();
		Bind(ref m_go_AddEnergy,"LG_Btn_AddEnergy");
		UIEventListener.Get(m_go_AddEnergy).onClick=AddEnergyFun;
		Bind(ref m_go_ChangeItemList,"LG_Go_ItemList");
		m_go_ChangeItemPrant=Resources.Load ("Prefabs/UI/ChangeItem/LG_Go_ChangeItem") as GameObject;
		Bind(ref m_go_AddInfo,"LG_Lbl_AddInfo");
		m_lab_AddInfo = m_go_AddInfo.GetComponent<UILabel>();
		NGUITools.SetActive(m_go_AddInfo,false);
		// Pre-placed children named LG_Go_ChangeItem get the buy callback and join m_list_Item, so
		// the list handler reuses them before cloning the prefab.
		foreach(GameObject go in m_list)
		{
            if (go.name == "LG_Go_ChangeItem")
            {
                go.GetComponent<ChangeItemInfo>().buyItem = ItemBuyFun;
                m_list_Item.Add(go.GetComponent<ChangeItemInfo>());
            }
		}
		m_haveSendActionMessage=false;

		playBtnPosition = new Vector3(280,-780,0);
		buyBtnPosition = new Vector3(300,-365,0);
	}
	
	/// <summary>
	/// true shows and loads the screen once until the next close; false queues the close animation
	/// so it plays after whatever is running.
	/// </summary>
	public void ShowPlay(bool flag)
	{
		if (flag)
		{
			if(isPlayAnimation)
			{
				gameObject.animation.Play("ShowUIAnimation");
				Init();
				isPlayAnimation = false;
			}
		}
		else
		{
			gameObject.animation.PlayQueued("CloseUIAnimation");
			isPlayAnimation = true;
		}
	}

	/// <summary>
	/// Calls the parameterless Init on every widget, including clones added after LGAwake.
	/// </summary>
	public void ListReset()
	{
		foreach(ChangeItemInfo info in m_list_Item)
		{
			info.Init();
		}
	}

	#region PlayUI的两个按钮Btn触发事件
	//增加体力函数
	private void AddEnergyFun(GameObject go)
	{
		Debug.Log("Add Energy!!");
		// The shop menu is chosen before the shop appears, and isShowMain is cleared after it
		// appears.
		UIController.instance.m_go_Shop.GetComponent<ShopManage>().menu = ShopMenuChange.Strength;
        UIController.instance.AppearController(UIController.instance.m_go_Shop);
		UIController.instance.m_go_Shop.GetComponent<ShopManage>().isShowMain = false;
	}
	//返回按钮函数
	public void BackFun(GameObject go)
	{
		Debug.Log("Back");
		// Clearing b_playGame stops Update from calling Close. isbackUpUI makes Update swap to the
		// checkpoint screen once the close animation ends.
		b_playGame=false;
		m_go_BackBtn.collider.enabled = false;
		ShowPlay(false);
		isbackUpUI = true;
		isResetPosition = true;
	}
	//开始游戏函数
	public void PlayFun(GameObject go)
	{
		Debug.Log("play");
		// A run starts only with at least one energy; otherwise prompt 100009 is shown and nothing
		// is sent.
		if(CommonData.m_PlayerInfo.iAction > 0)
		{
			// At tutorial steps 1, 5 and 11, or with the unlock-car flag, the guide arrow is
			// closed and isShowArow cleared before the run starts.
			if (UnityEngine.PlayerPrefs.GetInt("NowNewGuideKey") == 1)
			{
				isShowArow = false;
				NewGuideManage.Close();
			}
			else if (UnityEngine.PlayerPrefs.GetInt("NowNewGuideKey") == 5)
			{
				isShowArow = false;
				NewGuideManage.Close();
			}
			else if (UnityEngine.PlayerPrefs.GetInt("NowNewGuideKey") == 11)
			{
				isShowArow = false;
				NewGuideManage.Close();
			}
			else if (CommonData.isUpLockCar)
			{
				isShowArow = false;
				NewGuideManage.Close();
			}
			// Energy is taken off locally before the server confirms the run; the start reply gives
			// it back on failure.
			CommonData.m_PlayerInfo.iAction--;
            // Close waits for this animation, and b_playGame makes Update call Close every frame,
            // so the screen hides as soon as it finishes.
            m_go_Energy.animation.Play();
            b_playGame = true;
			// Both buttons stop taking clicks so no second start or back can happen while the
			// request is pending.
			m_go_BackBtn.collider.enabled = false;
			m_go_PlayBtn.collider.enabled = false;
            Dictionary<string, object> sendData = new Dictionary<string, object>();
            sendData["role_id"] = CommonData.m_CurrentSelectCharacter.iId;
            sendData["copy_id"] = CommonData.m_CurrentSelectFB.iId;
            Dictionary<string, object> _param = new Dictionary<string, object>();

			// Items are sent only from tutorial step 1 onward, and only when UseAllItemOnce filled
			// _param from the selected buff items and returned true.
			if(UnityEngine.PlayerPrefs.GetInt("NowNewGuideKey") >= 1)
			{
				if(CommonData.m_startGameBuffItemList.UseAllItemOnce(ref _param,ref CommonData.m_selectBuffItemList))
	            {
	                sendData["prop_list"] = _param;
	            }
			}
            SendMessage("fight.fightHandler.start", sendData, OnStartGameMessageResult);
            UIController.instance.GetShopItemData();
		}
		else
		{
			Debug.Log("no action!!!");
			CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100009)
			                          ,CommonPromptBtnType.ok);
		}
	}

	/// <summary>
	/// Reached from the insufficient-silver prompt; ItemBuyFun has already set the shop menu to
	/// Money.
	/// </summary>
	public void OnGotoBuyMoneyAction()
	{
		UIController.instance.AppearController(UIController.instance.m_go_Shop);
		UIController.instance.m_go_Shop.GetComponent<ShopManage>().isShowMain = false;
		UIController.instance.m_go_Shop.GetComponent<ShopManage>().ChangeMenu();
	}
	//关闭UI逻辑
	public void Close()
	{
		// Does nothing while the energy animation plays; because Update calls this every frame
		// during a start, the close happens on the first frame after it ends.
		if(!m_go_Energy.animation.isPlaying)
		{	
			NGUITools.SetActive(m_go_Energy,false);
			m_go_Energy.animation.Stop();
			// If the screen is still marked shown, its close animation is queued first.
			if(!isPlayAnimation)
			{
				ShowPlay(false);
			}
			UIController.instance.DisappearController(gameObject);
			m_lab_AddInfo.text = string.Empty;
			NGUITools.SetActive(m_go_AddInfo,false);
	        UIController.instance.m_go_PlayResources.GetComponent<PlayResourcesManage>().Init();
		}
	}

	//开始游戏发送消息回调函数
	private void OnStartGameMessageResult(Dictionary<string, object> msg)
	{
		// Three outcomes: code 2005 refunds the energy and shows prompt 100059; a msg equal to
		// text 100024 stores the run data; anything else refunds the energy silently.
		string strMsg = DictionaryUnity.GetSafeStringValue(msg, "msg");
        if (DictionaryUnity.GetSafeIntValue(msg, "code") == 2005)
        {
            CommonData.m_PlayerInfo.iAction++;
            CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100059)
            , CommonPromptBtnType.ok);
        }
        else if (strMsg == LanguageManager.GetInstance().Get(100024))
        {
			UIController.instance.UpDataResousce();
			Dictionary<string, object> data = DictionaryUnity.GetSafeDictionaryValue(msg, "result");
			Dictionary<string, object> _config = DictionaryUnity.GetSafeDictionaryValue(data, "config");
			CommonData.m_CurrentRunningRole = new LGRoleInfoData(data);
			CommonData.m_RandomConfig = new LGRandomConfig(_config);
			// A zero timestamp becomes DateTime.MinValue, which Update reads as "no countdown".
			if (DictionaryUnity.GetSafeIntValue(data, "action_next") == 0)
            {
                CommonData.m_RecoveryTime = DateTime.MinValue;
            }
            else
            {
                CommonData.m_RecoveryTime = MathHalper.ConverTimestampToTime(DictionaryUnity.GetSafeIntValue(data, "action_next"));
            }
            if (DictionaryUnity.GetSafeIntValue(data, "action_final") == 0)
            {
                CommonData.m_FinalRecoveryTime = DateTime.MinValue;
            }
            else
            {
                // Only the final recovery time gets m_TimeOffset added here; Update instead adds
                // the offset to the current time when comparing m_RecoveryTime.
                CommonData.m_FinalRecoveryTime = MathHalper.ConverTimestampToTime(DictionaryUnity.GetSafeIntValue(data, "action_final")) + CommonData.m_TimeOffset;
            }

			// Item use is confirmed only after the server accepted the start, using the list
			// PlayFun passed to UseAllItemOnce.
			if(CommonData.m_selectBuffItemList != null)
			{
				CommonData.m_startGameBuffItemList.UseAllItemOnceConfirm(CommonData.m_selectBuffItemList);
			}
            m_lab_EnergyNum.text = CommonData.m_PlayerInfo.iAction.ToString();
        }
        else
        {
            CommonData.m_PlayerInfo.iAction++;
        }
	}
	#endregion

	#region 购买逻辑
	/// <summary>
	/// With enough silver it builds the prompt text and sends the purchase immediately; otherwise
	/// it offers a jump to the shop's money menu.
	/// </summary>
	public void ItemBuyFun(ChangeItemInfo info)
	{
		buyitem_info = info;
		Debug.Log("cost = " + buyitem_info.mydata.iCost_silver);
		if(CommonData.m_PlayerInfo.iSilver >= buyitem_info.mydata.iCost_silver)
		{
			prompt = string.Format(LanguageManager.GetInstance().Get(100028),info.mydata.strName);
            prompt += string.Format(LanguageManager.GetInstance().Get(100104), info.mydata.iCost_silver);
			OnBuyItemAction();
		}
		else
		{
			UIController.instance.m_go_Shop.GetComponent<ShopManage>().menu = ShopMenuChange.Money;
			CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100044),
           	                          CommonPromptBtnType.back,CommonPromptBtnType.gotobtn,
            	                      OnGotoBuyMoneyAction);
		}
	}

	public void OnBuyItemAction()
	{
		// Marks that a purchase happened.
		isResetPosition = false;
        Dictionary<string, object> sendData = new Dictionary<string, object>();
        sendData["good_id"] = buyitem_info.mydata.iId;
        sendData["pay_type"] = buyitem_info.MoneyType;
        sendData["prop_lv"] = buyitem_info.mydata.iLv;
        // prewar = 1 tags the purchase as coming from this pre-run list.
        sendData["prewar"] = 1;
        SendMessage("shop.shopHandler.buy", sendData, OnBuyItemHandler);
	}
	
	private void OnBuyItemHandler(Dictionary<string, object> msg)
	{

        string sJson = DictionaryUnity.GetSafeStringValue(msg, "msg");
        if (sJson == LanguageManager.GetInstance().Get(100024))
        {
			UIController.instance.UpDataResousce();

			// Only the item with id 417 gets a random bonus and the on-screen bonus text.
			if(buyitem_info.mydata.iId == 417)
			{
				CommonData.buyChangeItemAddNum = 0;
				// n is 1 to 4 and picks both the bonus type and text 105000 + n. For example, n =
				// 2 at level 3 stores type 2 and 0.06, and the text shows 0.06 × 100.
				int n = GetRangeAdd();
				string content = LanguageManager.GetInstance().Get(105000 + n);
				switch(n)
				{
				case 1:
					CommonData.buyChangeItemAddNum = 1; 
					CommonData.f_ItemAddNum = f_StartAddCoinNum + 0.01f * (buyitem_info.mydata.iLv - 1);
					content = string.Format(content,(CommonData.f_ItemAddNum * 100).ToString());
					break;
				case 2:
					CommonData.buyChangeItemAddNum = 2; 
					CommonData.f_ItemAddNum = f_StartAddHpNum + 0.01f * (buyitem_info.mydata.iLv - 1);
					content = string.Format(content,(CommonData.f_ItemAddNum * 100).ToString());
					break;
				case 3:
					CommonData.buyChangeItemAddNum = 3; 
					CommonData.f_ItemAddNum = f_StartAddScoreNum + 0.01f * (buyitem_info.mydata.iLv - 1);
					content = string.Format(content,(CommonData.f_ItemAddNum * 100).ToString());
					break;
				case 4:
					CommonData.buyChangeItemAddNum = 4; 
					CommonData.f_ItemAddNum = f_StartDamageReductionNum + 0.01f * (buyitem_info.mydata.iLv - 1);
					content = string.Format(content,(CommonData.f_ItemAddNum * 100).ToString());
					break;
				}
				NGUITools.SetActive(m_go_AddInfo,true);
				m_lab_AddInfo.text = content;
				// The effect instance is destroyed after one second.
				GameObject resource = (GameObject)Instantiate(resAdd_prefab);
				GameObject.Destroy(resource,1);
			}

			// begin to check guide
			if (UnityEngine.PlayerPrefs.GetInt("NowNewGuideKey") == 10)
			{
				// At tutorial step 10 a successful buy reports the tutorial step as finished.
				NewGuideFinishHandler();
			}
        }
        else
        {
            CommonPromptUIManage.Show(sJson, CommonPromptBtnType.ok);
        }
	}

	private int GetRangeAdd()
	{
		// Unity's integer Random.Range excludes the upper bound, so the roll is always 1 to 4,
		// one per case of the bonus switch in OnBuyItemHandler.
		return UnityEngine.Random.Range(1,5);
	}
	#endregion
	#region 加载数据
	//初始化接口
	public void Init()
	{
		// Unlike InitData, this also re-enables both buttons, resets the energy icon and re-arms
		// the guide arrow. Both leave the waiting view open until the list reply arrives.
		LoadWaitingView.Show();
		isShowArow = true;
		m_go_EnergyIcon.transform.localPosition = new Vector3(-140,0,0);
		m_go_BackBtn.GetComponent<NormalButton>().Reset();
		m_go_PlayBtn.collider.enabled = true;
		m_go_BackBtn.collider.enabled = true;
		NGUITools.SetActive(m_go_Energy,true);
		m_go_Energy.animation.Stop();
		m_lab_EnergyNum.text = CommonData.m_PlayerInfo.iAction.ToString();
        Dictionary<string, object> sendData = new Dictionary<string, object>();
        SendMessage("shop.shopHandler.getPrewarList", sendData, OnGetBuyItemListHandler);
	}

	public void InitData()
	{
		LoadWaitingView.Show();
		m_lab_EnergyNum.text = CommonData.m_PlayerInfo.iAction.ToString();
		Dictionary<string, object> sendData = new Dictionary<string, object>();
        SendMessage("shop.shopHandler.getPrewarList", sendData, OnGetBuyItemListHandler);
	}

    /// <summary>
    /// A null reply changes nothing.
    /// </summary>
    private void OnGetBuyItemListHandler(Dictionary<string, object> msg)
	{
		if (msg != null)
		{
			LGBuyItemListData data = new LGBuyItemListData(msg);
			// Stored globally because PlayFun and the start reply later use this list to spend and
			// confirm the selected items.
			CommonData.m_startGameBuffItemList = data;
			if (data.listResults.Count > 0)
			{
				int n = 0;
				foreach (LGBuyItemData item in data.listResults)
				{
					// Reuses existing item widgets and creates new ones from the prefab only when
					// the server sends more items than are on screen; extra old widgets are hidden
					// below.
					if (n > m_list_Item.Count - 1)
					{
						// The clone gets the same buy callback as the pre-placed widgets.
						GameObject go = NGUITools.AddChild(m_go_ChangeItemList,m_go_ChangeItemPrant);
						ChangeItemInfo info = go.GetComponent<ChangeItemInfo>();
						info.buyItem = ItemBuyFun;
						m_list_Item.Add(info);
						info.Init(item);
					}
					else
					{
						NGUITools.SetActive(m_list_Item[n].gameObject, true);
						m_list_Item[n].Init(item);
					}
					n++;
				}
				// The grid is laid out again after widgets were shown, hidden or added.
				m_go_ChangeItemList.GetComponent<UIGrid>().Reposition();
				if (isResetPosition)
				{
				}
			}
			// Widgets past the server's list are hidden, so no stale item stays on offer.
			for (int i = data.listResults.Count; i < m_list_Item.Count; i++)
				NGUITools.SetActive(m_list_Item[i].gameObject, false);
	        LoadWaitingView.Close();

			// Tutorial steps 1, 5 and 11 and the unlock-car flag point an arrow at the play
			// button. Step 10 resets key and starts the text sequence driven by CountiueGuide.
			if (UnityEngine.PlayerPrefs.GetInt("NowNewGuideKey") == 1 && isShowArow)
			{
				NewGuideManage.Show(playBtnPosition,NewGuideArowLabelType.nothing,true,PlayGameHandler);
			}
			else if (UnityEngine.PlayerPrefs.GetInt("NowNewGuideKey") == 5 && isShowArow)
			{
				NewGuideManage.Show(playBtnPosition,NewGuideArowLabelType.nothing,true,PlayGameHandler);
			}
			else if (UnityEngine.PlayerPrefs.GetInt("NowNewGuideKey") == 10)
			{
				key = 0;
				NewGuideManage.Show(LanguageManager.GetInstance().Get(900030),NewGuideManage.instance.promptPosition1,NewGuideArowLabelType.nothing,false,CountiueGuide);
			}
			else if (UnityEngine.PlayerPrefs.GetInt("NowNewGuideKey") == 11 && isShowArow)
			{
				NewGuideManage.Show(playBtnPosition,NewGuideArowLabelType.nothing,true,PlayGameHandler);
			}
			else if (CommonData.isUpLockCar && isShowArow)
			{
				NewGuideManage.Show(playBtnPosition,NewGuideArowLabelType.nothing,true,PlayGameHandler);
			}
		}
	}

	/// <summary>
	/// Counts CountiueGuide calls in the step 10 sequence: 1 shows a second text, 2 an arrow on the
	/// buy button, 3 an arrow on the play button.
	/// </summary>
	private int key;
	/// <summary>
	/// Worked flow: step 10 sets key to 0, and closing the first text gives key 1. Closing the
	/// second text gives key 2 and the buy arrow. The buy's finish reply raises the tutorial step
	/// to 11 and calls this again, so key becomes 3 and the play arrow appears.
	/// </summary>
	public void CountiueGuide()
	{
		key++;
		if (key == 1)
		{
			// isNotClose is set before closing the current prompt and showing the second text.
			NewGuideManage.instance.isNotClose = true;
			NewGuideManage.Close();
			NewGuideManage.Show(LanguageManager.GetInstance().Get(900031),NewGuideManage.instance.promptPosition1,CommonData.m_CurrentSelectCharacter.iType,NewGuideArowLabelType.nothing,false,true,true,CountiueGuide);
		}
		else if (key == 2)
		{
			NewGuideManage.Show(buyBtnPosition,NewGuideArowLabelType.nothing,true, BuyItemHandler);
		}
		else if (key == 3)
		{
			NewGuideManage.Show(playBtnPosition,NewGuideArowLabelType.nothing,true,PlayGameHandler);
		}
	}

	/// <summary>
	/// The buy arrow's action buys the first widget whose item id is 417; if none matches, nothing
	/// happens.
	/// </summary>
	private void BuyItemHandler()
	{
		foreach (ChangeItemInfo info in m_list_Item)
		{
			if (info.mydata.iId == 417)
			{
				ItemBuyFun(info);
				break;
			}
		}
	}

	private void PlayGameHandler()
	{
		// PlayFun never reads its button argument, so null is passed.
		PlayFun(null);
	}

	private void NewGuideFinishHandler()
	{
		LoadWaitingView.Show();
        Dictionary<string, object> sendData = new Dictionary<string, object>();
		SendMessage("user.tutorialHandler.finish", sendData, OnFinishNowNewGuideHandler);
	}

	private void OnFinishNowNewGuideHandler(Dictionary<string, object> msg)
	{
		LoadWaitingView.Close();
		string _result = DictionaryUnity.GetSafeStringValue(msg, "msg");
        if (_result == LanguageManager.GetInstance().Get(100024))
        {
			UnityEngine.Debug.Log("finish newguide finish play game!!");
			// Advances the stored tutorial step by one. Going from 10 to 11 continues the guide
			// sequence instead of closing it.
			UnityEngine.PlayerPrefs.SetInt("NowNewGuideKey",UnityEngine.PlayerPrefs.GetInt("NowNewGuideKey") + 1);
			if(UnityEngine.PlayerPrefs.GetInt("NowNewGuideKey") == 11)
			{
				CountiueGuide();
			}
			else
			{
				NewGuideManage.Close();
			}
        }
        else
        {
            CommonPromptUIManage.Show(_result, CommonPromptBtnType.ok);
        }
	}
	#endregion
	#region UI逻辑
	// Update is called once per frame
	void Update () {
		//点击开始游戏后的逻辑处理
		if (b_playGame)
		{
			// Runs every frame after a start; Close itself waits for the energy animation.
			Close();
		}

		//当体力不满时,显示体力恢复倒计时
		if(CommonData.m_RecoveryTime != DateTime.MinValue)
		{
			if(CommonData.m_PlayerInfo.iAction < 10)
			{
				NGUITools.SetActive(m_go_EnergyCD,true);
	            // The current time plus the server offset is compared against the recovery time.
	            if (CommonData.m_RecoveryTime > DateTime.Now + CommonData.m_TimeOffset)
	            {
	                TimeSpan time = CommonData.m_RecoveryTime - DateTime.Now - CommonData.m_TimeOffset;
	                m_lab_EnergyCD.text = time.Minutes.ToString("D2") + ":" + time.Seconds.ToString("D2");
					m_haveSendActionMessage = false;
	            }
				else if(!m_haveSendActionMessage)
				{
					m_haveSendActionMessage = true;
					StartCoroutine(SendGetActionMessage());
				}
			}
			else
			{
				NGUITools.SetActive(m_go_EnergyCD,false);
			}
	    }

		//返回动画播放结束后切换到关卡界面
	    if (isbackUpUI && !gameObject.animation.isPlaying)
	    {
	        UIController.instance.DisappearController(gameObject);
	        UIController.instance.AppearController(UIController.instance.m_go_ChangeCheckpointUI);
			isbackUpUI = false;
	    }
	}
	
	/// <summary>
	/// Resends actionEnd every second for as long as m_haveSendActionMessage stays true, so it
	/// stops after a successful reply clears the flag.
	/// </summary>
	private IEnumerator SendGetActionMessage()
	{
        while (m_haveSendActionMessage)
        {
			SendMessage("plan.planHandler.actionEnd", null, OnGetActionMessageResult);
			yield return new WaitForSeconds(1.0f);
		}
		yield return true;
	}

    void OnGetActionMessageResult(Dictionary<string, object> msg)
	{
        // Only code 200 is handled; any other reply leaves the flag set and the coroutine keeps
        // polling.
        if ((int)msg["code"] == 200)
        {
            Dictionary<string, object> data = DictionaryUnity.GetSafeDictionaryValue(msg, "result");
            if (DictionaryUnity.GetSafeIntValue(data, "next") == 0)
            {
                CommonData.m_RecoveryTime = DateTime.MinValue;
            }
            else
            {
                CommonData.m_RecoveryTime = MathHalper.ConverTimestampToTime(DictionaryUnity.GetSafeIntValue(data, "next"));
            }
            // The server's energy count replaces the local one.
            CommonData.m_PlayerInfo.iAction = DictionaryUnity.GetSafeIntValue(data, "act_now");
            m_lab_EnergyNum.text = CommonData.m_PlayerInfo.iAction.ToString();
			m_haveSendActionMessage = false;
			StopCoroutine(SendGetActionMessage());
        }
	}
	#endregion
}
