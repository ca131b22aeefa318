/*
 * Drives one reward slot of the exchange activity. LGAwake binds the slot's icon, amount label and
 * two state markers. Init fills them from an LGInfo entry and the player's collected count. A tap
 * on the slot passes this instance to the click delegate, and SetShowFinish switches the slot to
 * its finished look after a reward is claimed.
 */
using UnityEngine;

public class ActivityGetItemInfo : LGBaseMonoBehaviour
{
	#region 内部变量
	private GameObject m_go_GetItemIcon = null;
	private UISprite m_spr_GetItemIcon = null;

	private GameObject m_go_NeedItemIcon = null;
	private UISprite m_spr_NeedItemIcon = null;

	private GameObject m_go_GetItemNum = null;
	private UILabel m_lab_GetItemNum = null;

	private GameObject m_go_NeedItemNum = null;
	private UILabel m_lab_NeedItemNum = null;

	private GameObject m_go_CanGetReward = null;

	private	GameObject	m_go_Finish		=	null;
	#endregion

	#region 属性变量
	/// <summary>
	/// Position of this slot. ActivityManage assigns it while collecting the slots LG_Go_GetItem1
	/// to 5.
	/// </summary>
	public	int		iMyNum;
	/// <summary>
	/// Amount shown on the reward label, taken from whichever reward entry Init processed last.
	/// </summary>
	public	int		iGetItemNum;
	public	int		iNeedItemNum;
	
	/// <summary>
	/// The owner sets the click delegate, and ClickItem passes this instance so the owner knows
	/// which slot was tapped.
	/// </summary>
	public delegate void OnClickItem(ActivityGetItemInfo info);
	public OnClickItem click = null;
	#endregion

	#region 内部方法
	#endregion

	#region 重写方法
	void Start()
	{
	}
	
	protected override void LGAwake()
	{
		Bind(ref m_go_GetItemIcon, "LG_Spr_GetItemIcon");
		m_spr_GetItemIcon = m_go_GetItemIcon.GetComponent<UISprite>();

		Bind(ref m_go_NeedItemIcon, "LG_Spr_NeedItemIcon");
		m_spr_NeedItemIcon = m_go_NeedItemIcon.GetComponent<UISprite>();

		Bind(ref m_go_GetItemNum, "LG_Lbl_GetItemNum");
		m_lab_GetItemNum = m_go_GetItemNum.GetComponent<UILabel>();

		Bind(ref m_go_NeedItemNum, "LG_Lbl_NeedItemNum");
		m_lab_NeedItemNum = m_go_NeedItemNum.GetComponent<UILabel>();

		Bind(ref m_go_CanGetReward, "LG_Spr_CanGetReward");
		// Both markers start hidden; Init or SetShowFinish later decides which one appears.
		NGUITools.SetActive(m_go_CanGetReward, false);

		Bind(ref m_go_Finish, "LG_Spr_Finish");
		NGUITools.SetActive(m_go_Finish, false);

		UIEventListener.Get(this.gameObject).onClick = ClickItem;
	}

	void ClickItem(GameObject go)
	{
		if(click != null)
			click(this);
	}
	#endregion

	#region 外部方法
	public void SetShowFinish()
	{
		NGUITools.SetActive(m_go_CanGetReward, false);
		NGUITools.SetActive(m_go_Finish, true);
		// Starts the finished marker at four times its size and shrinks it back to normal over 0.2
		// seconds.
		m_go_Finish.transform.localScale = new Vector3(4f, 4f, 4f);
		TweenScale.Begin(m_go_Finish, 0.2f, new Vector3(1f, 1f, 1f));
	}

	public void Init()
	{
	}
	public void Init(LGInfo data, int count)
	{
		m_lab_NeedItemNum.text = data.iNum.ToString();
		iNeedItemNum = data.iNum;

		// Each reward entry below writes the same icon and label, so when several entries are
		// positive the last one wins. Example: listRewards {5, 0, 0, 25} ends with sprite "100"
		// overwritten by "102" and the label "x25".
		if(data.listRewards.Count >= 1 && data.listRewards[0] > 0)
		{
			m_spr_GetItemIcon.spriteName = "100";
			m_spr_GetItemIcon.MakePixelPerfect();
			m_lab_GetItemNum.text = "x" + data.listRewards[0].ToString();
			iGetItemNum = data.listRewards[0];
		}
		if(data.listRewards.Count >= 2 && data.listRewards[1] > 0)
		{
			// Example: 40000 falls in the middle range and selects "202", and exactly 30000 also
			// selects "202".
			if(data.listRewards[1] < 30000)
			{
				m_spr_GetItemIcon.spriteName = "201";
			}
			else if(data.listRewards[1] >= 30000 && data.listRewards[1] < 50000)
			{
				m_spr_GetItemIcon.spriteName = "202";
			}
			else if(data.listRewards[1] >= 50000)
			{
				m_spr_GetItemIcon.spriteName = "203";
			}
			m_spr_GetItemIcon.MakePixelPerfect();
			m_lab_GetItemNum.text = "x" + data.listRewards[1].ToString();
			iGetItemNum = data.listRewards[1];
		}
		if(data.listRewards.Count >= 3 && data.listRewards[2] > 0)
		{
			m_spr_GetItemIcon.spriteName = "301";
			m_spr_GetItemIcon.MakePixelPerfect();
			m_lab_GetItemNum.text = "x" + data.listRewards[2].ToString();
			iGetItemNum = data.listRewards[2];
		}
		if(data.listRewards.Count >= 4 && data.listRewards[3] > 0)
		{
			// Example: 20 selects "102", and 19 selects "101".
			if(data.listRewards[3] < 20)
			{
				m_spr_GetItemIcon.spriteName = "101";
			}
			else if(data.listRewards[3] >= 20 && data.listRewards[3] < 50)
			{
				m_spr_GetItemIcon.spriteName = "102";
			}
			else if(data.listRewards[3] >= 50)
			{
				m_spr_GetItemIcon.spriteName = "103";
			}
			m_spr_GetItemIcon.MakePixelPerfect();
			m_lab_GetItemNum.text = "x" + data.listRewards[3].ToString();
			iGetItemNum = data.listRewards[3];
		}
		// This entry needs six values: index 4 is used directly as the sprite name and index 5 as
		// the amount. For example, {0,0,0,0,7,3} shows sprite "7" with "x3".
		if(data.listRewards.Count >= 6 && data.listRewards[4] > 0)
		{
			m_spr_GetItemIcon.spriteName = data.listRewards[4].ToString();
			m_spr_GetItemIcon.MakePixelPerfect();
			m_lab_GetItemNum.text = "x" + data.listRewards[5].ToString();
			iGetItemNum = data.listRewards[5];
		}

		// Finished once the exchange count reaches this step; for example, count 3 with iStep 3
		// shows the marker.
		NGUITools.SetActive(m_go_Finish, CommonData.iActivityExchangeCount >= data.iStep);
		// Claimable only for the step right after the last exchange, and only when enough items
		// are collected. Example: count 2, iStep 3, collected 10 and iNum 8 shows the marker.
		NGUITools.SetActive(m_go_CanGetReward, CommonData.iActivityExchangeCount == data.iStep - 1 && count >= data.iNum);
	}
	#endregion

	#region Unity运行函数
	void Update()
	{

	}
	#endregion
}
