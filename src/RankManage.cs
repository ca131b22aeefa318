/*
 * Controls the ranking screen. Init shows a waiting view and requests the list under
 * rank.rankHandler.getList. GetRankListHandler stores the reply in CommonData.rankData, fills the
 * group icon, score and the player's own row, then reuses, creates or destroys row objects to
 * match the reply. The back and reward buttons start the close animation and set a flag; Update
 * polls until the animation stops, and only then hides this screen and opens the main or reward
 * screen. ShowPlay(true) fetches data only on the first show after a close, which isPlayAnimation
 * tracks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RankManage : LGSocketMonoBehaviour
{
	GameObject m_go_BackBtn;
	
	GameObject m_go_ItemSelf;          //自己的排名信息
	
	GameObject m_go_RankItemList;
	GameObject m_go_RankItemPrant;
	
	GameObject m_go_GroupIcon;
	UISprite m_spr_GroupIcon;
	
	GameObject m_go_GroupScore;
	UILabel m_lab_GroupScore;
	
	GameObject m_go_RewardBtn;
	
	bool isbackUpUI = false;
	bool isGotoNextUI = false;
	/// <summary>
	/// Row objects currently under the list grid, in display order; index i shows the i-th entry of
	/// the last reply.
	/// </summary>
	public List<GameObject> list_rank = new List<GameObject>();
	
	bool isPlayAnimation = true;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Runs only once the queued close animation has stopped; clearing the flag means the
		// screen switch happens a single time.
		if(isbackUpUI == true && gameObject.animation.isPlaying == false)
		{
			UIController.instance.DisappearController(gameObject);
			UIController.instance.AppearMain();
			UIController.instance.m_go_MainUI.GetComponent<MainUIManager>().Init();
			isbackUpUI = false;
		}
		
		if(isGotoNextUI == true && gameObject.animation.isPlaying == false)
		{
			UIController.instance.DisappearController(gameObject);
			UIController.instance.AppearController(UIController.instance.m_go_RankRewardUI);
			isGotoNextUI = false;
		}
	}
	
	protected override void LGAwake()
	{
		Bind(ref m_go_BackBtn, "LG_Btn_BackBtn");
		m_go_BackBtn.GetComponent<NormalButton>().NormalButtonOnClick = ItemBackBtnFun;	
		
		Bind(ref m_go_ItemSelf, "LG_Go_Item_Self");
		
		// This is a loaded prefab, not a scene object; NGUITools.AddChild clones it under
		// m_go_RankItemList for each new row.
		m_go_RankItemPrant = Resources.Load("Prefabs/UI/Rank/LG_Go_RankItem") as GameObject;
		Bind(ref m_go_RankItemList, "LG_Go_RankItemList");
		
		Bind(ref m_go_GroupIcon, "LG_Spr_GroupIcon");
		m_spr_GroupIcon = m_go_GroupIcon.GetComponent<UISprite>();
		
		Bind(ref m_go_GroupScore, "LG_Labl_GroupScore");
		m_lab_GroupScore = m_go_GroupScore.GetComponent<UILabel>();
		
		Bind(ref m_go_RewardBtn, "LG_Btn_RewardBtn");
		m_go_RewardBtn.GetComponent<NormalButton>().NormalButtonOnClick = ShowRewardFun;
	}
	
	public void ShowPlay(bool flag)
	{
		if(flag == true)
		{
			// Repeated show calls while the screen is open are ignored; only the first call after
			// a close plays the animation and sends a new request.
			if(isPlayAnimation == true)
			{
				gameObject.animation.Play("ShowUIAnimation");
				Init();
				isPlayAnimation = false;
			}
	
		}
		else
		{
			// PlayQueued starts the close animation after any running show animation instead of
			// cutting it off.
			gameObject.animation.PlayQueued("CloseUIAnimation");
			isPlayAnimation = true;
		}
	}
	
	public void ListReset()
	{
		foreach(var variable in list_rank)
		{
			RankItemInfo rankItem = variable.GetComponent<RankItemInfo>();
			rankItem.Init();
		}
	}
	
	public void Init()
	{
		LoadWaitingView.Show();
		m_go_BackBtn.GetComponent<NormalButton>().Reset();
		
		Dictionary<string, System.Object> dict = new Dictionary<string, System.Object>();
		
		SendMessage("rank.rankHandler.getList", dict, GetRankListHandler);
	}
	
	void GetRankListHandler(Dictionary<string, System.Object> msg)
	{
		// A successful reply carries a dictionary under "result". A plain string there is treated
		// as an error: it is logged and the waiting view closed.
		if (DictionaryUnity.GetSafeStringValue(msg, "result") == null)
		{
			Dictionary<string, System.Object> result = DictionaryUnity.GetSafeDictionaryValue(msg, "result");
			LGRankListData rankData = new LGRankListData(result);
			
			CommonData.rankData = rankData;
			
			if(rankData.mineData != null)
			{
				// For example, iFloor 2 gives sprite rank_group_02; the icon and score are set
				// even when the list is empty.
				m_spr_GroupIcon.spriteName = "rank_group_0" + rankData.mineData.iFloor.ToString();
				m_lab_GroupScore.text = rankData.mineData.iPoint.ToString();
			}
			
			// With an empty list, the existing rows and the self row keep what they showed before.
			if(rankData.listRankItems.Count > 0)
			{
				if(rankData.mineData != null)
				{
					RankItemInfo rankItem = m_go_ItemSelf.GetComponent<RankItemInfo>();
					rankItem.isMe = true;
					rankItem.Init(rankData.mineData);
				}
				
				int i = 0;
				foreach(var variable in rankData.listRankItems)
				{
					// Rows are created only when the reply has more entries than existing rows.
					// Surplus old rows are destroyed after this loop.
					if(i > list_rank.Count - 1)
					{
						GameObject go_Rankprant = NGUITools.AddChild(m_go_RankItemList, m_go_RankItemPrant);
						RankItemInfo rankItem = go_Rankprant.GetComponent<RankItemInfo>();
						rankItem.isMe = false;
						list_rank.Add(go_Rankprant);
						rankItem.Init(variable);
					}
					else
					{
						RankItemInfo rankItem = list_rank[i].GetComponent<RankItemInfo>();
						rankItem.isMe = false;
						rankItem.Init(variable);
					}
					
					++i;
				}
				// RemoveAt(i) shifts the next row into index i, so the loop keeps deleting at that
				// index; with 5 rows and 3 entries, it removes rows 3 and 4.
				while(list_rank.Count > i)
				{
					Destroy(list_rank[i]);
					list_rank.RemoveAt(i);
				}
				
				// After rows are added or removed, the grid lays them out again and the scroll
				// view returns to its start.
				m_go_RankItemList.GetComponent<UIGrid>().Reposition();
				m_go_RankItemList.GetComponent<UIScrollView>().ResetPosition();
			}
			LoadWaitingView.Close();
			
		}
		else
		{
			Debug.Log(DictionaryUnity.GetSafeStringValue(msg, "result"));
			LoadWaitingView.Close();
		}
	}
	
	public void ShowRewardFun(GameObject go)
	{
		UnityEngine.Debug.Log("Reward info...");
		
		ShowPlay (false);
		
		isGotoNextUI = true;
	}
	
	public void ItemBackBtnFun(GameObject go)
	{
		UnityEngine.Debug.Log("Back");
		
		ShowPlay (false);
		
		isbackUpUI = true;
	}
}
