/*
 * Runs a role-selection screen: one role entry at a time with its 3D model, a row of page tabs, a
 * lock panel showing unlock conditions and prices, and an outfit panel filled from the server.
 * Init builds the tabs once and calls ShowRole, which reuses or creates a RoleItemInfo entry,
 * clones models of types 1, 5 and 6 from m_list_3D, slides entries and sets every control from the
 * role's lock state. Outfits flow ShowFashionFun, then the getInfo reply in
 * OnGetFashionListHandler, then ChangeFashionFun, which previews the model and picks the buttons;
 * the put-on and unlock buttons send requests whose handlers update CommonData and refresh the
 * screen. now_role, now_info and isShowFashion are shared by all these paths, and LGAwake must
 * have bound the controls before Init or ShowRole runs.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Bind, m_list and the three-argument SendMessage used below are not declared in this class, so
/// they come from LGSocketMonoBehaviour.
/// </summary>
public class RoleItemListManage : LGSocketMonoBehaviour
{
	#region 脚本成员

	#endregion

	#region 脚本属性
	/// <summary>
	/// ShowRole slides this entry out and stops its animation only when it is non-null, so the very
	/// first ShowRole shows its entry with no slide.
	/// </summary>
	private RoleItemInfo m_lastRole;//上一次显示的角色
	private GameObject m_go_TalkWin;
	private GameObject m_go_RoleName;
	private UILabel m_lab_RoleName;
	private GameObject m_go_RoleLv;
	private UILabel m_lab_RoleLv;
	private GameObject m_go_RoleInfo;
	private UILabel m_lab_RoleInfo;
	private GameObject m_go_LockInfoWin;
	private GameObject m_go_UpLockInfo;
	private UILabel m_lab_UpLockInfo;
	private GameObject m_go_UpLockJunDu;
	private UILabel m_lab_UpLockJunDu;
	private GameObject m_go_HuoLabel;
	private GameObject m_go_DiamondIcon;
	private UISprite m_spr_DiamondIcon;
	private GameObject m_go_UpLockNum;
	private UILabel m_lab_UpLockNum;
	private GameObject m_go_UpLockBtn;
	private GameObject m_go_UpLockRoleBtn;
	private GameObject m_go_PageList;
	private GameObject m_go_PageItemPrant;
	private GameObject m_go_FashionWin;
	private GameObject m_go_FashionBtn;
	private GameObject m_go_FashionBackBtn;
	private GameObject m_go_PutOnBtn;
	private GameObject m_go_UpLockFashionBtn;
	private GameObject m_go_HasPutOnBtn;
	private GameObject m_go_UpLockFashionMoney;
	private GameObject m_go_UpLockFashionMoneyType;
	private UISprite m_spr_UpLockFashionMoneyType;
	private GameObject m_go_UpLockFashionNum;
	private UILabel m_lab_UpLockFashionNum;
	private GameObject m_go_Putting;
	private GameObject m_go_ChangeWin;
	private GameObject m_go_RoleRightBtn;
	private GameObject m_go_RoleLeftBtn;
	private TweenRotation rotation;//换装效果
	private GameObject m_go_UpLockFashionInfo;
	private UILabel m_lab_UpLockFashionInfo;
	private GameObject m_go_NowCarName;
	private UILabel m_lab_NowCarName;
	private GameObject m_go_NowRoleSkillInfo;
	private UILabel m_lab_NowRoleSkillInfo;
	/// <summary>
	/// Outfit slot picked in the outfit panel; null means none picked. PutOnFun and
	/// UpLockFashionFun read now_info.id directly, so they rely on ChangeFashionFun having run
	/// first.
	/// </summary>
	private FashionInfo now_info;
	private int m_fashionResend = 0;	// resends made after a failed outfit list
	private GameObject m_go_CollectItem;
	private GameObject m_go_CollectItemIcon;
	private UISprite m_spr_CollectItemIcon;
	private GameObject m_go_CollectItemNum;
	private UILabel m_lab_CollectItemNum;
	private GameObject m_go_FashionCollectItem;
	private GameObject m_go_FashionCollectItemIcon;
	private UISprite m_spr_FashionCollectItemIcon;
	private GameObject m_go_FashionCollectItemNum;
	private UILabel m_lab_FashionCollectItemNum;
	/// <summary>
	/// ShowRole reads this to decide whether to reopen or close the outfit panel when the role
	/// changes; the locked-role branch sets it back to true after CloseFashionFun so the panel
	/// returns once an unlocked role is shown.
	/// </summary>
	public bool isShowFashion;//当前是否显示时装里列表
	/// <summary>
	/// When true, ShowRole slides only the old and new entries along opposite vertical paths and
	/// then clears it; when false, every entry is tweened.
	/// </summary>
	public bool isListMove;//角色列表是否移动
	/// <summary>
	/// Set by ShowFashionFun when it starts the 360-degree turn, so CloseFashionFun plays the
	/// return turn once and not on every close.
	/// </summary>
	private bool isPlayRotation = false;
	#region 单个角色列表数据
	/// <summary>
	/// Holds one RoleItemInfo per role type, created the first time ShowRole meets that type and
	/// reused afterwards.
	/// </summary>
	public List<RoleItemInfo> list_RoleItem = new List<RoleItemInfo> ();//单个角色列表（可刷新数据）
	/// <summary>
	/// Prefab name loaded from Resources under Prefabs/RoleItems when ShowRole creates a new entry.
	/// </summary>
	public string str_roleName = "LG_Go_RoleItem";
	/// <summary>
	/// Entry currently on screen; the swipe buttons, SelectListResult and the locked branch of
	/// ShowRole call into it, so it must be set by ShowRole before any of them run.
	/// </summary>
	private RoleItemInfo now_role;
	#endregion

	#region 3D模型列表
	/// <summary>
	/// Source models whose names must parse as integers, with the value divided by 100 giving the
	/// role type: a model named "503" belongs to type 5. int.Parse throws on any non-numeric name.
	/// </summary>
	public List<GameObject> m_list_3D = new List<GameObject>();//获取到的所有角色模型列表（已有模型不会再再获取）
	/// <summary>
	/// Per-type model lists; SelectRoleModelList appends clones to the lists for types 1, 5 and 6,
	/// and the preview and show code look models up here by name.
	/// </summary>
	public List<GameObject> m_list_role1 = new List<GameObject>();
	public List<GameObject> m_list_role2 = new List<GameObject>();
	public List<GameObject> m_list_role3 = new List<GameObject>();
	public List<GameObject> m_list_role4 = new List<GameObject>();
	public List<GameObject> m_list_role5 = new List<GameObject>();
	public List<GameObject> m_list_role6 = new List<GameObject>();
	/// <summary>
	/// Outfit slots in the order their names were found by LGAwake; OnGetFashionListHandler fills
	/// them from index 0.
	/// </summary>
	public List<FashionInfo> m_list_fashion = new List<FashionInfo>();//时装列表
	#endregion

	#region 角色底部页签列表数据
	/// <summary>
	/// One tab per character, added by Init and highlighted by ShowRole to match the shown type.
	/// </summary>
	private List<PageItemInfo> m_list_page = new List<PageItemInfo>();//页签列表
	/// <summary>
	/// Init does its work only while this is true and then clears it, so tabs are built once per
	/// instance unless it is set back from outside.
	/// </summary>
	public bool isResetPage = true;//是否还没有初始化
	#endregion
	#endregion

	#region 系统方法
	
	// Use this for initialization
	void Start ()
	{
		
	}
 
	/// <summary>
	/// 绑定控件
	/// </summary>
	protected override void LGAwake ()
	{
		// Each GetComponent call right after a Bind reads the object Bind just assigned, so every
		// named child must exist for the lookups below to succeed.
		Bind (ref m_go_TalkWin, "LG_Go_TalkWin");
		Bind (ref m_go_RoleName, "LG_Lbl_ReloName");
		m_lab_RoleName = m_go_RoleName.GetComponent<UILabel>();
		Bind (ref m_go_RoleLv, "LG_Lbl_ReloLv");
		m_lab_RoleLv = m_go_RoleLv.GetComponent<UILabel>();
		Bind (ref m_go_RoleInfo, "LG_Lbl_ReloInfo");
		m_lab_RoleInfo = m_go_RoleInfo.GetComponent<UILabel> ();
		Bind (ref m_go_LockInfoWin, "LG_Go_LockInfoWin");
		Bind (ref m_go_UpLockInfo, "LG_Lbl_UpLockInfo");
		m_lab_UpLockInfo = m_go_UpLockInfo.GetComponent<UILabel> ();
		Bind (ref m_go_UpLockJunDu, "LG_Lbl_UpLockJunDu");
		m_lab_UpLockJunDu = m_go_UpLockJunDu.GetComponent<UILabel> ();
		Bind (ref m_go_HuoLabel, "LG_Go_HuoLabel");
		Bind (ref m_go_DiamondIcon, "LG_Spr_DiamondIcon");
		m_spr_DiamondIcon = m_go_DiamondIcon.GetComponent<UISprite> ();
		Bind (ref m_go_UpLockNum, "LG_Lbl_UpLockNum");
		m_lab_UpLockNum = m_go_UpLockNum.GetComponent<UILabel> ();
		Bind (ref m_go_UpLockBtn, "LG_Btn_UpLockBtn");
		Bind (ref m_go_UpLockRoleBtn, "LG_Btn_UpLockRoleBtn");
		// NormalButton controls get their click delegate here, while the two swipe arrows use
		// UIEventListener instead.
		m_go_UpLockRoleBtn.GetComponent<NormalButton> ().NormalButtonOnClick = UpLockRoleFun;
		Bind (ref m_go_FashionWin, "LG_Go_FashionWin");
		NGUITools.SetActive (m_go_FashionWin, false);
		Bind (ref m_go_FashionBtn, "LG_Btn_FashionBtn");
		m_go_FashionBtn.GetComponent<NormalButton> ().NormalButtonOnClick = ShowFashionFun;
		Bind (ref m_go_FashionBackBtn, "LG_Btn_FashionBackBtn");
		m_go_FashionBackBtn.GetComponent<NormalButton> ().NormalButtonOnClick = CloseFashionFun;
		NGUITools.SetActive (m_go_FashionBackBtn, false);
		Bind (ref m_go_PutOnBtn, "LG_Btn_PutOnBtn");
		m_go_PutOnBtn.GetComponent<NormalButton> ().NormalButtonOnClick = PutOnFun;
		Bind (ref m_go_UpLockFashionBtn, "LG_Btn_UpLockFashionBtn");
		m_go_UpLockFashionBtn.GetComponent<NormalButton> ().NormalButtonOnClick = UpLockFashionFun;
		Bind (ref m_go_HasPutOnBtn, "LG_Btn_HasPutOnBtn");
		Bind (ref m_go_UpLockFashionMoney, "LG_Go_UpLockFashionMoney");
		Bind (ref m_go_UpLockFashionMoneyType, "LG_Spr_UpLockFashionMoneyType");
		m_spr_UpLockFashionMoneyType = m_go_UpLockFashionMoneyType.GetComponent<UISprite> ();
		Bind (ref m_go_UpLockFashionNum, "LG_Lbl_UpLockFashionMoneyNum");
		m_lab_UpLockFashionNum = m_go_UpLockFashionNum.GetComponent<UILabel> ();
		Bind (ref m_go_Putting, "LG_Spr_Putting");
		NGUITools.SetActive (m_go_Putting, false);
		Bind (ref m_go_ChangeWin, "LG_Go_ChangeWin");
		Bind (ref m_go_RoleRightBtn, "LG_Btn_RoleRight");
		Bind (ref m_go_RoleLeftBtn, "LG_Btn_RoleLeft");
		UIEventListener.Get (m_go_RoleRightBtn).onClick = RoleRightFun;
		UIEventListener.Get (m_go_RoleLeftBtn).onClick = RoleLeftFun;
		Bind (ref m_go_UpLockFashionInfo, "LG_Lbl_UpLockFashionInfo");
		m_lab_UpLockFashionInfo = m_go_UpLockFashionInfo.GetComponent<UILabel> ();
		Bind (ref m_go_NowCarName, "LG_Lbl_CarNowInfo");
		m_lab_NowCarName = m_go_NowCarName.GetComponent<UILabel> ();
		Bind (ref m_go_NowRoleSkillInfo, "LG_Lbl_SkillInfo");
		m_lab_NowRoleSkillInfo = m_go_NowRoleSkillInfo.GetComponent<UILabel> ();
		Bind (ref m_go_CollectItem, "LG_Go_CollectItem");
		Bind (ref m_go_CollectItemIcon, "LG_Spr_CollectItemIcon");
		m_spr_CollectItemIcon = m_go_CollectItemIcon.GetComponent<UISprite> ();
		Bind (ref m_go_CollectItemNum,"LG_Lbl_CollectItemNum");
		m_lab_CollectItemNum = m_go_CollectItemNum.GetComponent<UILabel> ();
		Bind (ref m_go_FashionCollectItem, "LG_Go_FashionCollectItem");
		NGUITools.SetActive (m_go_FashionCollectItem, false);
		Bind (ref m_go_FashionCollectItemIcon, "LG_Spr_FashionCollectItemIcon");
		m_spr_FashionCollectItemIcon = m_go_FashionCollectItemIcon.GetComponent<UISprite> ();
		Bind (ref m_go_FashionCollectItemNum, "LG_Lbl_FashionCollectItemNum");
		m_lab_FashionCollectItemNum = m_go_FashionCollectItemNum.GetComponent<UILabel> ();
		//绑定时装
		int i = 0;
		// index only grows on a match, so slots are collected in name order LG_Go_FashionItem0, 1,
		// 2 and so on, whatever their order in m_list; with Item1 listed before Item0, the first
		// pass takes Item0 and the second takes Item1. Six passes are made in all.
		int index = 0;
		for (; i<6; i++) {
			foreach (GameObject go in m_list) {
				if(go.name == "LG_Go_FashionItem"+index.ToString()){
					m_list_fashion.Add(go.GetComponent<FashionInfo>());
					go.GetComponent<FashionInfo>().click = ChangeFashionFun;
					index++;
				}
			}
		}
		//绑定页签
		Bind (ref m_go_PageList, "LG_Go_PageList");
		// The tab prefab is only loaded here; Init instantiates it under m_go_PageList for each
		// character.
		m_go_PageItemPrant = Resources.Load ("Prefabs/RoleItems/LG_Go_PageItem") as GameObject;
	}

	/// <summary>
	/// 角色右滑
	/// </summary>
	void RoleRightFun (GameObject go)
	{
		// Swiping is forwarded to the entry on screen, so the arrows need ShowRole to have set
		// now_role.
		now_role.RoleRightFun ();
	}

	/// <summary>
	/// 角色左滑
	/// </summary>
	void RoleLeftFun (GameObject go)
	{
		now_role.RoleLeftFun ();
	}

	/// <summary>
	/// 显示列表中与编号对应的模型
	/// </summary>
	void SelectListResult (List<GameObject> list, int tex)
	{
		// Shows the model whose name equals tex, hides the rest and hands the shown one to
		// now_role. With models "101" and "102" and tex 102, "102" is shown and "101" hidden. With
		// no match, all are hidden and the first is shown instead; an empty list changes nothing.
		bool isPut = false;
		if (list.Count > 0) {	
			foreach (GameObject go in list) {
				if (go.name == tex.ToString ()) {
					NGUITools.SetActive (go, true);
					now_role.Set3DModel (go);
					isPut = true;
				} else {
					NGUITools.SetActive (go, false);
				}
			}
			if (!isPut) {
				NGUITools.SetActive (list [0], true);
				now_role.Set3DModel (list [0]);
			}
		}
	}

	/// <summary>
	/// 选中并预览时装
	/// </summary>
	void ChangeFashionFun (FashionInfo info)
	{
		// The pick is stored before the model is switched so PutOnFun and UpLockFashionFun act on
		// this slot. Only types 1, 5 and 6 get a model preview; other types keep their current
		// model.
		now_info = info;
		switch (CommonData.m_CurrentSelectCharacter.iType) {
		case 1:
			SelectListResult (m_list_role1, info.id);
			break;
		case 5:
			SelectListResult (m_list_role5, info.id);
			break;
		case 6:
			SelectListResult (m_list_role6, info.id);
			break;
		}
		// Slots are matched by GameObject name, so exactly the picked slot is marked selected and
		// every other slot is cleared.
		foreach (FashionInfo Info in m_list_fashion) {
			if(Info.gameObject.name == info.gameObject.name){
				Info.SetFashionState(true);
			}else{
				Info.SetFashionState(false);
			}
		}
		//设置选中时装的状态
		switch (info.state) {
		case FashionState.locked:
			NGUITools.SetActive(m_go_Putting,true);
			NGUITools.SetActive (m_go_PutOnBtn, false);
			NGUITools.SetActive (m_go_UpLockFashionBtn, true);
			NGUITools.SetActive (m_go_HasPutOnBtn, false);
			switch (info.upLockType){
			case UpLockFashionType.collect:
				NGUITools.SetActive(m_go_FashionCollectItem,true);
				NGUITools.SetActive(m_go_UpLockFashionMoney,false);
				NGUITools.SetActive(m_go_UpLockFashionInfo,false);
				// The collect icon uses a sprite named after the role type number, and the label
				// reads owned/needed, e.g. 3 of 10 gives "3/10" in red.
				m_spr_FashionCollectItemIcon.spriteName = CommonData.m_CurrentSelectCharacter.iType.ToString();
				m_spr_FashionCollectItemIcon.MakePixelPerfect();
				m_lab_FashionCollectItemNum.text = info.iNowNum.ToString()+"/"+info.iUpLockFashionNeedNum.ToString();
				if(info.iNowNum >= info.iUpLockFashionNeedNum){
					m_lab_FashionCollectItemNum.color = new Color(1,1,1,1);
				}else{
					m_lab_FashionCollectItemNum.color = new Color(1,0,0,1);
				}
				break;
			case UpLockFashionType.silver:
				NGUITools.SetActive(m_go_FashionCollectItem,false);
				NGUITools.SetActive(m_go_UpLockFashionMoney,true);
				NGUITools.SetActive(m_go_UpLockFashionInfo,false);
				m_spr_UpLockFashionMoneyType.spriteName = "main_res_money";
				m_spr_UpLockFashionMoneyType.MakePixelPerfect();
				m_lab_UpLockFashionNum.text = info.iUpLockFashionNeedNum.ToString();
				if( CommonData.m_PlayerInfo.iSilver >= info.iUpLockFashionNeedNum){
					m_lab_UpLockFashionNum.color = new Color(1,1,1,1);
				}else{
					m_lab_UpLockFashionNum.color = new Color(1,0,0,1);
				}
				break;
			case UpLockFashionType.money:
				NGUITools.SetActive(m_go_FashionCollectItem,false);
				NGUITools.SetActive(m_go_UpLockFashionMoney,true);
				NGUITools.SetActive(m_go_UpLockFashionInfo,false);
				m_spr_UpLockFashionMoneyType.spriteName = "main_res_diamond";
				m_spr_UpLockFashionMoneyType.MakePixelPerfect();
				m_lab_UpLockFashionNum.text = info.iUpLockFashionNeedNum.ToString();
				if( CommonData.m_PlayerInfo.iEmoney >= info.iUpLockFashionNeedNum){
					m_lab_UpLockFashionNum.color = new Color(1,1,1,1);
				}else{
					m_lab_UpLockFashionNum.color = new Color(1,0,0,1);
				}
				// Outfit id 501 replaces the diamond sprite and amount with the shop_icon_rmb
				// sprite and a fixed "12" label that is always white; UpLockFashionFun sends this
				// id to the Android purchase call instead of the server.
				if(info.id == 501){
					m_spr_UpLockFashionMoneyType.spriteName = "shop_icon_rmb";
					m_spr_UpLockFashionMoneyType.MakePixelPerfect();
					m_lab_UpLockFashionNum.text = "12" + LanguageManager.GetInstance ().Get (100058);
					m_lab_UpLockFashionNum.color = new Color(1,1,1,1);
				}else{
					m_spr_UpLockFashionMoneyType.spriteName = "main_res_diamond";
					m_spr_UpLockFashionMoneyType.MakePixelPerfect();
					m_lab_UpLockFashionNum.text = info.iUpLockFashionNeedNum.ToString();
					if( CommonData.m_PlayerInfo.iEmoney >= info.iUpLockFashionNeedNum){
						m_lab_UpLockFashionNum.color = new Color(1,1,1,1);
					}else{
						m_lab_UpLockFashionNum.color = new Color(1,0,0,1);
					}
				}
				break;
			}
			break;
		case FashionState.normal:
			NGUITools.SetActive(m_go_FashionCollectItem,false);
			NGUITools.SetActive(m_go_Putting,true);
			NGUITools.SetActive (m_go_PutOnBtn, true);
			NGUITools.SetActive (m_go_UpLockFashionBtn, false);
			NGUITools.SetActive (m_go_HasPutOnBtn, false);
			NGUITools.SetActive (m_go_UpLockFashionMoney, false);
			NGUITools.SetActive (m_go_UpLockFashionInfo, false);
			break;
		case FashionState.puton:
			NGUITools.SetActive(m_go_FashionCollectItem,false);
			NGUITools.SetActive(m_go_Putting,false);
			NGUITools.SetActive (m_go_PutOnBtn, false);
			NGUITools.SetActive (m_go_UpLockFashionBtn, false);
			NGUITools.SetActive (m_go_HasPutOnBtn, true);
			NGUITools.SetActive (m_go_UpLockFashionMoney, false);
			NGUITools.SetActive (m_go_UpLockFashionInfo, false);
			break;
		}
	}
	/// <summary>
	/// 显示时装列表
	/// </summary>
	public void ShowFashionFun (GameObject go)
	{
		// Without a network connection only a prompt is shown and nothing changes. ShowRole and
		// the unlock handlers call this with null to fetch the list again.
		if (CommonFuntion.IsConnectNetwork ()) {
						Debug.Log ("show fashion");
						isPlayRotation = true;
						CommonFuntion.ChangeRotation (m_go_ChangeWin, 0, 1, 0, 360, true, 0.4f);
						isShowFashion = true;
						NGUITools.SetActive (m_go_TalkWin, false);
						NGUITools.SetActive (m_go_FashionBtn, false);
						NGUITools.SetActive (m_go_RoleInfo, false);
						NGUITools.SetActive (m_go_FashionWin, true);
						NGUITools.SetActive (m_go_FashionBackBtn, true);
						// The waiting view opened here is closed by OnGetFashionListHandler, on
						// success or after its one retry fails.
						LoadWaitingView.Show (false);
						Dictionary<string,object> send = new Dictionary<string, object>();
						send ["type"] = CommonData.m_CurrentSelectCharacter.iType;
						SendMessage ("entity.clothesHandler.getInfo", send, OnGetFashionListHandler);
				} else {
						CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200008),CommonPromptBtnType.ok);
				}
	}

	private void OnGetFashionListHandler (Dictionary<string,object> msg)
	{
		// A reply counts as success only when its msg text equals the string LanguageManager
		// returns for 100024; the other handlers use the same test.
		string str = DictionaryUnity.GetSafeStringValue (msg, "msg");
		if (str == LanguageManager.GetInstance ().Get (100024)) {
			LGFashionClothesList list = new  LGFashionClothesList (msg);
			// Every slot is hidden first, then one slot per returned entry is shown and filled in
			// order, so slots past the reply's count stay hidden; the reply is expected to hold no
			// more entries than there are slots.
			foreach (FashionInfo info in m_list_fashion) {
				NGUITools.SetActive (info.gameObject, false);
			}
			int index = 0;
			foreach (LGFashionClothesData data in list.listResults) {
				NGUITools.SetActive (m_list_fashion [index].gameObject, true);
				m_list_fashion [index++].Init (data);
			}
			// Keeping an earlier pick lets a refresh after an unlock land on the same outfit; with
			// no pick, the first slot is chosen.
			if (now_info == null) {
				ChangeFashionFun (m_list_fashion [0]);
			} else {
				ChangeFashionFun (now_info);
			}
			m_fashionResend = 0;
			LoadWaitingView.Close ();
		} else if (m_fashionResend++ < 1) {
			// A reply other than the success text resends the same request once with the same
			// handler; a second failure closes the waiting view opened in ShowFashionFun and shows
			// the server's text.
			Dictionary<string,object> send = new Dictionary<string, object>();
			send ["type"] = CommonData.m_CurrentSelectCharacter.iType;
			SendMessage ("entity.clothesHandler.getInfo", send, OnGetFashionListHandler);
		} else {
			m_fashionResend = 0;
			LoadWaitingView.Close ();
			CommonPromptUIManage.Show (str, CommonPromptBtnType.ok);
		}
	}
	/// <summary>
	/// 回到角色列表
	/// </summary>
	void CloseFashionFun (GameObject go)
	{
		// The return turn is played only if ShowFashionFun started a turn, and the flag is cleared
		// so a second close does not repeat it.
		if (isPlayRotation) {
			CommonFuntion.ChangeRotation (m_go_ChangeWin, 0, 0.5f, 0, 0, true, 0.4f);
			isPlayRotation = false;
		}
		isShowFashion = false;
		NGUITools.SetActive (m_go_TalkWin, true);
		NGUITools.SetActive (m_go_FashionBtn, true);
		NGUITools.SetActive (m_go_RoleInfo, true);
		NGUITools.SetActive (m_go_FashionWin, false);
		NGUITools.SetActive (m_go_FashionBackBtn, false);
		NGUITools.SetActive (m_go_Putting, false);
		// Dropping the pick and showing the model named by the role's iTex puts the worn outfit
		// back on screen in place of any preview.
		now_info = null;
		switch (CommonData.m_CurrentSelectCharacter.iType) {
		case 1:
			SelectListResult (m_list_role1, CommonData.m_CurrentSelectCharacter.iTex);
			break;
		case 5:
			SelectListResult (m_list_role5, CommonData.m_CurrentSelectCharacter.iTex);
			break;
		case 6:
			SelectListResult (m_list_role6, CommonData.m_CurrentSelectCharacter.iTex);
			break;
		}
	}
	/// <summary>
	/// 初始化角色页面列表
	/// </summary>
	public void Init ()
	{
		// A tab is added only while there are fewer tabs than characters, so three characters and
		// no tabs give three tabs. Reposition is called after the children are added so UIGrid
		// lays them out, then the saved current role is shown.
		if (isResetPage) {
			//循环获取角色列表信息
			foreach (LGCharacterInfo info in CommonData.m_CharacterList.listCharacter) {
				if (m_list_page.Count < CommonData.m_CharacterList.listCharacter.Count) {
					GameObject obj = NGUITools.AddChild (m_go_PageList, m_go_PageItemPrant);
					PageItemInfo script = obj.GetComponent<PageItemInfo> ();
					if (script != null) {
						script.Init (info.iType, false);
					}
					m_list_page.Add (script);
				}
			}
			m_go_PageList.GetComponent<UIGrid> ().Reposition ();
			//显示当前服务器保存的角色
			ShowRole (CommonData.m_CurrentSelectCharacter, true);
			isResetPage = false;
		}
	}

	public void Init (LGCharacterInfo data)
	{
		if (isResetPage) {
			//循环获取角色列表信息
			foreach (LGCharacterInfo info in CommonData.m_CharacterList.listCharacter) {
				if (m_list_page.Count < CommonData.m_CharacterList.listCharacter.Count) {
					GameObject obj = NGUITools.AddChild (m_go_PageList, m_go_PageItemPrant);
					PageItemInfo script = obj.GetComponent<PageItemInfo> ();
					if (script != null) {
						script.Init (info.iType, false);
					}
					m_list_page.Add (script);
				}
			}
			m_go_PageList.GetComponent<UIGrid> ().Reposition ();
			//显示当前服务器保存的角色
			ShowRole (CommonData.m_CurrentSelectCharacter, true);
			isResetPage = false;
		}
	}

	/// <summary>
	/// 添加模型到模型列表
	/// </summary>
	private void AddRoleModel (int type)
	{
		// Picks the list by CommonData.m_CurrentSelectCharacter.iType and fills it only while it
		// is empty, adding the source models themselves rather than clones; "203" goes to
		// m_list_role2 because 203 / 100 is 2.
		switch (CommonData.m_CurrentSelectCharacter.iType) {
		case 1:
			if (m_list_role1.Count == 0) {
				int index = 0;
				foreach (GameObject go in m_list_3D) {
					if (int.Parse (go.name) / 100 == 1) {
						m_list_role1.Add (go);
					}
					index++;
				}
			}
			break;
		case 2:
			if (m_list_role2.Count == 0) {
				int index = 0;
				foreach (GameObject go in m_list_3D) {
					if (int.Parse (go.name) / 100 == 2) {
						m_list_role2.Add (go);
					}
					index++;
				}
			}
			break;
		case 3:
			if (m_list_role3.Count == 0) {
				int index = 0;
				foreach (GameObject go in m_list_3D) {
					if (int.Parse (go.name) / 100 == 3) {
						m_list_role3.Add (go);
					}
					index++;
				}
			}
			break;
		case 4:
			if (m_list_role4.Count == 0) {
				int index = 0;
				foreach (GameObject go in m_list_3D) {
					if (int.Parse (go.name) / 100 == 4) {
						m_list_role4.Add (go);
					}
					index++;
				}
			}
			break;
		case 5:
			if (m_list_role5.Count == 0) {
				int index = 0;
				foreach (GameObject go in m_list_3D) {
					if (int.Parse (go.name) / 100 == 5) {
						m_list_role5.Add (go);
					}
					index++;
				}
			}
			break;
		case 6:
			if (m_list_role6.Count == 0) {
				int index = 0;
				foreach (GameObject go in m_list_3D) {
					if (int.Parse (go.name) / 100 == 6) {
						m_list_role6.Add (go);
					}
					index++;
				}
			}
			break;
		}
	}
	/// <summary>
	/// 保存模型列表结果
	/// </summary>
	private void AddRole3DList (List<GameObject> list, GameObject model)
	{
		// Names act as keys: a model is appended only if no object with the same name is already
		// in the list, so adding "501" twice leaves one entry.
		bool isAdd = false;
		foreach (GameObject obj in list) {
			if (obj.name == model.name) {
				isAdd = true;
				break;
			}
		}
		if (!isAdd) {
			list.Add (model);
		}
	}
	/// <summary>
	/// 创建该角色的模型并返回当前选中的模型
	/// </summary>
	private GameObject SelectRoleModelList (int type, GameObject roleItem)
	{
		// For types 1, 5 and 6, each source model of that type is cloned under roleItem and
		// appended to that type's list. NGUITools.AddChild resets the child's transform, so scale
		// and rotation are copied back from the source.
		bool result = false;
		GameObject go_result = null;
		switch (type) {
		case 1:
			result = false;
			foreach (GameObject go in m_list_3D) {
				if (int.Parse (go.name) / 100 == 1) {
					if (go.name == CommonData.m_CurrentSelectCharacter.iTex.ToString ()) {
						result = true;
						go_result = go;
					}
					GameObject obj = NGUITools.AddChild (roleItem, go);
					obj.name = go.name;
					obj.transform.localScale = go.transform.localScale;
					obj.transform.localRotation = go.transform.localRotation;
					m_list_role1.Add (obj);
					// go_result first holds the matching source model and is swapped for its
					// clone, so the caller always gets an object parented under roleItem.
					if (go_result == go)
						go_result = obj;
				}
			}
			// When no model matches the current iTex, the first clone is returned instead. When a
			// match exists, its clone is returned. Types other than 1, 5 and 6 get no model and
			// return null.
			if (!result) {
				if (m_list_role1.Count > 0) {
					return m_list_role1 [0];
				}
					return null;
			}
			return go_result;
		case 5:
			result = false;
			foreach (GameObject go in m_list_3D) {
				if (int.Parse (go.name) / 100 == 5) {
					if (go.name == CommonData.m_CurrentSelectCharacter.iTex.ToString ()) {
						result = true;
						go_result = go;
					}
					GameObject obj = NGUITools.AddChild (roleItem, go);
					obj.name = go.name;
					obj.transform.localScale = go.transform.localScale;
					obj.transform.localRotation = go.transform.localRotation;
					m_list_role5.Add (obj);
					if (go_result == go)
						go_result = obj;
				}
			}
			if (!result) {
				if (m_list_role5.Count > 0){
					return  m_list_role5 [0];}
				else
					return null;
			}
			return go_result;
		case 6:
			result = false;
			foreach (GameObject go in m_list_3D) {
				if (int.Parse (go.name) / 100 == 6) {
					if (go.name == CommonData.m_CurrentSelectCharacter.iTex.ToString ()) {
						result = true;
						go_result = go;
					}
					GameObject obj = NGUITools.AddChild (roleItem, go);
					obj.name = go.name;
					obj.transform.localScale = go.transform.localScale;
					obj.transform.localRotation = go.transform.localRotation;
					m_list_role6.Add (obj);
					if (go_result == go)
						go_result = obj;
				}
			}
			if (!result) {
				if (m_list_role6.Count > 0){
					return  m_list_role6 [0];}
				else
					return null;
			}
			return go_result;
		default:
			return null;
		}
	}

	/// <summary>
	/// 显示某一个角色信息（设置为显示，其他设置为隐藏）
	/// </summary>
	public void ShowRole (LGCharacterInfo info, bool isLeft)
	{
		bool isAdd = false;
		RoleItemInfo overRoleInfo = null;
		// Clearing the outfit pick stops one role's preview being carried over to the next role.
		now_info = null;
		// The level text is a format string with one placeholder, filled with "1" for a locked
		// role and with iLv otherwise.
		string lv_info = LanguageManager.GetInstance ().Get (100004);
		//显示角色
		for (int i = 0; i < list_RoleItem.Count; i++) {
			if (list_RoleItem [i].type == info.iType) {
				NGUITools.SetActive (list_RoleItem [i].gameObject, true);
				list_RoleItem [i].Init (info);
				isAdd = true;
				overRoleInfo = list_RoleItem [i];
				now_role = list_RoleItem [i];
			}
		}
		//没有该角色时创建新的角色项
		if (!isAdd) {
			// A new entry is created under this object, and its models are built and passed to
			// Set3DModel before Init runs on it.
			GameObject roleItem = Resources.Load ("Prefabs/RoleItems/" + str_roleName) as GameObject;
			roleItem = NGUITools.AddChild (gameObject, roleItem);
			RoleItemInfo roleItemInfo = roleItem.GetComponent<RoleItemInfo> ();
			GameObject model = SelectRoleModelList (info.iType, roleItem);
			if (model != null) {
				roleItemInfo.Set3DModel (model);
			}
			if (roleItemInfo != null) {
				roleItemInfo.Init (info);
			}
			list_RoleItem.Add (roleItemInfo);
			overRoleInfo = roleItemInfo;
			now_role = roleItemInfo;
		}
		foreach (PageItemInfo itemInfo in m_list_page) {
			if (itemInfo.iPageNum == info.iType) {
				itemInfo.SetPageIcon (true);
			} else {
				itemInfo.SetPageIcon (false);
			}
		}
		//开启动画，选择切入的方向
		if (m_lastRole != null) {
			if (isListMove) {
				if (isLeft) {
					overRoleInfo.transform.localPosition = new Vector3 (1000, 500, 0);
					TweenPosition.Begin (overRoleInfo.gameObject, 0.3f, Vector3.zero);
					TweenPosition.Begin (m_lastRole.gameObject, 0.3f, new Vector3 (1000, -500, 0));
				} else {
					overRoleInfo.transform.localPosition = new Vector3 (1000, -500, 0);
					TweenPosition.Begin (overRoleInfo.gameObject, 0.3f, Vector3.zero);
					TweenPosition.Begin (m_lastRole.gameObject, 0.3f, new Vector3 (1000, 500, 0));
				}
					isListMove = false;
			} else {
				// Without a list move, all entries are tweened: the shown type to the origin and
				// every other entry to (1000, 500).
				foreach (RoleItemInfo item in list_RoleItem) {
					if (item.type == info.iType) {
						TweenPosition.Begin (item.gameObject, 0.3f, Vector3.zero);
					} else {
						TweenPosition.Begin (item.gameObject, 0.3f, new Vector3 (1000, 500, 0));
					}
				}
			}
			overRoleInfo.PlayAnimation ();
			m_lastRole.StopAnimation ();
		}
		m_lastRole = overRoleInfo;
		m_lab_RoleName.text = info.strName;
		// Shows the current car's name, or the text for 100036 when no car is set.
		if(CommonData.now_car != null)
			m_lab_NowCarName.text = CommonData.now_car.strName;
		else
			m_lab_NowCarName.text = LanguageManager.GetInstance().Get(100036);
		m_lab_NowRoleSkillInfo.text = info.strSkill_name;
		//未解锁角色属性
		if (info.isLock) {
			UIController.instance.m_go_MainUI.GetComponent<MainUIManager> ().ShowPlayBtn (false);
			lv_info = string.Format (lv_info, "1");
			NGUITools.SetActive (m_go_LockInfoWin, true);
			// CloseFashionFun clears isShowFashion, so it is set back to true here to have the
			// panel reopen when an unlocked role is shown next.
			if (isShowFashion) {
				CloseFashionFun (null);
				isShowFashion = true;
			} else {
				CloseFashionFun (null);
			}
			//隐藏当前场景的3D角色模型
			switch (info.iType) {
			case 1:
				foreach (GameObject go in m_list_role1) {
					NGUITools.SetActive (go, false);
				}
				break;
			case 5:
				foreach (GameObject go in m_list_role5) {
					NGUITools.SetActive (go, false);
				}
				break;
			case 6:
				foreach (GameObject go in m_list_role6) {
					NGUITools.SetActive (go, false);
				}
				break;
			}
			NGUITools.SetActive (m_go_TalkWin, false);
			NGUITools.SetActive (m_go_RoleLeftBtn, false);
			NGUITools.SetActive (m_go_RoleRightBtn, false);
			NGUITools.SetActive (m_go_FashionBtn, false);
			//未解锁状态提示信息
			if (info.strCondition_type != "emoney") {
				NGUITools.SetActive (m_go_HuoLabel, true);
				if (info.iCondition_num > 0) {
					NGUITools.SetActive (m_go_UpLockInfo, true);
					NGUITools.SetActive (m_go_UpLockJunDu, true);
					string lastResult = LanguageManager.GetInstance ().Get (100008);
					lastResult = string.Format (lastResult, info.iCondition_num_now, info.iCondition_num);
					m_lab_UpLockJunDu.text = lastResult;
					if (info.iCondition_num_now >= info.iCondition_num) {
						m_lab_UpLockJunDu.color = new Color (1, 1, 1, 1);
					} else {
						m_lab_UpLockJunDu.color = new Color (1, 0, 0, 1);
					}
				} else {
					NGUITools.SetActive (m_go_UpLockInfo, false);
					NGUITools.SetActive (m_go_UpLockJunDu, false);
				}
				// The price sprite and label are written twice; the values that remain are the
				// shop_icon_rmb sprite and a white "6" followed by text 100058.
				m_spr_DiamondIcon.spriteName = LanguageManager.GetInstance ().Get (103002);
				m_spr_DiamondIcon.MakePixelPerfect ();
				m_lab_UpLockNum.text = info.iEmoney.ToString ();
				if (CommonData.m_PlayerInfo.iEmoney >= info.iEmoney) {
					m_lab_UpLockNum.color = new Color (1, 1, 1, 1);
				} else {
					m_lab_UpLockNum.color = new Color (1, 0, 0, 1);
				}
				m_spr_DiamondIcon.spriteName = "shop_icon_rmb";
				m_spr_DiamondIcon.MakePixelPerfect ();
				m_lab_UpLockNum.text = "6" + LanguageManager.GetInstance ().Get (100058);
				m_lab_UpLockNum.color = new Color (1, 1, 1, 1);
				// A second condition above zero shows the collect item as owned/needed, white once
				// met and red before.
				if (info.iCondition_num2 > 0) {
					NGUITools.SetActive (m_go_CollectItem, true);
					m_spr_CollectItemIcon.spriteName = info.iType.ToString ();
					m_spr_CollectItemIcon.MakePixelPerfect ();
					m_lab_CollectItemNum.text = info.iCondition_num_now2.ToString () + "/" + info.iCondition_num2.ToString ();
					if (info.iCondition_num_now2 >= info.iCondition_num2) {
						m_lab_CollectItemNum.color = new Color (1, 1, 1, 1);
					} else {
						m_lab_CollectItemNum.color = new Color (1, 0, 0, 1);
					}
				}else {
					NGUITools.SetActive (m_go_CollectItem, false);
				}
			} else {
				NGUITools.SetActive (m_go_HuoLabel, false);
				NGUITools.SetActive (m_go_UpLockJunDu, false);
				m_lab_UpLockNum.text = info.iEmoney.ToString ();
				Debug.Log ("info.iEmoney = " + info.iEmoney);
			}
			m_lab_UpLockInfo.text = info.strCondition_dsrp;
			// Types 1, 5 and 6 get the role unlock button; other types show m_go_UpLockBtn with
			// its collider off, so it cannot be clicked.
			if (info.iType == 1 || info.iType == 5 || info.iType == 6) {
				NGUITools.SetActive(m_go_UpLockRoleBtn,true);
				NGUITools.SetActive(m_go_UpLockBtn,false);
			}else{
				NGUITools.SetActive(m_go_UpLockBtn,true);
				m_go_UpLockBtn.collider.enabled = false;
				NGUITools.SetActive(m_go_UpLockRoleBtn,false);
			}
			now_role.ResetModel ();
		} else {
			//只显示当前角色所穿的3D模型
			switch (info.iType) {
			case 1:
				foreach (GameObject go in m_list_role1) {
					if (go.name == info.iTex.ToString ()) {
						NGUITools.SetActive (go, true);
					} else {
						NGUITools.SetActive (go, false);
					}
				}
				break;
			case 5:
				foreach (GameObject go in m_list_role5) {
					if (go.name == info.iTex.ToString ()) {
						NGUITools.SetActive (go, true);
					} else {
						NGUITools.SetActive (go, false);
					}
				}
				break;
			case 6:
				foreach (GameObject go in m_list_role6) {
					if (go.name == info.iTex.ToString ()) {
						NGUITools.SetActive (go, true);
					} else {
						NGUITools.SetActive (go, false);
					}
				}
				break;
			}
			UIController.instance.m_go_MainUI.GetComponent<MainUIManager> ().ShowPlayBtn (true);
			NGUITools.SetActive (m_go_HuoLabel, false);
			NGUITools.SetActive (m_go_LockInfoWin, false);
			// If the outfit panel was open, it is refetched for the new role through
			// ShowFashionFun, which needs a network connection.
			if (isShowFashion) {
				ShowFashionFun (null);
				NGUITools.SetActive (m_go_TalkWin, false);
				NGUITools.SetActive (m_go_RoleLeftBtn, true);
				NGUITools.SetActive (m_go_RoleRightBtn, true);
				NGUITools.SetActive (m_go_FashionBtn, false);
			} else {
				CloseFashionFun (null);
				NGUITools.SetActive (m_go_TalkWin, true);
				NGUITools.SetActive (m_go_RoleLeftBtn, true);
				NGUITools.SetActive (m_go_RoleRightBtn, true);
				NGUITools.SetActive (m_go_FashionBtn, true);
			}
			lv_info = string.Format (lv_info, info.iLv.ToString ());
		}
		m_lab_RoleLv.text = lv_info;
		m_lab_RoleInfo.text = info.strSkill_desp;
	}

	/// <summary>
	/// 显示某一个角色信息（设置为显示，其他设置为隐藏）
	/// </summary>
	public void ShowRole (LGCharacterInfo info)
	{
		// Lighter refresh used after an unlock: it re-initialises an existing entry and updates
		// labels and tabs, but creates no entry, plays no slide, leaves the car label alone and
		// keeps now_info.
		string lv_info = LanguageManager.GetInstance ().Get (100004);
		m_lab_RoleName.text = info.strName;
		m_lab_NowRoleSkillInfo.text = info.strSkill_name;
		//显示数值
		for (int i = 0; i < list_RoleItem.Count; i++) {
			if (list_RoleItem [i].type == info.iType) {
				list_RoleItem [i].Init (info);
				now_role = list_RoleItem [i];
			}
		}
		//更新角色页签选中状态
		foreach (PageItemInfo itemInfo in m_list_page) {
			if (itemInfo.iPageNum == info.iType) {
				itemInfo.SetPageIcon (true);
			} else {
				itemInfo.SetPageIcon (false);
			}
		}
		//未解锁角色属性
		if (info.isLock) {
			UIController.instance.m_go_MainUI.GetComponent<MainUIManager> ().ShowPlayBtn (false);
			lv_info = string.Format (lv_info, "1");
			NGUITools.SetActive (m_go_LockInfoWin, true);
			if (isShowFashion) {
				CloseFashionFun (null);
				isShowFashion = true;
			} else {
				CloseFashionFun (null);
			}
			//隐藏当前场景的3D角色模型
			switch (info.iType) {
			case 1:
				foreach (GameObject go in m_list_role1) {
					NGUITools.SetActive (go, false);
				}
				break;
			case 5:
				foreach (GameObject go in m_list_role5) {
					NGUITools.SetActive (go, false);
				}
				break;
			case 6:
				foreach (GameObject go in m_list_role6) {
					NGUITools.SetActive (go, false);
				}
				break;
			}
			NGUITools.SetActive (m_go_TalkWin, false);
			NGUITools.SetActive (m_go_RoleLeftBtn, false);
			NGUITools.SetActive (m_go_RoleRightBtn, false);
			NGUITools.SetActive (m_go_FashionBtn, false);
			//未解锁状态提示信息
			if (info.strCondition_type != "emoney") {
				NGUITools.SetActive (m_go_HuoLabel, true);
				if (info.iCondition_num > 0) {
					NGUITools.SetActive (m_go_UpLockInfo, true);
					NGUITools.SetActive (m_go_UpLockJunDu, true);
					string lastResult = LanguageManager.GetInstance ().Get (100008);
					lastResult = string.Format (lastResult, info.iCondition_num_now, info.iCondition_num);
					m_lab_UpLockJunDu.text = lastResult;
					if (info.iCondition_num_now >= info.iCondition_num) {
						m_lab_UpLockJunDu.color = new Color (1, 1, 1, 1);
					} else {
						m_lab_UpLockJunDu.color = new Color (1, 0, 0, 1);
					}
				} else {
					NGUITools.SetActive (m_go_UpLockInfo, false);
					NGUITools.SetActive (m_go_UpLockJunDu, false);
				}
				m_spr_DiamondIcon.spriteName = LanguageManager.GetInstance ().Get (103002);
				m_spr_DiamondIcon.MakePixelPerfect ();
				m_lab_UpLockNum.text = info.iEmoney.ToString ();
				if (CommonData.m_PlayerInfo.iEmoney >= info.iEmoney) {
					m_lab_UpLockNum.color = new Color (1, 1, 1, 1);
				} else {
					m_lab_UpLockNum.color = new Color (1, 0, 0, 1);
				}
				m_spr_DiamondIcon.spriteName = "shop_icon_rmb";
				m_spr_DiamondIcon.MakePixelPerfect ();
				m_lab_UpLockNum.text = "6" + LanguageManager.GetInstance ().Get (100058);
				m_lab_UpLockNum.color = new Color (1, 1, 1, 1);
				if (info.iCondition_num2 > 0) {
					NGUITools.SetActive (m_go_CollectItem, true);
					m_spr_CollectItemIcon.spriteName = info.iType.ToString ();
					m_spr_CollectItemIcon.MakePixelPerfect ();
					m_lab_CollectItemNum.text = info.iCondition_num_now2.ToString () + "/" + info.iCondition_num2.ToString ();
					if (info.iCondition_num_now2 >= info.iCondition_num2) {
						m_lab_CollectItemNum.color = new Color (1, 1, 1, 1);
					} else {
						m_lab_CollectItemNum.color = new Color (1, 0, 0, 1);
					}
				}else {
					NGUITools.SetActive (m_go_CollectItem, false);
				}
			} else {
				NGUITools.SetActive (m_go_HuoLabel, false);
				NGUITools.SetActive (m_go_UpLockJunDu, false);
				m_lab_UpLockNum.text = info.iEmoney.ToString ();
				Debug.Log ("info.iEmoney = " + info.iEmoney);
			}
			m_lab_UpLockInfo.text = info.strCondition_dsrp;
			if (info.iType == 1 || info.iType == 5 || info.iType == 6) {
				NGUITools.SetActive(m_go_UpLockRoleBtn,true);
				NGUITools.SetActive(m_go_UpLockBtn,false);
			}else{
				NGUITools.SetActive(m_go_UpLockBtn,true);
				m_go_UpLockBtn.collider.enabled = false;
				NGUITools.SetActive(m_go_UpLockRoleBtn,false);
			}
			now_role.ResetModel ();
		} else {
			//只显示当前角色所穿的3D模型
			switch (info.iType) {
			case 1:
				foreach (GameObject go in m_list_role1) {
					if (go.name == info.iTex.ToString ()) {
						NGUITools.SetActive (go, true);
					} else {
						NGUITools.SetActive (go, false);
					}
				}
				break;
			case 5:
				foreach (GameObject go in m_list_role5) {
					if (go.name == info.iTex.ToString ()) {
						NGUITools.SetActive (go, true);
					} else {
						NGUITools.SetActive (go, false);
					}
				}
				break;
			case 6:
				foreach (GameObject go in m_list_role6) {
					if (go.name == info.iTex.ToString ()) {
						NGUITools.SetActive (go, true);
					} else {
						NGUITools.SetActive (go, false);
					}
				}
				break;
			}
			UIController.instance.m_go_MainUI.GetComponent<MainUIManager> ().ShowPlayBtn (true);
			NGUITools.SetActive (m_go_HuoLabel, false);
			NGUITools.SetActive (m_go_LockInfoWin, false);
			if (isShowFashion) {
				ShowFashionFun (null);
				NGUITools.SetActive (m_go_TalkWin, false);
				NGUITools.SetActive (m_go_RoleLeftBtn, true);
				NGUITools.SetActive (m_go_RoleRightBtn, true);
				NGUITools.SetActive (m_go_FashionBtn, false);
			} else {
				CloseFashionFun (null);
				NGUITools.SetActive (m_go_TalkWin, true);
				NGUITools.SetActive (m_go_RoleLeftBtn, true);
				NGUITools.SetActive (m_go_RoleRightBtn, true);
				NGUITools.SetActive (m_go_FashionBtn, true);
			}
			lv_info = string.Format (lv_info, info.iLv.ToString ());
		}
		m_lab_RoleLv.text = lv_info;
		m_lab_RoleInfo.text = info.strSkill_desp;
	}

	/// <summary>
	/// 穿戴该时装
	/// </summary>
	void PutOnFun (GameObject go)
	{
		// Sends the role id and the picked outfit id as tex; PutOnFashionHandler applies the
		// result.
		Debug.Log ("put on!!");
		Dictionary<string,object> send = new Dictionary<string, object> ();
		send ["role_id"] = CommonData.m_CurrentSelectCharacter.iId;
		send ["tex"] = now_info.id;
		SendMessage ("entity.clothesHandler.select", send, PutOnFashionHandler);
	}

	void PutOnFashionHandler (Dictionary<string, object> msg)
	{
		// On success the worn outfit id is written to the current character and to its entry in
		// the character list, so later ShowRole calls show the new model.
		string str = DictionaryUnity.GetSafeStringValue (msg, "msg");
		if (str == LanguageManager.GetInstance ().Get (100024)) {
			CommonPromptUIManage.Show (LanguageManager.GetInstance ().Get (100047), CommonPromptBtnType.ok);
			foreach (FashionInfo info in m_list_fashion) {
				if (info.id == now_info.id) {
					CommonData.m_CurrentSelectCharacter.iTex = info.id;
					// The role list's own entry of this type takes it too, as swiping shows from the list.
					foreach (LGCharacterInfo characrte in CommonData.m_CharacterList.listCharacter)
						if (characrte.iType == CommonData.m_CurrentSelectCharacter.iType)
							characrte.iTex = info.id;
					// The worn slot is re-initialised from the updated character and picked again,
					// so its buttons are rebuilt from its new state.
					info.Init (CommonData.m_CurrentSelectCharacter);
					ChangeFashionFun (info);
				} else {
					// Any other slot still marked worn is set back to normal, so at most one slot
					// stays in the puton state.
					if (info.state == FashionState.puton) {
						info.state = FashionState.normal;
					}
				}
			}
		} else {
			CommonPromptUIManage.Show (str, CommonPromptBtnType.ok);
		}
	}
	/// <summary>
	/// 购买该时装
	/// </summary>
	void UpLockFashionFun (GameObject go)
	{
		Debug.Log ("upLock fashion!!");

		// Affordability is checked on the client before sending; pay is 0 for a collect unlock and
		// 1 for silver or diamonds, and a shortfall shows prompt 100053, 100044 or 100042 with no
		// request sent.
		Dictionary<string, object> send = new Dictionary<string, object> ();
		send ["role_id"] = CommonData.m_CurrentSelectCharacter.iId;		
		send ["tex"] = now_info.id;
		switch (now_info.upLockType) {
		case UpLockFashionType.collect:
			if (now_info.iNowNum >= now_info.iUpLockFashionNeedNum) {
				send ["pay"] = 0;
				SendMessage ("entity.clothesHandler.unlock", send, UnlockFashionHandler);	
			} else {
				CommonPromptUIManage.Show (LanguageManager.GetInstance ().Get (100053), CommonPromptBtnType.ok);
			}
				break;
		case UpLockFashionType.silver:
			if (CommonData.m_PlayerInfo.iSilver >= now_info.iUpLockFashionNeedNum) {
				send ["pay"] = 1;
				SendMessage ("entity.clothesHandler.unlock", send, UnlockFashionHandler);	
			} else {
				CommonPromptUIManage.Show (LanguageManager.GetInstance ().Get (100044), CommonPromptBtnType.ok);
			}
				break;
		case UpLockFashionType.money:
			// Outfit 501 goes to the Android activity's order method; when online, a third
			// argument joins 601, the player id and the role id with commas, e.g. player 7 and
			// role 3 give "601,7,3".
			if (now_info.id == 501) {
				using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
						if(CommonFuntion.IsConnectNetwork())
							jo.Call ("order", "PAY_CODE_FASHION_PLACEHOLDER", 601 + "," + CommonData.m_PlayerInfo.iId + "," + CommonData.m_CurrentSelectCharacter.iId);
						else
							jo.Call ("order", "PAY_CODE_FASHION_PLACEHOLDER");
					}
				}
			} else if (CommonData.m_PlayerInfo.iEmoney >= now_info.iUpLockFashionNeedNum) {
				send ["pay"] = 1;
				SendMessage ("entity.clothesHandler.unlock", send, UnlockFashionHandler);	
			} else {
				CommonPromptUIManage.Show (LanguageManager.GetInstance ().Get (100042), CommonPromptBtnType.ok);
			}
				break;
		}
	}

	void UnlockFashionHandler (Dictionary<string, object> msg)
	{
		// On success the resources are refreshed and, if the panel is open, the list is fetched
		// again; now_info is kept, so the reply selects the same outfit with its new state.
		string str = DictionaryUnity.GetSafeStringValue (msg, "msg");
		if (str == LanguageManager.GetInstance ().Get (100024)) {
			CommonPromptUIManage.Show (LanguageManager.GetInstance ().Get (100034), CommonPromptBtnType.ok);
			UIController.instance.UpDataResousce ();
			if (isShowFashion) {
				ShowFashionFun (null);
			}
		} else {
			CommonPromptUIManage.Show (str, CommonPromptBtnType.ok);
		}
	}
	/// <summary>
	/// 购买某个角色
	/// </summary>
	void UpLockRoleFun (GameObject go)
	{
		// Checks run in order: first condition met, then second condition met, then a paid order.
		// Each condition counts only if its requirement is above zero, so 5 of 5 unlocks for free
		// while a requirement of 0 falls through to the next check.
		if (CommonFuntion.IsConnectNetwork ()) {
						Debug.Log ("uplock!!");
						Dictionary<string,object> send = new Dictionary<string, object>();
						send ["type"] = CommonData.m_CurrentSelectCharacter.iType;
						if(CommonData.m_CurrentSelectCharacter.iCondition_num_now >= CommonData.m_CurrentSelectCharacter.iCondition_num && CommonData.m_CurrentSelectCharacter.iCondition_num>0)
						{
							send ["pay"] = 0;
							SendMessage ("entity.roleHandler.unlock", send, UnLockHandler);			 	
						}
						else if(CommonData.m_CurrentSelectCharacter.iCondition_num_now2 >= CommonData.m_CurrentSelectCharacter.iCondition_num2 && CommonData.m_CurrentSelectCharacter.iCondition_num2>0)
						{
							send ["pay"] = 0;
							SendMessage ("entity.roleHandler.unlock", send, UnLockHandler);
						}
						else{
								using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
									using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
										if(CommonFuntion.IsConnectNetwork())
											jo.Call ("order", "PAY_CODE_ROLE_PLACEHOLDER", 501 + "," + CommonData.m_PlayerInfo.iId + "," + CommonData.m_CurrentSelectCharacter.iType);
										else
											jo.Call ("order", "PAY_CODE_ROLE_PLACEHOLDER");
									}
								}
						}
				} else {
						CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200008),CommonPromptBtnType.ok);
				}
	}
	/// <summary>
	/// 处理角色解锁请求
	/// 更新角色的解锁属性
	/// 刷新主界面解锁后的属性信息，解锁该界面上的控件
	/// </summary>
	/// <param name="msg">
	/// 角色解锁请求返回.
	/// </param>
	void UnLockHandler (Dictionary<string, object> msg)
	{
		// The reply's result dictionary updates the character list and rebuilds the current
		// character from it plus the old values, and the type is stored under the PlayerPrefs key
		// now_role_type.
		string str = DictionaryUnity.GetSafeStringValue (msg, "msg");
		if (str == LanguageManager.GetInstance ().Get (100024)) {
			Dictionary<string,object> dic = DictionaryUnity.GetSafeDictionaryValue(msg,"result");
			LGChangeRoleData data = new LGChangeRoleData(dic);
			CommonData.m_CharacterList.UpdateCharacterInfo (data);
			LGCharacterInfo info = CommonData.m_CurrentSelectCharacter;
			CommonData.m_CurrentSelectCharacter = new LGCharacterInfo(data,info);
			PlayerPrefs.SetInt ("now_role_type", CommonData.m_CurrentSelectCharacter.iType);
			// The list entry of the same type gets the new iTex, so swiping back shows the right
			// outfit.
			foreach (LGCharacterInfo characrte in CommonData.m_CharacterList.listCharacter) {
				if (characrte.iType == CommonData.m_CurrentSelectCharacter.iType) {
					characrte.iTex = CommonData.m_CurrentSelectCharacter.iTex;
				}
			}
			foreach (RoleItemInfo item in list_RoleItem) {
				if (item.type == CommonData.m_CurrentSelectCharacter.iType) {
					item.Init (CommonData.m_CurrentSelectCharacter);
				}
			}
			// The one-argument ShowRole is used here, so the screen refreshes in place without a
			// slide.
			ShowRole (CommonData.m_CurrentSelectCharacter);
			UIController.instance.m_go_MainUI.GetComponent<MainUIManager> ().ShowPlayBtn (true);
			UIController.instance.UpDataResousce ();
			if (isShowFashion) {
				ShowFashionFun (null);
			}
		} else {
			CommonPromptUIManage.Show (str, CommonPromptBtnType.ok);
		}
	}
	/// <summary>
	/// 判断当前角色是否解锁
	/// </summary>
	public void SetUpLockInfo (LGCharacterInfo info)
	{
		// Only the lock window, talk window, outfit button, swipe arrows and play button are
		// toggled; models and labels are left as they are.
		if (info.isLock) {
			NGUITools.SetActive (m_go_LockInfoWin, true);
			NGUITools.SetActive (m_go_TalkWin, false);
			NGUITools.SetActive (m_go_FashionBtn, false);
			NGUITools.SetActive (m_go_RoleLeftBtn, false);
			NGUITools.SetActive (m_go_RoleRightBtn, false);
			UIController.instance.m_go_MainUI.GetComponent<MainUIManager> ().ShowPlayBtn (false);
		} else {
			NGUITools.SetActive (m_go_LockInfoWin, false);
			NGUITools.SetActive (m_go_TalkWin, true);
			NGUITools.SetActive (m_go_FashionBtn, true);
			NGUITools.SetActive (m_go_RoleLeftBtn, true);
			NGUITools.SetActive (m_go_RoleRightBtn, true);
			UIController.instance.m_go_MainUI.GetComponent<MainUIManager> ().ShowPlayBtn (true);
		}
	}
	#endregion

	#region 帮助方法
	#endregion

	#region 协议方法
	#endregion

	#region 事件
	#endregion

	#region 系统回调
	// Update is called once per frame
	void Update ()
	{
	}
	#endregion

}
