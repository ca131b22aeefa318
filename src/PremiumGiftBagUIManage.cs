/*
 * Shows a gift bag panel and fills it with server data. On wake it binds the buttons and labels
 * and gathers up to five SendItemInfo reward slots. Init sends a socket request, and the reply
 * handler writes two totals and fills the slots in order. The get button passes a purchase to the
 * Android activity and hides the panel; the back button only hides it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PremiumGiftBagUIManage : LGSocketMonoBehaviour
{
	GameObject m_go_GetBtn;
	GameObject m_go_BackBtn;

	GameObject m_go_TopUpNum;
	UILabel m_lab_TopUpNum;
	GameObject m_go_SendNum;
	UILabel m_lab_SendNum;

	/// <summary>
	/// Reward slots in the order LG_Go_SendItem1 to 5. The reply handler fills them from index 0
	/// upward.
	/// </summary>
	List<SendItemInfo> list_GetItems = new List<SendItemInfo>();
	// Use this for initialization
	void Start () 
	{
	}

	protected override void LGAwake()
	{
		Bind (ref m_go_GetBtn, "LG_Btn_GetBtn");
		m_go_GetBtn.GetComponent<NormalButton>().NormalButtonOnClick = GetFun;

		Bind (ref m_go_BackBtn, "LG_Btn_BackBtn");
		m_go_BackBtn.GetComponent<NormalButton>().NormalButtonOnClick = BackFun;

		Bind (ref m_go_TopUpNum, "LG_Lbl_TopUpNum");
		m_lab_TopUpNum = m_go_TopUpNum.GetComponent<UILabel>();
		Bind (ref m_go_SendNum, "LG_Lbl_SendNum"); 
		m_lab_SendNum = m_go_SendNum.GetComponent<UILabel>();

		// Slot numbers run 1 to 5. A name not found in m_list is skipped, so every later slot
		// moves down one index.
		for (int i = 1; i < 6; i ++)
		{
			foreach(GameObject go in m_list)
			{
				if(go.name == "LG_Go_SendItem" + i.ToString())
				{
					list_GetItems.Add(go.GetComponent<SendItemInfo>());
					go.GetComponent<SendItemInfo>().iMyNum = i;
					break;
				}
			}
		}
	}

	void GetFun(GameObject go)
	{
		// The purchase is handed to the order method of the current Unity Android activity, and
		// the using blocks dispose the Java proxies.
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject> ("currentActivity"))
			{
				//android联网直接购买
				if(CommonFuntion.IsConnectNetwork())
				{
					// Online, a second string made of a fixed code and the player id goes with the
					// pay code; offline, only the pay code is sent.
					jo.Call("order","PAYCODE_PREMIUM_GIFT_BAG","401," + CommonData.m_PlayerInfo.iId.ToString());
				}
				else
				{
					jo.Call("order","PAYCODE_PREMIUM_GIFT_BAG");
				}
			}
		}
		NGUITools.SetActive (gameObject,false);
	}

	void BackFun(GameObject go)
	{
		NGUITools.SetActive (gameObject, false);
	}

	public void Init()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		SendMessage("user.playerHandler.rechargeGift", dict, OnPremiumGiftBagDataHandler);
	}

	/// <summary>
	/// listRewards is read by position: index 0 gives item 100, index 1 picks 201, 202 or 203 by
	/// amount, index 3 picks 101, 102 or 103, index 2 is skipped, and from index 4 on it is read as
	/// id and count pairs.
	/// </summary>
	void OnPremiumGiftBagDataHandler(Dictionary<string, object> msg)
	{
		LGPremiumGiftBagData data = new LGPremiumGiftBagData(DictionaryUnity.GetSafeDictionaryValue(msg, "result"));

		if (data != null)
		{
			m_lab_TopUpNum.text = data.listAdditions[0].ToString();
			m_lab_SendNum.text = data.listAdditions[1].ToString();

			// i is the next free slot, so a missing or zero reward leaves no gap between the slots
			// that are shown.
			int i = 0;
			if(data.listRewards.Count >= 1 && data.listRewards[0] > 0)//钻石
			{
				list_GetItems[i].Init(100, data.listRewards[0]);
				i ++;
			}
			if(data.listRewards.Count >= 2 && data.listRewards[1] > 0)//金币
			{
				// Example: a gold amount of 40000 is not below 30000 but is below 50000, so the
				// slot gets id 202.
				if(data.listRewards[1] < 30000)
				{
					list_GetItems[i].Init(201, data.listRewards[1]);
				}
				else if(data.listRewards[1] < 50000)
				{
					list_GetItems[i].Init(202, data.listRewards[1]);
				}
				else
				{
					list_GetItems[i].Init(203, data.listRewards[1]);
				}
				i ++;
			}
			if(data.listRewards.Count >= 4 && data.listRewards[3] > 0)
			{
				if(data.listRewards[3] < 20)
				{
					list_GetItems[i].Init(101, data.listRewards[3]);
				}
				else if(data.listRewards[3] < 50)
				{
					list_GetItems[i].Init(102, data.listRewards[3]);
				}
				else
				{
					list_GetItems[i].Init(103, data.listRewards[3]);
				}
				i ++;
			}
			// j takes 4, 6 and 8, so it reads the pairs (4,5), (6,7) and (8,9). The check Count >=
			// j + 2 makes sure both the id and the count exist.
			for(int j = 4; j <= 8; j += 2)
			{
				if(data.listRewards.Count >= j + 2 && data.listRewards[j] > 0)
				{
					list_GetItems[i].Init(data.listRewards[j], data.listRewards[j + 1]);
					i ++;
				}
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
