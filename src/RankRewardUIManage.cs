/*
 * Controls the rank reward screen. Init reads the player's group, rank and points from
 * CommonData.rankData, which the ranking screen's list reply fills. It then loads the reward tiers
 * from a local JSON config, sets the progress bar and passes each tier to a RankRewardInfo row.
 * The claim button sends rank.rankHandler.reward and shows a prompt on the reply; the back button
 * closes with an animation, after which Update returns to the ranking screen. ShowPlay uses an
 * isPlayAnimation guard so that Init runs once per opening.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RankRewardUIManage : LGSocketMonoBehaviour {
	
	#region Add UI Component
	/// <summary>
	/// add UI Component
	/// </summary>

	//提示文字
	GameObject m_go_InfoLabel;
	UILabel m_lab_InfoLabel;
	//当前组图片
	GameObject m_go_GroupNowIcon;
	UISprite m_spr_GroupNowIcon;
	//评分进度条
	GameObject m_go_ScoreBar;
	UISprite m_spr_ScoreBar;
	//返回按钮
	GameObject m_go_BackBtn;
	//领取奖励按钮
	GameObject m_go_GetRewardBtn;
	//奖杯数量
	GameObject m_go_Trophy;
	UILabel m_lab_Trophy;
	
	#endregion
	
	/// <summary>
	/// UI Script
	/// </summary>
	int iGroup;     //当前分组
	bool isbackUpUI = false;
	public List<RankRewardInfo> list_groups = new List<RankRewardInfo>();
	
	bool isPlayAnimation = true;
	
	// Use this for initialization
	void Start () {
	
	}
	
	protected override void LGAwake()
	{
		Bind(ref m_go_InfoLabel, "LG_Lbl_Info");
		m_lab_InfoLabel = m_go_InfoLabel.GetComponent<UILabel>();
		
		Bind(ref m_go_GroupNowIcon, "LG_Spr_GroupNowIcon");
		m_spr_GroupNowIcon = m_go_GroupNowIcon.GetComponent<UISprite>();
		
		Bind(ref m_go_ScoreBar, "LG_Go_ScoreBar");
		m_spr_ScoreBar = m_go_ScoreBar.GetComponent<UISprite>();
		
		Bind(ref m_go_BackBtn, "LG_Btn_BackBtn");
		Bind(ref m_go_GetRewardBtn, "LG_Btn_GetRewardBtn");
		
		Bind(ref m_go_Trophy, "LG_Lbl_Trophy");
		m_lab_Trophy = m_go_Trophy.GetComponent<UILabel>();
		
		m_go_BackBtn.GetComponent<NormalButton>().NormalButtonOnClick = BackFun;
		m_go_GetRewardBtn.GetComponent<NormalButton>().NormalButtonOnClick = GetRewardFun;
		
		int rewardNo = 1;
		// Collects LG_Go_Reward1 to LG_Go_Reward5 in number order, one per pass; if one name is
		// missing, rewardNo stops advancing and the rewards after it are not collected either.
		for(int i = 0; i < 5; ++i)
		{
			foreach(var variable in m_list)
			{
				if(variable.name == "LG_Go_Reward"+ rewardNo.ToString())
				{
					list_groups.Add(variable.GetComponent<RankRewardInfo>());
					
					rewardNo++;
					break;
				}
			}
		}
	}
	
	public void ShowPlay(bool flag)
	{
		if(flag == true)
		{
			if(isPlayAnimation == true)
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
	
	public void GetRewardFun(GameObject go)
	{
		UnityEngine.Debug.Log("GetReward...");
		
		LoadWaitingView.Show();
		
		Dictionary<string, System.Object> dict = new Dictionary<string, System.Object>();
		
		SendMessage("rank.rankHandler.reward", dict, OnGetRankRewardHandler);
	}
	
	private void OnGetRankRewardHandler(Dictionary<string, System.Object> msg)
	{
		string message = DictionaryUnity.GetSafeStringValue(msg, "msg");
		
		// Success is told only by matching the reply's msg text against localized string 100024;
		// any other reply gets prompt 100041.
		if(message == LanguageManager.GetInstance().Get(100024))
		{
			LoadWaitingView.Close();
			CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100025), CommonPromptBtnType.ok);
			
			UIController.instance.UpDataResousce();
		}
		else
		{
			LoadWaitingView.Close();
			CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100041), CommonPromptBtnType.ok);
		}
	}
	
	public void BackFun(GameObject go)
	{
		ShowPlay(false);
		
		isbackUpUI = true;
	}
	
	public void Init()
	{
		m_go_BackBtn.GetComponent<NormalButton>().Reset();
		// Requires CommonData.rankData and its mineData to be set. Example: iFloor 3 gives icon
		// rank_reward_group_03.
		iGroup = CommonData.rankData.mineData.iFloor;
		m_lab_InfoLabel.text = LanguageManager.GetInstance().Get(100020);
		m_spr_GroupNowIcon.spriteName = "rank_reward_group_0" + iGroup;
		m_lab_Trophy.text = CommonData.rankData.mineData.iRank.ToString();
		
		// The config file is read and parsed again on every Init.
		Dictionary<string, System.Object> m_allRewards = Json.Deserialize(TxtHelper.ReadTxtFileToString("TxtFiles/RankRewardConfig")) as Dictionary<string, System.Object>;
		LGRankRewardData info = new LGRankRewardData(m_allRewards);
		
		//获取最末尾信息
		float m_float_endNum = (float)info.listRewards[info.listRewards.Count-1].iUpGradeGroupNum;
		
		//单格子对应的分数
		float m_float_singleNum = m_float_endNum / (info.listRewards.Count - 1);
		
		//获取当前所属的区间
		int i = 0;
		// The bar gives each gap between consecutive thresholds an equal share. start ends as the
		// last threshold the points reach, never the final entry, and end is the one after it.
		// Example: with thresholds 0, 100, 300, 600 and 200 points, start is 1 and end is 2. Each
		// gap is 600/3=200 and the rate is (200-100)/(300-100)=0.5, so the fill is (200*1 +
		// 0.5*200)/600 = 0.5.
		int start = 0;
		int end = 0;
		foreach(var variable in info.listRewards)
		{
			if(CommonData.rankData.mineData.iPoint >= variable.iUpGradeGroupNum && (i+1) < info.listRewards.Count)
			{
				start = i;
				end   = i+1;
			}
			++i;
		}
		
		//获取本地奖励包对应的比重
		float m_float_rate = (float)(CommonData.rankData.mineData.iPoint - info.listRewards[start].iUpGradeGroupNum) / 
			(float)(info.listRewards[end].iUpGradeGroupNum - info.listRewards[start].iUpGradeGroupNum);
		
		//获取本地奖励包对应的数值
		float m_float_num = m_float_rate * m_float_singleNum;
		
		//获取当前区间前面区域的数值
		float m_float_OldNum = m_float_singleNum * start;
		
		//改变进度条
		m_spr_ScoreBar.fillAmount = (m_float_OldNum + m_float_num) / m_float_endNum;
		
		//赋值复用条信息
		i = 0;
		// Tier i goes to row i, so the config needs at least as many entries as there are rows;
		// every row compares the same current points with its own threshold.
		foreach(var variable in list_groups)
		{
			variable.Init(info.listRewards[i], CommonData.rankData.mineData.iPoint);
			++i;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Once the close animation has stopped, hides this screen and shows the ranking screen
		// again; clearing the flag makes this happen once.
		if(isbackUpUI == true && gameObject.animation.isPlaying == false)
		{
			UIController.instance.DisappearController(gameObject);
			UIController.instance.AppearController(UIController.instance.m_go_Rank);
			isbackUpUI = false;
		}
	}
}
