/*
 * Runs the reward screen, which has a task tab and an achievement tab. Picking a tab sends a
 * server request, and the response handler rebuilds that tab's rows, reusing row objects it
 * already created. Each tab's badge shows the completed entries it just counted, and the other
 * tab's badge is the shared MainUIManager.rewardCount minus that count. Claiming a row stores
 * claimedItem and menu and sends a reward request; the response removes the row, plays a
 * fly-to-counter animation and lowers rewardCount. Tutorial steps stored in the PlayerPrefs key
 * "NowNewGuideKey" are woven through these handlers, and Update finishes closing the screen once
 * the close animation stops.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardUIManage : LGSocketMonoBehaviour
{
	//UI part

	private GameObject m_go_TaskItemList;
	private GameObject m_go_AchieveItemList;

	private GameObject m_go_TaskItemPrant;
	private GameObject m_go_AchieveItemPrant;

	private GameObject m_go_MenuChange;
	private GameObject m_go_TaskBtn;
	private UILabel m_lab_TaskBtn;
	private GameObject m_go_AchievementBtn;
	private UILabel m_lab_AchievementBtn;

	private GameObject m_go_BackBtn;
	
	private Color color_blue;
	private Color color_yello;
	
	public Vector3 finishRewrad;
	public Vector3 finishTask;

	public Vector3 click_back;
	
	public List<GameObject> m_list_TaskList = new List<GameObject>(); 
	public List<GameObject> m_list_AchieveList = new List<GameObject>();	
	
	/// <summary>
	/// True while the screen is hidden. It stops ShowPlay(true) from replaying the show animation
	/// and re-running Init while the screen is already open.
	/// </summary>
	private bool isPlayAnimation = true;
	
	/// <summary>
	/// Set by BackFun; Update swaps back to the main UI only after the close animation has finished
	/// playing.
	/// </summary>
	private bool isbackUpUI;
	
	private GameObject m_go_TaskNum;
	private GameObject m_go_TaskNumLabel;
	private UILabel m_lab_TaskNumLabel;
	
	private GameObject m_go_AchieveNum;
	private GameObject m_go_AchieveNumLabel;
	private UILabel m_lab_AchieveNumLabel;
	
	/// <summary>
	/// Completed-but-unclaimed counts for the two badges; each response handler recomputes one of
	/// them and derives the other from rewardCount.
	/// </summary>
	private int taskCount;
	private int achieveCount;
	
	private GameObject m_go_TaskAdd;
	private GameObject m_go_FinishNum;
	private UILabel m_lab_FinishNum;
	private GameObject m_go_ScoreAddNum;
	private UILabel m_lab_ScoreAddNum;
	private GameObject m_go_TaskFinishBar;
	private UISprite m_spr_TaskFinishBar;
	
	public List<CountItemInfo> m_list_CountList = new List<CountItemInfo>();

	/// <summary>
	/// Number of finished tasks that fills the progress bar.
	/// </summary>
	private int iTaskNumMax = 30;
	
	/// <summary>
	/// Shared text for the prompts: the reward message built on claim, or the share result in
	/// Update.
	/// </summary>
	private string prompt = string.Empty;

	public GameObject m_go_GetRewardTX;

	private GameObject m_go_ItemIconAnimation;
	private UISprite m_spr_ItemIconAnimation;

	public GameObject m_go_FlyMask;
	
	private Vector3 moneyPosition;
	private Vector3 emoneyPosition;
	private Vector3 otherPosition;

	void Start ()
	{
	}
	
	protected override void LGAwake()
	{
		Bind(ref m_go_TaskItemList, "LG_Go_TaskItemList");
		Bind(ref m_go_AchieveItemList, "LG_Go_AchieveItemList");
		// Both loads use the same prefab path, so achievement rows are built from the task-row
		// prefab.
		m_go_TaskItemPrant = Resources.Load("Prefabs/UI/RewardUI/LG_Go_TaskItem") as GameObject;
		m_go_AchieveItemPrant = Resources.Load("Prefabs/UI/RewardUI/LG_Go_TaskItem") as GameObject;
		
		Bind(ref m_go_MenuChange, "LG_Spr_MenuChange");
		Bind(ref m_go_TaskBtn, "LG_Lbl_Task");
		m_lab_TaskBtn = m_go_TaskBtn.GetComponent<UILabel>();
		UIEventListener.Get(m_go_TaskBtn).onClick = ChangeMenuFun;
		// The task label's starting effect color becomes the "selected" color and the achievement
		// label's becomes "unselected"; switching tabs swaps these two values between the labels.
		color_yello = m_lab_TaskBtn.effectColor;
		Bind(ref m_go_AchievementBtn, "LG_Lbl_Achievement");
		m_lab_AchievementBtn = m_go_AchievementBtn.GetComponent<UILabel>();
		UIEventListener.Get(m_go_AchievementBtn).onClick = ChangeMenuFun;
		color_blue = m_lab_AchievementBtn.effectColor;
		
		
		Bind(ref m_go_BackBtn, "LG_Btn_BackBtn");
		m_go_BackBtn.GetComponent<NormalButton>().NormalButtonOnClick = BackFun;
		
		
		Bind(ref m_go_TaskNum, "LG_Go_TaskNum");
		Bind(ref m_go_TaskNumLabel, "LG_Lbl_TaskNum");
		m_lab_TaskNumLabel = m_go_TaskNumLabel.GetComponent<UILabel>();
		Bind(ref m_go_AchieveNum, "LG_Go_AchieveNum");
		Bind(ref m_go_AchieveNumLabel, "LG_Lbl_AchieveNum");
		m_lab_AchieveNumLabel = m_go_AchieveNumLabel.GetComponent<UILabel>();
		
		// Screen positions passed to the tutorial highlights: finishTask is the first task row's
		// claim spot and click_back is the back button.
		finishRewrad = new Vector3(300,440,0);
		finishTask = new Vector3(300,40,0);
		click_back = new Vector3(-380,-780,0);
		
		Bind(ref m_go_TaskAdd, "LG_Go_TaskAdd");
		NGUITools.SetActive(m_go_TaskAdd,false);
		Bind(ref m_go_FinishNum, "LG_Lbl_FinishNum");
		m_lab_FinishNum = m_go_FinishNum.GetComponent<UILabel>();
		Bind(ref m_go_ScoreAddNum, "LG_Lbl_ScoreAddNum");
		m_lab_ScoreAddNum = m_go_ScoreAddNum.GetComponent<UILabel>();
		Bind(ref m_go_TaskFinishBar, "LG_Spr_TaskFinishBar");
		m_spr_TaskFinishBar = m_go_TaskFinishBar.GetComponent<UISprite>();
		
		// Count items are added only in consecutive name order. If m_list held LG_Go_CountItem2
		// before LG_Go_CountItem1, item 2 would be skipped, because itempNum is still 1 when it is
		// reached.
		int itempNum = 1;
		foreach(GameObject itemp in m_list)
		{
			if(itemp.name == "LG_Go_CountItem" + itempNum.ToString())
			{
				m_list_CountList.Add(itemp.GetComponent<CountItemInfo>());
				itemp.GetComponent<CountItemInfo>().iMyNum = itempNum;
				itempNum++;
			}
		}
		
		
		
		
		
		Bind(ref m_go_ItemIconAnimation, "LG_Spr_ItemIconAnimation");
		if(m_go_ItemIconAnimation!=null)
		{
			m_spr_ItemIconAnimation = m_go_ItemIconAnimation.GetComponent<UISprite>();
		}
		NGUITools.SetActive(m_go_ItemIconAnimation, false);

		Bind(ref m_go_FlyMask, "LG_Go_FlyMask");
		NGUITools.SetActive(m_go_FlyMask, false);

		// Target positions for the reward fly animation: id 201 goes to moneyPosition, id 301 to
		// emoneyPosition, and any other id to otherPosition.
		moneyPosition = new Vector3(210,825,0);
		emoneyPosition = new Vector3(570,825,0);
		otherPosition = new Vector3(-150,825,0);
	}
	
	public void ShowPlay(bool flag)
	{
		if(flag)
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
			// CompleteOthers queues the close animation so it starts only after a running show
			// animation ends.
			gameObject.animation.PlayQueued("CloseUIAnimation",QueueMode.CompleteOthers);
			isPlayAnimation = true;
		}
	}

	/// <summary>
	/// Relies on claimedItem having been set by OnFinishTaskFun; the icon's sprite name is the item
	/// id written as text.
	/// </summary>
	public void PlayGetRewardAnimation()
	{
		m_spr_ItemIconAnimation.spriteName = claimedItem.iId.ToString();
		switch(claimedItem.iId)
		{
			case 201:
				PlayItemAnimation(m_go_ItemIconAnimation,moneyPosition);
				break;
			case 301:
				PlayItemAnimation(m_go_ItemIconAnimation,emoneyPosition);
				break;
			default:
				PlayItemAnimation(m_go_ItemIconAnimation,otherPosition);
				break;
		}
	}

	public void PlayItemAnimation(GameObject item,Vector3 position)
	{
		if(item!=null)
		{
			// The fly mask is turned on for the duration of the flight, and StopAnimation turns it
			// off again. The icon is reset to the world origin at 0.8 scale before the one-second
			// tween.
			NGUITools.SetActive(m_go_FlyMask, true);
			NGUITools.SetActive(item,true);
			item.gameObject.transform.position = new Vector3(0,0,0);
			item.gameObject.transform.localScale = new Vector3(0.8f,0.8f,1);
			TweenPosition.Begin(item, 1f, position);
		}
	}

	public void StopAnimation()
	{
		NGUITools.SetActive(m_go_FlyMask, false);
		NGUITools.SetActive(m_go_ItemIconAnimation,false);
	}

	/// <summary>
	/// The tab is chosen by the clicked object's name; any name other than "LG_Lbl_Task" opens
	/// achievements. The waiting view shown here is closed by the matching list handler when the
	/// response arrives.
	/// </summary>
	public void ChangeMenuFun(GameObject go)
	{
		Debug.Log(go.name);
		
		LoadWaitingView.Show();
		if(go.name == "LG_Lbl_Task")
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			SendMessage("task.taskHandler.getDayList",param,OnGetTaskListHandler);
			//switch in menuController
			m_go_MenuChange.transform.localPosition = new Vector3(-250,m_go_MenuChange.transform.localPosition.y,m_go_MenuChange.transform.localPosition.z);
			m_go_MenuChange.transform.localScale = new Vector3(1,1,1);
	
			m_lab_TaskBtn.effectColor = color_yello;
			m_lab_AchievementBtn.effectColor = color_blue;
			
			NGUITools.SetActive(m_go_TaskItemList, true);
			NGUITools.SetActive(m_go_AchieveItemList, false);
		}
		else
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			SendMessage("achieve.achieveHandler.getList",param,OnGetAchievementListHandler);
			//switch in menuController
			m_go_MenuChange.transform.localPosition = new Vector3(250,m_go_MenuChange.transform.localPosition.y,m_go_MenuChange.transform.localPosition.z);
			// Setting the x scale to -1 mirrors the selection marker when it moves to the
			// achievement side.
			m_go_MenuChange.transform.localScale = new Vector3(-1,1,1);
			
			m_lab_TaskBtn.effectColor = color_blue;
			m_lab_AchievementBtn.effectColor = color_yello;
			
			NGUITools.SetActive(m_go_TaskItemList, false);
			NGUITools.SetActive(m_go_AchieveItemList, true);
			m_go_AchieveItemList.GetComponent<UIScrollView>().ResetPosition();
		}
	}
	
	//点击返回A4到首页
	public void BackFun()
	{
		// At tutorial step 14, the guide overlay is closed before leaving so it does not stay on
		// top of the main UI.
		if(PlayerPrefs.GetInt("NowNewGuideKey") == 14)
		{
			NewGuideManage.instance.isNotClose = true;
			NewGuideManage.Close();
		}
		
		BackFun(null);
	}
	public void BackFun(GameObject go)
	{
		Debug.Log("Back");
		// Only starts the close animation; Update performs the actual switch to the main UI once
		// isbackUpUI is set and the animation stops.
		ShowPlay(false);
		isbackUpUI = true;
	}
	//初始化界面
	public void Init()
	{
		m_go_BackBtn.GetComponent<NormalButton>().Reset();
		ChangeMenuFun(m_go_TaskBtn);
	}
	private void GotoChangeMenuHandler()
	{
		// Each tutorial step reopens the task tab. Step 3 also closes the current guide, step 5
		// then points at the back button, and step 14 shows a prompt that continues in
		// CountiueGuide.
		if(PlayerPrefs.GetInt("NowNewGuideKey") == 3)
		{
			NewGuideManage.instance.isNotClose = true;
			NewGuideManage.Close();
			ChangeMenuFun(m_go_TaskBtn);
		}
		else if(PlayerPrefs.GetInt("NowNewGuideKey") == 4)
		{
			ChangeMenuFun(m_go_TaskBtn);
		}
		else if(PlayerPrefs.GetInt("NowNewGuideKey") == 5)
		{
			ChangeMenuFun(m_go_TaskBtn);
			NewGuideManage.Show(click_back,false,BackFun);
		}
		else if(PlayerPrefs.GetInt("NowNewGuideKey") == 13)
		{
			ChangeMenuFun(m_go_TaskBtn);
		}
		else if(PlayerPrefs.GetInt("NowNewGuideKey") == 14)
		{
			ChangeMenuFun(m_go_TaskBtn);
			NewGuideManage.Show(LanguageManager.GetInstance().Get(900032), NewGuideManage.instance.promptPosition1, NewGuideArowLabelType.nothing, false, CountiueGuide);
		}
	}
	private void NewGuideFinishHandler()
	{
		
		// Tells the server the current tutorial step is done; OnFinishNowNewGuideHandler advances
		// the stored step when the server replies.
		LoadWaitingView.Show();
		Dictionary<string, object> param = new Dictionary<string, object>();
		SendMessage("user.tutorialHandler.finish", param, OnFinishNowNewGuideHandler);
	}
	private void OnFinishNowNewGuideHandler(Dictionary<string, object> msg)
	{
		string message = DictionaryUnity.GetSafeStringValue(msg, "msg");
		// Success is detected by comparing the server's msg with localized text 100024. Only then
		// is the step increased and the matching branch run; for example, step 2 becomes 3, which
		// reopens tasks and closes the guide.
		if (message == LanguageManager.GetInstance().Get(100024))
		{
			Debug.Log("finish newguide finish tesk!!");
			
			PlayerPrefs.SetInt("NowNewGuideKey", PlayerPrefs.GetInt("NowNewGuideKey") + 1);
			LoadWaitingView.Close();
			
			if(PlayerPrefs.GetInt("NowNewGuideKey") == 3)
			{
				GotoChangeMenuHandler();
			}
			else if(PlayerPrefs.GetInt("NowNewGuideKey") == 4)
			{
				GotoChangeMenuHandler();
			}
			else if(PlayerPrefs.GetInt("NowNewGuideKey") == 5)
			{
				GotoChangeMenuHandler();
			}
			else if(PlayerPrefs.GetInt("NowNewGuideKey") == 13)
			{
				GotoChangeMenuHandler();
			}
			else if(PlayerPrefs.GetInt("NowNewGuideKey") == 14)
			{
				GotoChangeMenuHandler();
			}
		}
	}
	
	public void CountiueGuide()
	{
		// Step 2 replaces the intro prompt with a masked guide pointing at finishTask, which
		// claims the first task through FinishTaskHandler. Step 14 points at the back button.
		if(PlayerPrefs.GetInt("NowNewGuideKey") == 2)
		{
			NewGuideManage.instance.isNotClose = true;
			NewGuideManage.Close();
			NewGuideManage.Show(LanguageManager.GetInstance().Get(900019), NewGuideManage.instance.promptPosition1, finishTask, CommonData.m_CurrentSelectCharacter.iType, NewGuideArowLabelType.nothing, true, false,FinishTaskHandler);
			NewGuideManage.instance.SetMask();
			NewGuideManage.instance.SetLeftMask(true);
		}
		if(PlayerPrefs.GetInt("NowNewGuideKey") == 14)
		{
			NewGuideManage.instance.isNotClose = true;
			NewGuideManage.Close();

			NewGuideManage.Show(click_back,NewGuideArowLabelType.nothing, true, BackFun);
		}
	}	
	
	
	private void OnGetTaskListHandler(Dictionary<string, object> msg)
	{
		// Unlike the achievement handler, this reads the list from the "result" entry of the
		// message.
		CommonData.m_TaskList = new LGTaskListData(DictionaryUnity.GetSafeDictionaryValue(msg, "result"));
		
		// An empty list leaves taskCount at 0.
		taskCount = 0;
		if(CommonData.m_TaskList.listTaskItems.Count > 0)
		{
			int taskItemCount = 0;						
			foreach(LGTaskItemInfoData item in CommonData.m_TaskList.listTaskItems)
			{
				//未实例化过
				if(taskItemCount > m_list_TaskList.Count - 1)
				{
					//要实例化的个数 = 实际数量 - 已经实例化的数量
					GameObject itemg = NGUITools.AddChild(m_go_TaskItemList, m_go_TaskItemPrant);
					m_list_TaskList.Add(itemg);
					
					RewardItemInfo rewardItem = itemg.GetComponent<RewardItemInfo>();
					
					rewardItem.Init(item);
					rewardItem.gototask = OnGotoTaskFun;
					rewardItem.finish = OnFinishTaskFun;
				}
				else
				{
					RewardItemInfo rewardItem = m_list_TaskList[taskItemCount].GetComponent<RewardItemInfo>();
					rewardItem.Init(item);
				}
				if(item.iNow >= item.iAim)
				{
					taskCount++;
				}
				taskItemCount++;
			}
			m_go_TaskItemList.GetComponent<UIGrid>().Reposition();
		}
		if(taskCount > 0)
		{
			NGUITools.SetActive(m_go_TaskNum, true);
			m_lab_TaskNumLabel.text = taskCount.ToString();
		}
		else
		{
			NGUITools.SetActive(m_go_TaskNum, false);
		}
		
		// The achievement badge is derived, not fetched. For example, a rewardCount of 5 and a
		// taskCount of 2 give 3; zero or less hides the badge.
		achieveCount = UIController.instance.m_go_MainUI.GetComponent<MainUIManager>().rewardCount - taskCount;
		if(achieveCount > 0)
		{
			NGUITools.SetActive(m_go_AchieveNum, true);
			m_lab_AchieveNumLabel.text = achieveCount.ToString();
		}
		else
		{
			NGUITools.SetActive(m_go_AchieveNum, false);
		}
		
		
		
		NGUITools.SetActive(m_go_TaskAdd, true);
		// For example, an iFinishCount of 12 shows "12/30" and fills the bar to 0.4.
		m_lab_FinishNum.text = CommonData.m_TaskList.iFinishCount.ToString() + "/" + iTaskNumMax.ToString();
		m_spr_TaskFinishBar.fillAmount = CommonData.m_TaskList.iFinishCount/(float)iTaskNumMax;
		
		// Every count item is checked, so the bonus shown comes from the last item in
		// m_list_CountList whose threshold has been reached.
		foreach(CountItemInfo itemp in m_list_CountList)
		{
			itemp.Init();
			if(CommonData.m_TaskList.iFinishCount >= itemp.iNeedFinishTaskCount)
			{
				CommonData.f_TaskAddNum = itemp.iAddNum;
				m_lab_ScoreAddNum.text = itemp.iAddNum.ToString();
			}
		}
		LoadWaitingView.Close();
		
		// Tutorial steps 2, 3, 4, 12 and 13 start once the task list has loaded. Steps other than
		// 2 point straight at the first row's claim spot.
		if(PlayerPrefs.GetInt("NowNewGuideKey") == 2)
		{
			Debug.Log ("NowNewGuideKey = " + PlayerPrefs.GetInt("NowNewGuideKey"));
			NewGuideManage.Show(LanguageManager.GetInstance().Get(900018), NewGuideManage.instance.promptPosition1, NewGuideArowLabelType.nothing, false, CountiueGuide);
		}
		else if(PlayerPrefs.GetInt("NowNewGuideKey") == 3)
		{
			Debug.Log ("NowNewGuideKey = " + PlayerPrefs.GetInt("NowNewGuideKey"));
			NewGuideManage.Show(finishTask, NewGuideArowLabelType.nothing, true,FinishTaskHandler);
		}
		else if(PlayerPrefs.GetInt("NowNewGuideKey") == 4)
		{
			Debug.Log ("NowNewGuideKey = " + PlayerPrefs.GetInt("NowNewGuideKey"));
			NewGuideManage.Show(finishTask, NewGuideArowLabelType.nothing, true,FinishTaskHandler);
		}
		else if(PlayerPrefs.GetInt("NowNewGuideKey") == 12)
		{
			Debug.Log ("NowNewGuideKey = " + PlayerPrefs.GetInt("NowNewGuideKey"));
			NewGuideManage.Show(finishTask, NewGuideArowLabelType.nothing, true,FinishTaskHandler);
		}
		else if(PlayerPrefs.GetInt("NowNewGuideKey") == 13)
		{
			Debug.Log ("NowNewGuideKey = " + PlayerPrefs.GetInt("NowNewGuideKey"));
			NewGuideManage.Show(finishTask, NewGuideArowLabelType.nothing, true,FinishTaskHandler);
		}
	}
	
	private void OnGetAchievementListHandler(Dictionary<string, object> msg)
	{
		// Builds the data from the whole message, not from its "result" entry.
		LGAchieveListData AchievementData = new LGAchieveListData(msg);

		achieveCount = 0;
		if(AchievementData.listAchieveItems.Count > 0)
		{
			int achieveItemCount = 0;						
			foreach(LGAchieveItemInfoData item in AchievementData.listAchieveItems)
			{
				//未实例化过
				if(achieveItemCount > m_list_AchieveList.Count - 1)
				{
					//要实例化的个数 = 实际数量 - 已经实例化的数量
					GameObject itemg = NGUITools.AddChild(m_go_AchieveItemList, m_go_AchieveItemPrant);
					m_list_AchieveList.Add(itemg);
					
					RewardItemInfo rewardItem = itemg.GetComponent<RewardItemInfo>();
					
					rewardItem.Init(item);
					rewardItem.gototask = OnGotoTaskFun;
					rewardItem.finish = OnFinishTaskFun;
				}
				else
				{
					RewardItemInfo rewardItem = m_list_AchieveList[achieveItemCount].GetComponent<RewardItemInfo>();
					rewardItem.Init(item);
				}
				if(item.iNow >= item.iAim)
				{
					achieveCount++;
				}
				achieveItemCount++;
			}
			m_go_AchieveItemList.GetComponent<UIGrid>().Reposition();
			m_go_AchieveItemList.GetComponent<UIScrollView>().ResetPosition();
		}
		if(achieveCount > 0)
		{
			NGUITools.SetActive(m_go_AchieveNum, true);
			m_lab_AchieveNumLabel.text = achieveCount.ToString();
		}
		else
		{
			NGUITools.SetActive(m_go_AchieveNum, false);
		}
		
		// The task badge is rewardCount minus the achievements counted here, mirroring the task
		// handler.
		taskCount = UIController.instance.m_go_MainUI.GetComponent<MainUIManager>().rewardCount - achieveCount;
		if(taskCount > 0)
		{
			NGUITools.SetActive(m_go_TaskNum, true);
			m_lab_TaskNumLabel.text = taskCount.ToString();
		}
		else
		{
			NGUITools.SetActive(m_go_TaskNum, false);
		}
		
		
		
		// The finish-count progress area applies only to the task tab, so it is hidden here.
		NGUITools.SetActive(m_go_TaskAdd, false);
		
		LoadWaitingView.Close();
	}

	/// <summary>
	/// Only formats the reward prompt; it sends no request.
	/// </summary>
	public void OnGotoTaskFun(RewardItemInfo info)
	{
		Debug.Log("goto!");
		
		prompt = string.Format(LanguageManager.GetInstance().Get(100108),info.itemData.strTitle,info.str_reward);
	}
	
	/// <summary>
	/// Tutorial callbacks claim the first row of their list, so that list must already hold at
	/// least one row.
	/// </summary>
	private void FinishTaskHandler()
	{
		OnFinishTaskFun(m_list_TaskList[0].GetComponent<RewardItemInfo>());
	}
	private void FinishAchieveHandler()
	{
		OnFinishTaskFun(m_list_AchieveList[0].GetComponent<RewardItemInfo>());
	}
	/// <summary>
	/// A row with itemData is treated as a task; otherwise it is treated as an achievement. The
	/// request is sent only when iNow has reached iAim, but claimedItem is overwritten either way.
	/// </summary>
	public void OnFinishTaskFun(RewardItemInfo info)
	{
		Debug.Log("finish!");

		claimedItem = info;
		
		Dictionary<string, object> param = new Dictionary<string, object>();
		
		if(info.itemData != null)
		{
			if(info.itemData.iNow >= info.itemData.iAim)
			{
				param["task_id"] = info.itemData.iId;
				menu = 1;
				SendMessage("task.taskHandler.reward",param,OnGetTaskRewardHandler);
				prompt = string.Format(LanguageManager.GetInstance().Get(100108),info.itemData.strTitle, info.str_reward);
	
			}
		}
		else
		{
			if(info.achieveItemData.iNow >= info.achieveItemData.iAim)
			{
				param["task_id"] = info.achieveItemData.iId;
				menu = 2;
				SendMessage("achieve.achieveHandler.reward",param,OnGetTaskRewardHandler);
				prompt = string.Format(LanguageManager.GetInstance().Get(100109), info.achieveItemData.strName, info.str_reward);
			}
		}
	}
	
	/// <summary>
	/// Which kind of claim is waiting for a reward response: 1 for a task, 2 for an achievement.
	/// Set just before each reward request.
	/// </summary>
	private int menu = 0;
	private RewardItemInfo claimedItem;
	private void OnGetTaskRewardHandler(Dictionary<string, object> msg)
	{
		// The reply is matched against localized text 100024. The claimed row is found by id and
		// removed inside the loop, which is left at once so the loop does not continue over the
		// changed list.
		if(DictionaryUnity.GetSafeStringValue(msg, "msg") == LanguageManager.GetInstance().Get(100024))
		{
			if(menu == 1)
			{
				PlayGetRewardAnimation();
				
				foreach(GameObject itemgo in m_list_TaskList)
				{
					if(itemgo.GetComponent<RewardItemInfo>().itemData.iId == claimedItem.itemData.iId)
					{
						m_list_TaskList.Remove(itemgo);
						Destroy(itemgo);
						break;
					}
				}

				// During tutorial steps 2, 3, 4, 12 and 13 the task tab is not refreshed here;
				// GotoChangeMenuHandler handles it instead.
				if(PlayerPrefs.GetInt("NowNewGuideKey") !=2 && PlayerPrefs.GetInt("NowNewGuideKey") !=3 && PlayerPrefs.GetInt("NowNewGuideKey") !=4 && PlayerPrefs.GetInt("NowNewGuideKey") !=12 && PlayerPrefs.GetInt("NowNewGuideKey") !=13)
				{
					ChangeMenuFun(m_go_TaskBtn);
				}
				
			}
			else if(menu == 2)
			{
				foreach(GameObject itemgo in m_list_AchieveList)
				{
					if(itemgo.GetComponent<RewardItemInfo>().achieveItemData.iId == claimedItem.achieveItemData.iId)
					{
						m_list_AchieveList.Remove(itemgo);
						Destroy(itemgo);
						break;
					}
				}
				
				ChangeMenuFun(m_go_AchievementBtn);
				
				// Only achievement claims show the reward prompt, with back and share buttons.
				CommonPromptUIManage.Show(prompt, CommonPromptBtnType.back, CommonPromptBtnType.share);

			}
			if(m_go_GetRewardTX!=null)
			{
				GameObject txtem = NGUITools.AddChild(gameObject, m_go_GetRewardTX);
				// The reward effect instance removes itself after 1.5 seconds.
				Destroy(txtem, 1.5f);
			}
			// Keeps the shared unclaimed count in step with the claim, since both badges are
			// derived from it.
			UIController.instance.m_go_MainUI.GetComponent<MainUIManager>().rewardCount--;
			UIController.instance.UpDataResousce();
			// GotoChangeMenuHandler runs at once with the step not yet increased. If the server
			// confirms, the step is raised and the handler runs again; for example, at step 3 both
			// the step 3 and step 4 branches run.
			if(PlayerPrefs.GetInt("NowNewGuideKey") == 2)
			{
				NewGuideFinishHandler();
				GotoChangeMenuHandler();
			}
			else if(PlayerPrefs.GetInt("NowNewGuideKey") == 3)
			{
				NewGuideFinishHandler();
				GotoChangeMenuHandler();
			}
			else if(PlayerPrefs.GetInt("NowNewGuideKey") == 4)
			{
				NewGuideFinishHandler();
				GotoChangeMenuHandler();
			}
			else if(PlayerPrefs.GetInt("NowNewGuideKey") == 12)
			{
				NewGuideFinishHandler();
				GotoChangeMenuHandler();
			}
			else if(PlayerPrefs.GetInt("NowNewGuideKey") == 13)
			{
				NewGuideFinishHandler();
				GotoChangeMenuHandler();
			}
		}
	}

	void Update ()
	{
		// Polls the share result each frame. A value of 1 is success and resets
		// "EveryDayOnceShare" to 0, while any other nonzero value is an error. Both flags are then
		// cleared so the prompt appears only once.
		if(CommonFuntion.isShareing && CommonFuntion.iShareResult != 0)
		{
			if(CommonFuntion.iShareResult == 1)
			{
				prompt = LanguageManager.GetInstance().Get(100017);
				PlayerPrefs.SetInt("EveryDayOnceShare",0);
				Debug.Log("share ok...");
			}
			else
			{
				prompt = LanguageManager.GetInstance().Get(100018);
				Debug.Log("share error...");
			}
			CommonPromptUIManage.Show(prompt, CommonPromptBtnType.ok);
			CommonFuntion.iShareResult = 0;
			CommonFuntion.isShareing = false;
		}
		

		
		// Puts the tab visuals back to the task tab so the screen reopens on tasks, then hands
		// control back to the main UI.
		if(isbackUpUI&&!gameObject.animation.isPlaying)
		{

			//switch in menuController
			m_go_MenuChange.transform.localPosition = new Vector3(-250,m_go_MenuChange.transform.localPosition.y,m_go_MenuChange.transform.localPosition.z);
			m_go_MenuChange.transform.localScale = new Vector3(1,1,1);
	
			m_lab_TaskBtn.effectColor = color_yello;
			m_lab_AchievementBtn.effectColor = color_blue;
			
			NGUITools.SetActive(m_go_TaskItemList, true);
			NGUITools.SetActive(m_go_AchieveItemList, false);

			UIController.instance.DisappearController(gameObject);
			UIController.instance.AppearController(UIController.instance.m_go_MainUI);
			isbackUpUI = false;
		}
	}
}
