/*
 * Runs the collection activity panel. Init asks the server for progress, and
 * GetActivityInfoHandler fills the progress bar and each of up to five reward slots. Tapping a
 * slot sends a reward request, and its reply marks that slot finished and reloads the panel. While
 * CommonData.iActivityOnceKey is 0, a guided chain of prompts also claims the first reward for the
 * player, records the tutorial step and finally points at the back button, which returns to the
 * main UI.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivityManage : LGSocketMonoBehaviour
{
	#region 内部变量
	private GameObject m_go_OkBtn =null;

	private GameObject m_go_MyCollectItemBar = null;
	private UISprite m_spr_MyCollectItemBar = null;

	private GameObject m_go_MyCollectItemNum = null;
	private UILabel m_lab_MyCollectItemNum = null;
	/// <summary>
	/// Slot whose tap started the pending reward request; the reply handler marks it finished.
	/// </summary>
	private ActivityGetItemInfo click_info = null;
	#endregion

	#region 属性变量
	public int MyCollectItemNum = 0;
    public Vector3 activityBtnPosition;
    public Vector3 backBtnPosition;
	private List<ActivityGetItemInfo> list_GetItems = new List<ActivityGetItemInfo>();
	#endregion

	#region 内部方法
	#endregion

	#region 重写方法
	void Start()
	{
	}
	
	protected override void LGAwake()
	{
		Bind(ref m_go_OkBtn, "LG_Btn_OkBtn");
		m_go_OkBtn.GetComponent<NormalButton>().NormalButtonOnClick = OkFun;

		Bind(ref m_go_MyCollectItemBar, "LG_Spr_MyCollectItemBar");
		m_spr_MyCollectItemBar = m_go_MyCollectItemBar.GetComponent<UISprite>();

		Bind(ref m_go_MyCollectItemNum, "LG_Lbl_MyCollectItemNum");
		m_lab_MyCollectItemNum = m_go_MyCollectItemNum.GetComponent<UILabel>();

		// Slots are added in name order LG_Go_GetItem1 to 5, so list index i holds slot i+1. A
		// missing name is skipped, which shifts the later indexes down.
		for(int i = 1; i <= 5; i++)
		{
			foreach(GameObject go in m_list)
			{
				if(go.name == "LG_Go_GetItem" + i.ToString())
				{
					list_GetItems.Add(go.GetComponent<ActivityGetItemInfo>());
					go.GetComponent<ActivityGetItemInfo>().iMyNum = i;
					go.GetComponent<ActivityGetItemInfo>().click = OnClickItem;
					break;
				}
			}
		}
		activityBtnPosition = new Vector3(-350, 15, 0);
		backBtnPosition = new Vector3(-30, -535, 0);
	}

	void OnClickItem(ActivityGetItemInfo info)
	{
		click_info = info;
		Dictionary<string, object> msg_body = new Dictionary<string, object>();
		// The request body is empty; click_info only decides which slot the reply updates locally.
		SendMessage("entity.exchangeHandler.reward", msg_body, GetActivityRewardHandler);
	}
	void GetActivityRewardHandler(Dictionary<string, object> msg)
	{
		string MyResult = DictionaryUnity.GetSafeStringValue(msg, "msg");
		// Success is detected by comparing the reply text with language entry 100024. Any other
		// text is shown to the player in a prompt.
		if(MyResult == LanguageManager.GetInstance().Get(100024))
		{
			click_info.SetShowFinish();
			UIController.instance.UpDataResousce();
			// Reloads progress so every slot's finished and claimable markers match the new
			// exchange count.
			Init();
			if (CommonData.iActivityOnceKey == 0)
			{
				SendMessage("user.tutorialHandler.recordActivity", null, FinishActivityGuideHandler);
			}
		}
		else
		{
			CommonPromptUIManage.Show(MyResult, CommonPromptBtnType.ok);
		}
	}
	//完成任务
	private void FinishActivityGuideHandler(Dictionary<string, object> msg)
	{
		string MyResult = DictionaryUnity.GetSafeStringValue(msg, "msg");
		if (MyResult == LanguageManager.GetInstance().Get(100024))
		{
			// Setting the key to 1 stops the guide from starting again on the next Init.
			CommonData.iActivityOnceKey = 1;
			SendMessage("user.tutorialHandler.getStep", null, OnGetNowNewGuideHandler);
			// Skips the remaining guide prompts and points straight at the back button.
			ShowBackArow();
		}
	}
	//接任务
	private void OnGetNowNewGuideHandler(Dictionary<string, object> msg)
	{
		Dictionary<string, object> dic = DictionaryUnity.GetSafeDictionaryValue(msg, "result");
		LGNewGuideData MyInfo = new LGNewGuideData(dic);
		
		CommonData.newGuideKey = MyInfo;
	}
	void OkFun(GameObject go)
	{
		UIController.instance.AppearController(UIController.instance.m_go_MainUI);
		NGUITools.SetActive(this.gameObject, false);
	}

	public void Init()
	{
		//查询活动进行状态
		LoadWaitingView.Show();
		Dictionary<string, object> msg_body = new Dictionary<string, object>();
		SendMessage("entity.exchangeHandler.getInfo", msg_body, GetActivityInfoHandler);
	}
	void GetActivityInfoHandler(Dictionary<string, object> msg)
	{
		Dictionary<string, object> dic = DictionaryUnity.GetSafeDictionaryValue(msg, "result");
		LGActivityInfoData MyInfo = new LGActivityInfoData(dic);
		// Example: iNum 3 and iTotal 10 fill the bar to 0.3 and show "3/10".
		m_spr_MyCollectItemBar.fillAmount = (float)MyInfo.iNum / (float)MyInfo.iTotal;
		m_lab_MyCollectItemNum.text = MyInfo.iNum.ToString() + "/" + MyInfo.iTotal.ToString();
		// Stored before the slots are filled, because each slot's Init reads this count.
		CommonData.iActivityExchangeCount = MyInfo.iStep;
		int iKey = 0;
		// Entries map to slots by position. listInfos must not hold more entries than bound slots,
		// or the list indexer throws.
		foreach(LGInfo data in MyInfo.listInfos)
		{
			list_GetItems[iKey].Init(data, MyInfo.iNum);
			iKey++;
		}

		if(CommonData.iActivityOnceKey == 0)
		{
			// Guide chain: this prompt, then ShowActivityHandler, CountiueGuide, ShowBackArow and
			// BackMainFun. Each step sets isNotClose and closes the previous guide before showing
			// the next one.
			NewGuideManage.Show(LanguageManager.GetInstance().Get(900035), NewGuideManage.instance.promptPosition1, NewGuideArowLabelType.nothing, false, ShowActivityHandler);
		}
		LoadWaitingView.Close();
	}

	void ShowActivityHandler()
	{
		NewGuideManage.instance.isNotClose = true;
		NewGuideManage.Close();
		NewGuideManage.Show(activityBtnPosition, NewGuideArowLabelType.nothing, true, CountiueGuide);
	}
	
	void CountiueGuide()
	{
		// Claims the first reward exactly as a player tap would, starting the reward request.
		OnClickItem(list_GetItems[0]);
		NewGuideManage.instance.isNotClose = true;
		NewGuideManage.Close();
		NewGuideManage.Show(LanguageManager.GetInstance().Get(900036), NewGuideManage.instance.promptPosition1, CommonData.m_CurrentSelectCharacter.iType, NewGuideArowLabelType.nothing, false, true, true, ShowBackArow);
		NewGuideManage.instance.SetLeftMask(true);
	}
	
	void ShowBackArow()
	{
		NewGuideManage.instance.isNotClose = true;
		NewGuideManage.Close();
		NewGuideManage.Show(backBtnPosition, NewGuideArowLabelType.nothing, true, BackMainFun);
	}
	void BackMainFun()
	{
		NewGuideManage.instance.isNotClose = true;
		NewGuideManage.Close();
		// Passes null because OkFun does not use its argument.
		OkFun(null);
	}
	#endregion

	#region Unity运行函数
	void Update()
	{
		
	}
	#endregion
}
