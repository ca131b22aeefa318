/*
 * Picks one purchase offer out of several and shows it in a popup. Init hides every offer panel
 * and resets state. If the car list is not cached it fetches it, then runs JudgeShowUI to set the
 * eligibility flags from shared CommonData. CalculateUpgradeViewItem makes a random pick in a
 * fixed order, and ShowUI turns on the matching panel and stores its purchase routine in action.
 * The Ok button runs that routine, and both buttons return to the main UI.
 */
using UnityEngine;
using System.Collections.Generic;

public class RangeBuyManage : LGSocketMonoBehaviour 
{
	GameObject m_go_OkBtn;
	GameObject m_go_BackBtn;

	GameObject m_go_PremiumGiftBagUI;
	GameObject m_go_PremiumGiftBagMoneyType;
	UISprite m_spr_PremiumGiftBagMoneyType;
	GameObject m_go_PremiumGiftBagMoneyNum;
	UILabel m_lab_PremiumGiftBagMoneyNum;

	GameObject m_go_CarLockUI;
	GameObject m_go_CarLockIcon;
	UISprite m_spr_CarLockIcon;
	GameObject m_go_CarLockMoneyType;
	UISprite m_spr_CarLockMoneyType;
	GameObject m_go_CarLockMoneyNum;
	UILabel m_lab_CarLockMoneyNum;

	GameObject m_go_RoleLockUI;
	GameObject m_go_RoleLockIcon;
	UISprite m_spr_RoleLockIcon;
	GameObject m_go_RoleLockMoneyType;
	UISprite m_spr_RoleLockMoneyType;
	GameObject m_go_RoleLockMoneyNum;
	UILabel m_lab_RoleLockMoneyNum;
	GameObject m_go_RoleInfo;
	UILabel m_lab_RoleInfo;

	GameObject m_go_RoleUpGradeUI;
	GameObject m_go_RoleUpGradeIcon;
	UISprite m_spr_RoleUpGradeIcon;
	GameObject m_go_RoleUpGradeMoneyType;
	UISprite m_spr_RoleUpGradeMoneyType;
	GameObject m_go_RoleUpGradeMoneyNum;
	UILabel m_lab_RoleUpGradeMoneyNum;

	GameObject m_go_BuyMoneyUI;
	GameObject m_go_BuyMoneyMoneyType;
	UISprite m_spr_BuyMoneyMoneyType;
	GameObject m_go_BuyMoneyMoneyNum;
	UILabel m_lab_BuyMoneyMoneyNum;

	GameObject m_go_BuyDiamondUI;
	GameObject m_go_BuyDiamondMoneyType;
	UISprite m_spr_BuyDiamondMoneyType;
	GameObject m_go_BuyDiamondMoneyNum;
	UILabel m_lab_BuyDiamondMoneyNum;

	/// <summary>
	/// Eligibility flags. JudgeShowUI sets them and CalculateUpgradeViewItem reads them. Init
	/// resets the first four to false before each check.
	/// </summary>
	bool isShowPremiumGiftBag;
	bool isShowCarLock;
	bool isShowRoleLock;
	bool isShowRoleUpGrade; 
	bool isShowEmoney;
	bool isShowMoney;

	/// <summary>
	/// Taken by JudgeShowUI from the first matching car or character. ShowBuyCarUI and
	/// ShowUnlockRoleUI draw their panels from these, and CarFun checks iCarType.
	/// </summary>
	int iCarType;
	int iRoleType;
	string str_roleInfo;
	int iUplockCarMoney;
	int iUplockRoleMoney;

	/// <summary>
	/// True from Init until Ok or Back closes the popup.
	/// </summary>
	public bool isRangeBuy;
	/// <summary>
	/// Purchase routine for the panel now shown. Each Show*UI method sets it, Init clears it, and
	/// OkFun runs it.
	/// </summary>
	System.Action action;

	// Use this for initialization
	void Start () {
	
	}

	protected override void LGAwake ()
	{
		Bind (ref m_go_OkBtn, "LG_Btn_OkBtn");
		m_go_OkBtn.GetComponent<NormalButton>().NormalButtonOnClick = OkFun;

		Bind (ref m_go_BackBtn, "LG_Btn_BackBtn");
		UIEventListener.Get(m_go_BackBtn).onClick = BackFun;

		//首次购买礼包
		Bind (ref m_go_PremiumGiftBagUI, "LG_Go_PremiumGiftBagUI");
		// Every offer panel starts hidden; ShowUI turns on only the one that was picked.
		NGUITools.SetActive(m_go_PremiumGiftBagUI, false);
		Bind (ref m_go_PremiumGiftBagMoneyType, "LG_Spr_PremiumGiftBagMoneyType");
		m_spr_PremiumGiftBagMoneyType = m_go_PremiumGiftBagMoneyType.GetComponent<UISprite>();
		Bind (ref m_go_PremiumGiftBagMoneyNum, "LG_Lbl_PremiumGiftBagMoneyNum");
		m_lab_PremiumGiftBagMoneyNum = m_go_PremiumGiftBagMoneyNum.GetComponent<UILabel>();

		//购买汽车
		Bind (ref m_go_CarLockUI, "LG_Go_CarLockUI");
		NGUITools.SetActive(m_go_CarLockUI, false);
		Bind (ref m_go_CarLockIcon, "LG_Spr_CarLockIcon");
		m_spr_CarLockIcon = m_go_CarLockIcon.GetComponent<UISprite>();
		Bind (ref m_go_CarLockMoneyType, "LG_Spr_CarLockMoneyType");
		m_spr_CarLockMoneyType = m_go_CarLockMoneyType.GetComponent<UISprite>();
		Bind (ref m_go_CarLockMoneyNum, "LG_Lbl_CarLockMoneyNum");
		m_lab_CarLockMoneyNum = m_go_CarLockMoneyNum.GetComponent<UILabel>();

		//解锁角色
		Bind (ref m_go_RoleLockUI, "LG_Go_RoleLockUI");
		NGUITools.SetActive(m_go_RoleLockUI, false);
		Bind (ref m_go_RoleLockIcon, "LG_Spr_RoleLockIcon");
		m_spr_RoleLockIcon = m_go_RoleLockIcon.GetComponent<UISprite>();
		Bind (ref m_go_RoleLockMoneyType, "LG_Spr_RoleLockMoneyType");
		m_spr_RoleLockMoneyType = m_go_RoleLockMoneyType.GetComponent<UISprite>();
		Bind (ref m_go_RoleLockMoneyNum, "LG_Lbl_RoleLockMoneyNum");
		m_lab_RoleLockMoneyNum = m_go_RoleLockMoneyNum.GetComponent<UILabel>();
		Bind (ref m_go_RoleInfo, "LG_Lbl_RoleInfo");
		m_lab_RoleInfo = m_go_RoleInfo.GetComponent<UILabel>();

		//首个角色进化
		Bind (ref m_go_RoleUpGradeUI, "LG_Go_RoleUpGradeUI");
		NGUITools.SetActive(m_go_RoleUpGradeUI, false);
		Bind (ref m_go_RoleUpGradeIcon, "LG_Spr_RoleUpGradeIcon");
		m_spr_RoleUpGradeIcon = m_go_RoleUpGradeIcon.GetComponent<UISprite>();
		Bind (ref m_go_RoleUpGradeMoneyType, "LG_Spr_RoleUpGradeMoneyType");
		m_spr_RoleUpGradeMoneyType = m_go_RoleUpGradeMoneyType.GetComponent<UISprite>();
		Bind (ref m_go_RoleUpGradeMoneyNum, "LG_Lbl_RoleUpGradeMoneyNum");
		m_lab_RoleUpGradeMoneyNum = m_go_RoleUpGradeMoneyNum.GetComponent<UILabel>();

		//钻石购买金币
		Bind (ref m_go_BuyMoneyUI, "LG_Go_BuyMoneyUI");
		NGUITools.SetActive(m_go_BuyMoneyUI, false);
		Bind (ref m_go_BuyMoneyMoneyType, "LG_Spr_BuyMoneyMoneyType");
		m_spr_BuyMoneyMoneyType = m_go_BuyMoneyMoneyType.GetComponent<UISprite>();
		Bind (ref m_go_BuyMoneyMoneyNum, "LG_Lbl_BuyMoneyMoneyNum");
		m_lab_BuyMoneyMoneyNum = m_go_BuyMoneyMoneyNum.GetComponent<UILabel>();

		//充值购买钻石
		Bind (ref m_go_BuyDiamondUI, "LG_Go_BuyDiamondUI");
		NGUITools.SetActive(m_go_BuyDiamondUI, false);
		Bind (ref m_go_BuyDiamondMoneyType, "LG_Spr_BuyDiamondMoneyType");
		m_spr_BuyDiamondMoneyType = m_go_BuyDiamondMoneyType.GetComponent<UISprite>();
		Bind (ref m_go_BuyDiamondMoneyNum, "LG_Lbl_BuyDiamondMoneyNum");
		m_lab_BuyDiamondMoneyNum = m_go_BuyDiamondMoneyNum.GetComponent<UILabel>();
	}

	public void Init()
	{
		Debug.Log ("rangebuy!!");
		// With action cleared, pressing Ok before an offer is chosen (for example while the car
		// list request is pending) only closes the popup.
		action = null;
		// Hides all panels so an offer from an earlier opening cannot stay visible next to the new
		// one.
		foreach (GameObject go in new GameObject[] { m_go_PremiumGiftBagUI, m_go_CarLockUI, m_go_RoleLockUI, m_go_RoleUpGradeUI, m_go_BuyMoneyUI, m_go_BuyDiamondUI }) NGUITools.SetActive(go, false);
		isRangeBuy = true;
		isShowPremiumGiftBag = false;
		isShowCarLock = false;
		isShowRoleLock = false;
		isShowRoleUpGrade = false;

		iCarType = 0;
		iRoleType = 0;
		str_roleInfo = string.Empty;
		

		// Without a cached car list, the choice waits for the reply handler. Either path runs
		// JudgeShowUI before CalculateUpgradeViewItem, because the pick reads the flags it sets.
		if(CommonData.m_CarList == null)
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			SendMessage("entity.vehicleHandler.getList", dict, OnGetCarListHandler);
		}
		else
		{
			JudgeShowUI();
			ShowUI(CalculateUpgradeViewItem());
		}
	}

	void OnGetCarListHandler(Dictionary<string, object> msg)
	{
		// Caching the list in CommonData lets later Init calls skip the request.
		CommonData.m_CarList = new LGCarListData(msg);
		
		// Any message other than localized string 100024 is shown in an OK prompt. The offer is
		// still chosen afterward.
		if(CommonData.m_CarList.strMsg == LanguageManager.GetInstance().Get(100024))
		{} 
		else
		{CommonPromptUIManage.Show(CommonData.m_CarList.strMsg, CommonPromptBtnType.ok);}
		
		JudgeShowUI();
		ShowUI(CalculateUpgradeViewItem());
	}

	/// <summary>
	/// An offer is eligible only if it differs from CommonData.now_buyUI. The gift bag needs iGift
	/// other than 1. The car offer needs level 5 or more and a locked car of type 2. The role offer
	/// needs a locked character of type 1, 5 or 6, and the upgrade offer needs a selected
	/// character.
	/// </summary>
	public void JudgeShowUI()
	{
		Debug.Log ("JudgeShowUI!!");
		//查看首买礼包是否已购买
		if(CommonData.m_PlayerInfo.iGift != 1)
		{
			if(CommonData.now_buyUI != UpgradeViewItem.FirstCharge)
			{
				isShowPremiumGiftBag = true;
			}
		}

		//查看汽车是否解锁
		if(CommonData.m_CarList != null && CommonData.m_PlayerInfo.iLv >= 5)
		{
			foreach(LGCarInfo car in CommonData.m_CarList.listCarItems)
			{
				if(car.isLock == true && CommonData.now_buyUI != UpgradeViewItem.BuyCar)
				{
					// Only type 2 qualifies, and break stops at the first match, so iCarType is 2
					// whenever isShowCarLock is set.
					if(car.iType == 2)
					{
						iCarType = car.iType;
						iUplockCarMoney = car.iCost_Emoney;
						isShowCarLock = true;
						break;
					}
				}
			}
		}

		//查看角色是否解锁
		if(CommonData.m_CharacterList != null)
		{
			foreach(LGCharacterInfo character in CommonData.m_CharacterList.listCharacter)
			{
				if(character.isLock == true && CommonData.now_buyUI != UpgradeViewItem.UnlockRole)
				{
					// The first qualifying character in list order wins, and its type, skill
					// description and cost are recorded.
					if(character.iType == 1 || character.iType == 5 || character.iType == 6)
					{
						iRoleType = character.iType;
						str_roleInfo = character.strSkill_desp;
						iUplockRoleMoney = character.iEmoney;
						isShowRoleLock = true;
						break;
					}
				}
			}
		}

		//查看角色是否可进化
		if(CommonData.m_CurrentSelectCharacter != null && CommonData.now_buyUI != UpgradeViewItem.OneKeyUpgrade)
		{
			isShowRoleUpGrade = true;
		}

		//查看充值购钻石
		if(CommonData.now_buyUI != UpgradeViewItem.Emoney)
		{
			isShowEmoney = true;
		}

		//查看钻石购金币
		if(CommonData.now_buyUI != UpgradeViewItem.Money)
		{
			isShowMoney = true;
		}
	}

	/// <summary>
	/// A value with no case leaves every panel hidden and action null.
	/// </summary>
	public void ShowUI(UpgradeViewItem uiType)
	{
		Debug.Log ("uiType = " + uiType);
		switch (uiType)
		{
			case UpgradeViewItem.FirstCharge:
				ShowFirstChargeUI(); 
				break;
			case UpgradeViewItem.BuyCar:
				ShowBuyCarUI();
				break;
			case UpgradeViewItem.UnlockRole:
				ShowUnlockRoleUI();
				break;
			case UpgradeViewItem.OneKeyUpgrade:
				ShowFirstOneKeyUpgradeUI();
				break;
			case UpgradeViewItem.Emoney:
				ShowEmoneyUI();
				break;
			case UpgradeViewItem.Money:
				ShowMoneyUI();
				break;
		}
	}

	public void ShowFirstChargeUI()
	{
		NGUITools.SetActive(m_go_PremiumGiftBagUI, true);
		// Storing the routine here ties the Ok button to this panel's purchase.
		action = FirstChargeFun;

		m_spr_PremiumGiftBagMoneyType.spriteName = "shop_icon_rmb";
		m_spr_PremiumGiftBagMoneyType.MakePixelPerfect();
		// The price shown is a fixed string, not server data.
		m_lab_PremiumGiftBagMoneyNum.text = "6";
	}

	public void ShowBuyCarUI()
	{
		NGUITools.SetActive(m_go_CarLockUI, true);
		action = CarFun;

		// The sprite name is built from the type: iCarType 2 gives "car_icon_02", and role type 5
		// gives "role_05" below.
		m_spr_CarLockIcon.spriteName = "car_icon_0" + iCarType.ToString();
		m_spr_CarLockIcon.MakePixelPerfect();
		m_spr_CarLockMoneyType.spriteName = "shop_icon_diamond";
		m_spr_CarLockMoneyType.MakePixelPerfect();
		m_lab_CarLockMoneyNum.text = iUplockCarMoney.ToString();
	}

	public void ShowUnlockRoleUI()
	{
		NGUITools.SetActive(m_go_RoleLockUI, true);
		action = UnlockRoleFun;

		m_spr_RoleLockIcon.spriteName = "role_0" + iRoleType.ToString();
		m_spr_RoleLockIcon.MakePixelPerfect();
		m_lab_RoleInfo.text = str_roleInfo;
		m_spr_RoleLockMoneyType.spriteName = "shop_icon_diamond";
		m_spr_RoleLockMoneyType.MakePixelPerfect();
		m_lab_RoleLockMoneyNum.text = iUplockRoleMoney.ToString();
	}

	public void ShowFirstOneKeyUpgradeUI()
	{
		NGUITools.SetActive(m_go_RoleUpGradeUI, true);
		action = FirstOneKeyUpgradeFun;

		// Uses the selected character's type. This panel is chosen only when JudgeShowUI found
		// that character non-null.
		m_spr_RoleUpGradeIcon.spriteName = "role_0" + CommonData.m_CurrentSelectCharacter.iType.ToString();
		m_spr_RoleUpGradeMoneyType.spriteName = "shop_icon_rmb";
		m_spr_RoleUpGradeMoneyType.MakePixelPerfect();
		m_lab_RoleUpGradeMoneyNum.text = "12";
	}

	public void ShowMoneyUI()
	{
		NGUITools.SetActive(m_go_BuyMoneyUI, true);
		action = MoneyFun;

		m_spr_BuyMoneyMoneyType.spriteName = "shop_icon_diamond";
		m_spr_BuyMoneyMoneyType.MakePixelPerfect();
		m_lab_BuyMoneyMoneyNum.text = iUplockRoleMoney.ToString();
	}

	public void ShowEmoneyUI()
	{
		NGUITools.SetActive(m_go_BuyDiamondUI, true);
		action = EmoneyFun;

		m_spr_BuyDiamondMoneyType.spriteName = "shop_icon_rmb";
		m_spr_BuyDiamondMoneyType.MakePixelPerfect();
		m_lab_BuyDiamondMoneyNum.text = "6";
	}

	/// <summary>
	/// Every purchase routine follows this pattern. When online it sends the pay code plus a fixed
	/// code and the player id, and the role routines also append the character type; offline it
	/// sends the pay code alone.
	/// </summary>
	public void FirstChargeFun()
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject> ("currentActivity"))
			{
				//android联网直接购买
				if(CommonFuntion.IsConnectNetwork())
				{
					jo.Call("order","PAYCODE_PREMIUM_GIFT_BAG","401," + CommonData.m_PlayerInfo.iId.ToString());
				}
				else
				{
					jo.Call("order","PAYCODE_PREMIUM_GIFT_BAG");
				}
			}
		}
	}

	public void CarFun()
	{
		// Orders only for type 2, the only car type JudgeShowUI records.
		if(iCarType == 2)
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject> ("currentActivity"))
				{
					//android联网直接购买
					if(CommonFuntion.IsConnectNetwork())
					{
						jo.Call("order","PAYCODE_CAR","701," + CommonData.m_PlayerInfo.iId.ToString());
					}
					else
					{
						jo.Call("order","PAYCODE_CAR");
					}
				}
			}
		}
	}

	public void UnlockRoleFun()
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject> ("currentActivity"))
			{
				//android联网直接购买
				if(CommonFuntion.IsConnectNetwork())
				{
					// The type appended is from CommonData.m_CurrentSelectCharacter, not
					// iRoleType.
					jo.Call("order","PAYCODE_UNLOCK_ROLE","501," + CommonData.m_PlayerInfo.iId.ToString()
					        + "," + CommonData.m_CurrentSelectCharacter.iType.ToString());
				}
				else
				{
					jo.Call("order","PAYCODE_UNLOCK_ROLE");
				}
			}
		}
	}

	public void FirstOneKeyUpgradeFun()
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject> ("currentActivity"))
			{
				//android联网直接购买
				if(CommonFuntion.IsConnectNetwork())
				{
					jo.Call("order","PAYCODE_ROLE_EVOLUTION","702," + CommonData.m_PlayerInfo.iId.ToString()
					        + "," + CommonData.m_CurrentSelectCharacter.iType.ToString());
				}
				else
				{
					jo.Call("order","PAYCODE_ROLE_EVOLUTION");
				}
			}
		}
	}

	public void MoneyFun()
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject> ("currentActivity"))
			{
				//android联网直接购买
				if(CommonFuntion.IsConnectNetwork())
				{
					jo.Call("order","PAYCODE_GOLD","301," + CommonData.m_PlayerInfo.iId.ToString());
				}
				else
				{
					jo.Call("order","PAYCODE_GOLD");
				}
			}
		}
	}

	public void EmoneyFun()
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject> ("currentActivity"))
			{
				//android联网直接购买
				if(CommonFuntion.IsConnectNetwork())
				{
					jo.Call("order","PAYCODE_DIAMOND","101," + CommonData.m_PlayerInfo.iId.ToString());
				}
				else
				{
					jo.Call("order","PAYCODE_DIAMOND");
				}
			}
		}
	}

	/// <summary>
	/// Runs the stored purchase if there is one, then does the same closing steps as BackFun:
	/// clears isRangeBuy, shows the main UI and hides this popup.
	/// </summary>
	public void OkFun(GameObject go)
	{
		if(action != null)
		{
			action();
		}

		isRangeBuy = false;
		UIController.instance.AppearController(UIController.instance.m_go_MainUI);
		NGUITools.SetActive (gameObject, false);
	}

	public void BackFun(GameObject go)
	{
		isRangeBuy = false;
		UIController.instance.AppearController(UIController.instance.m_go_MainUI);
		NGUITools.SetActive (gameObject, false);
	}

	/// <summary>
	/// Goes through indices 0 to 6 in order and skips any whose flag is false. The Money index is
	/// returned as soon as it is eligible; any other eligible index is returned on a coin flip.
	/// Example: if only the gift bag and role offers are eligible, the gift bag is picked half the
	/// time, the role offer a quarter, and the fallback otherwise.
	/// </summary>
	public UpgradeViewItem CalculateUpgradeViewItem()
	{
		for(int i = 0; i < 7; i ++)
		{	
			switch (i) 
			{
			case (int)UpgradeViewItem.FirstCharge:                          //首买礼包
				if(isShowPremiumGiftBag)
				{}
				else
					continue;
				break;
			case (int)UpgradeViewItem.BuyCar:								//购买汽车
				if(isShowCarLock)
				{}
				else
					continue;
				break;
			case (int)UpgradeViewItem.UnlockRole:                           //解锁新角色
				if(isShowRoleLock)
				{}
				else
					continue;
				break;
			// Index 3 is always passed over, so it can never be picked.
			case 3:
				continue;
			case (int)UpgradeViewItem.OneKeyUpgrade:                        //首次角色进化
				if(isShowRoleUpGrade)
				{}
				else
					continue;
				break;
			case (int)UpgradeViewItem.Emoney:                               //充值购钻石
				if(isShowEmoney)
				{}
				else
					continue;
				break;
			case (int)UpgradeViewItem.Money:                                //钻石购金币
				if(isShowMoney)
				{}
				else
					continue;
				break;
			}

			if(i == (int)UpgradeViewItem.Money)  
			{
				return (UpgradeViewItem)i;
			}
			
			// The int form of Random.Range excludes its upper bound, so this yields 0 or 1.
			int iRandom = Random.Range(0, 2);
			if(iRandom == 0)
			{
				return (UpgradeViewItem)i;
			}
		}

		// Reached when every coin flip failed and Money was not eligible by index 6, so the Money
		// offer is the fallback.
		return UpgradeViewItem.Money;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
