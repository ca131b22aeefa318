/*
 * Shows one checkpoint row in one of three states: Lock, Normal or Change. Init stores the data,
 * sets the name sprite and picks a state. An empty condition description means unlocked: the row
 * is Change when its id matches the first entry of CommonData.m_FBInfoList.fbInfoList, and Normal
 * otherwise. Any other description means Lock, with the condition text and unlock cost shown.
 * Buttons forward the row to the change or uplock delegates that the owning panel assigns.
 */
using UnityEngine;

public class CheckpointItemInfo : LGBaseMonoBehaviour {

	private GameObject m_go_bgSprite;
	private GameObject m_go_CheckpointName;
	private UISprite m_spr_CheckpointName;

	private GameObject m_go_Finish;

	private GameObject m_go_Lock;
	private GameObject m_go_LockSprite;
	
	private GameObject m_go_ChangeBtn;
	
	private GameObject m_go_UpLockBtn;
	private GameObject m_go_LockInfo;
	private UILabel m_lab_LockInfo;
	private GameObject m_go_LockMoneyType;
	private UISprite m_spr_LockMoneyType;
	private GameObject m_go_LockMoneyNum;
	private UILabel m_lab_LockMoneyNum;

	/// <summary>
	/// Copied from mydata.iId; the panel matches rows by this value when one is selected.
	/// </summary>
	public int iId;
	/// <summary>
	/// Set only when the row is locked; other states keep the previous value.
	/// </summary>
	public int iUpLockNeedNum;
	
	public ItemState myState;
	
	public LGCheckpointItemData mydata;

	public delegate void OnChangeBtnClick(CheckpointItemInfo info);
	public delegate void OnUpLockBtnClick(CheckpointItemInfo info);

	public OnChangeBtnClick change;
	public OnUpLockBtnClick uplock;
	
	// Use this for initialization
	void Start () {
	
	}
	protected override void LGAwake() {
		Bind (ref m_go_bgSprite, "LG_Spr_bgSprite");
		Bind (ref m_go_CheckpointName, "LG_Spr_CheckpointName");
		m_spr_CheckpointName = m_go_CheckpointName.GetComponent<UISprite>();
		Bind (ref m_go_Finish, "LG_Go_Finish");
		Bind (ref m_go_Lock, "LG_Go_Lock");
		Bind (ref m_go_LockSprite, "LG_Go_LockSprite");
		Bind (ref m_go_UpLockBtn, "LG_Btn_UpLockBtn");
		Bind (ref m_go_ChangeBtn, "LG_Btn_ChangeBtn");
		Bind (ref m_go_LockInfo, "LG_Lbl_LockInfo");
		m_lab_LockInfo = m_go_LockInfo.GetComponent<UILabel> ();
		Bind (ref m_go_LockMoneyType, "LG_Spr_MoneyType");
		m_spr_LockMoneyType = m_go_LockMoneyType.GetComponent<UISprite> ();
		Bind (ref m_go_LockMoneyNum, "LG_Lbl_UpLockNum");
		m_lab_LockMoneyNum = m_go_LockMoneyNum.GetComponent<UILabel> ();
		m_go_UpLockBtn.GetComponent<NormalButton> ().NormalButtonOnClick = UpLockFun;
		m_go_ChangeBtn.GetComponent<NormalButton> ().NormalButtonOnClick = ChangeFun;
	}
	
	/// <summary>
	/// Each state sets all five child objects. Lock shows the overlay and unlock button. Normal
	/// shows only the select button. Change shows only the finish marker, so a selected row offers
	/// no button.
	/// </summary>
	public void ShowItemState(ItemState state)
	{
		myState = state;
		switch(myState)
		{
		case ItemState.Lock:
			NGUITools.SetActive(m_go_Lock, true);
			NGUITools.SetActive(m_go_LockSprite, true);
			NGUITools.SetActive(m_go_Finish, false);
			NGUITools.SetActive(m_go_UpLockBtn, true);
			NGUITools.SetActive(m_go_ChangeBtn, false);
			// Compares the current condition progress with the required count, for example 3 of 5
			// gives false.
			if(mydata.iCondition_now >= mydata.iCondition_num)
			{
				CanUpLookPlay(true);
			}
			else
			{
				CanUpLookPlay(false);
			}
			break;
		case ItemState.Normal:
			NGUITools.SetActive(m_go_Lock, false);
			NGUITools.SetActive(m_go_LockSprite, false);
			NGUITools.SetActive(m_go_Finish, false);
			NGUITools.SetActive(m_go_UpLockBtn, false);
			NGUITools.SetActive(m_go_ChangeBtn, true);
			break;
		case ItemState.Change:
			NGUITools.SetActive(m_go_Lock, false);
			NGUITools.SetActive(m_go_LockSprite, false);
			NGUITools.SetActive(m_go_Finish, true);
			NGUITools.SetActive(m_go_UpLockBtn, false);
			NGUITools.SetActive(m_go_ChangeBtn, false);
			break;
		}
	}
	
	public void Init(LGCheckpointItemData data)
	{
		mydata = data;
		iId = mydata.iId;
		// The id is appended after "check_name_0", so id 3 gives "check_name_03" and id 12 gives
		// "check_name_012".
		m_spr_CheckpointName.spriteName = "check_name_0" + mydata.iId;
		if(mydata.strCondition_dsrp == string.Empty)
		{
			// Needs fbInfoList to have at least one entry; the first entry's id decides which
			// unlocked row starts as selected.
			if(CommonData.m_FBInfoList.fbInfoList[0].iId == mydata.iId )
			{
				ShowItemState(ItemState.Change);
				myState = ItemState.Change;
			}
			else
			{
				ShowItemState(ItemState.Normal);
				myState = ItemState.Normal;
			}
		}
		else
		{
			ShowItemState(ItemState.Lock);
			myState = ItemState.Lock;
			m_lab_LockInfo.text = mydata.strCondition_dsrp;
			iUpLockNeedNum = mydata.iCondition_num;
			// A positive silver price shows the money sprite with that amount; otherwise the
			// diamond sprite is shown with "0".
			if(mydata.iSilver >0 )
			{
				m_spr_LockMoneyType.spriteName = "main_res_money";
				m_lab_LockMoneyNum.text = mydata.iSilver.ToString();
			}
			else
			{
				m_spr_LockMoneyType.spriteName = "main_res_diamond";
				m_lab_LockMoneyNum.text = "0";
			}
		}
	}
	
	public void CanUpLookPlay(bool flag)
	{
	}
	
	public void UpLockFun(GameObject go)
	{
		// The null check makes clicks on rows without a wired delegate do nothing.
		if(uplock != null)
		{
			uplock.Invoke(this);
		}
	}
	
	public void ChangeFun(GameObject go)
	{
		if(change != null)
		{
			change.Invoke(this);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
