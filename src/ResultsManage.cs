/*
 * Drives the results screen shown after a run. It sends the run's totals to the server, or uses
 * local values when there is no network. It then animates the score, coin and EXP counters up to
 * their targets in Update. Once the counters settle, SetPlayNum raises the score and coin targets
 * to include bonuses, and a second pass writes the best score. Button handlers and server
 * callbacks share the counter fields, and they call into CommonData, GameManager and the
 * new-player guide to return to the menu, upgrade a role, restart, share a screenshot, or settle
 * daily and lottery tasks.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;
using LG;

public class ResultsManage : LGSocketMonoBehaviour
{
	/// <summary>
	/// Denominator shown in the "finished/total" task label that ResetAddObject builds.
	/// </summary>
	private int iTaskNumMax=30;
	/// <summary>
	/// Pool of task row objects; OnGetTaskListHandler reuses existing rows and clones the prefab
	/// only when more tasks arrive than rows exist.
	/// </summary>
	List <GameObject> m_list_Task = new List<GameObject> ();
	
	GameObject m_go_ExpSprite;
	UISprite m_spr_ExpSprite;
	GameObject m_go_ExpNum;
	UILabel m_lab_ExpNum;
		
	GameObject m_go_Lv;
	UILabel m_lab_Lv;
		
	GameObject m_go_MyMaxScore;
	UILabel m_lab_MyMaxScore;

	GameObject m_go_GetScore;
	UILabel m_lab_GetScore;
						
	GameObject m_go_GetMoney;
	UILabel m_lab_GetMoney;
	
	GameObject m_go_BackBtn;
	GameObject m_go_ShareBtn;
	GameObject m_go_ReStartBtn;
	GameObject m_go_UpRoleBtn;
	
	GameObject m_go_TaskLIst;
	GameObject m_go_TaskItemPrant;
	
	GameObject m_go_TotalScoreAddNum;
	GameObject m_go_TotalScoreAddNumLabel;
	UILabel m_lab_TotalScoreAddNumLabel;
	
	GameObject m_go_CoinAddNum;
	GameObject m_go_CoinAddNumLabel;
	UILabel m_lab_CoinAddNumLabel;
	
	GameObject m_go_ExpAddNum;
	GameObject m_go_ExpAddNumLabel;
	UILabel m_lab_ExpAddNumLabel;
	
	GameObject m_go_AddNum;		
	GameObject m_go_FinishNum;
	UILabel m_lab_FinishNum;
		
	GameObject m_go_ScoreAddNum;
	UILabel m_lab_ScoreAddNum;
	
	/// <summary>
	/// Time of the last counter step; Update advances the counters only when more than 0.01 s has
	/// passed since this value.
	/// </summary>
	float numPlayTime;
	bool isPlay=false;
	/// <summary>
	/// Current displayed values (iScore, iCoinNum, iExp) climb toward their matching *PlayMaxNum
	/// targets; Update ends a pass only when all three equal their targets exactly, so each is
	/// clamped to its target.
	/// </summary>
	float iScore;
	float iCoinNum;
	float iExp;
	float iScorePlayMaxNum;
	float iCoinPlayMaxNum;
	float iExpPlayMaxNum;	
	float iGetExp;
	float iAddExp;
	int iExpLevels;	//the levels the run's EXP still passes in the count-up
	
	float iMaxScore;

	public bool isBackMain=false;
	private LGResultsData myData;
	
	public Vector3 backBtnPosition;
	public Vector3 upRoleBtnPosition;
	
	/// <summary>
	/// Counter phase: 0 while counting base values (the end then plays the animation and schedules
	/// SetPlayNum), 1 while counting bonus-inclusive values (the end then writes the best score).
	/// Init resets it to 0.
	/// </summary>
	int iAdd_key;
	
	/// <summary>
	/// Enables the EXP bar animation in Update; it is set only on the online result path and
	/// cleared by SetPlayNum, so the bonus pass never moves the bar.
	/// </summary>
	bool isPlayExp=false;

	void Start () {
	
	}
	
	
	/// <summary>
	/// Base for level lookups: the LanguageManager entry at key plus a level is parsed as an int
	/// and used as that level's EXP cap.
	/// </summary>
	int key=101001;
	protected override void LGAwake ()
	{
		Bind(ref m_go_ExpSprite,"LG_Spr_ExpSprite");
		m_spr_ExpSprite=m_go_ExpSprite.GetComponent<UISprite>();
		// The bar starts empty; the offline path of Init shows this fill as the percentage without
		// changing it.
		m_spr_ExpSprite.fillAmount=0.0f;
		
		Bind(ref m_go_ExpNum,"LG_Lbl_ExpNum");
		m_lab_ExpNum=m_go_ExpNum.GetComponent<UILabel>();
		
		Bind(ref m_go_Lv,"LG_Lbl_LvNum");
		m_lab_Lv=m_go_Lv.GetComponent<UILabel>();
		
		Bind(ref m_go_MyMaxScore,"LG_Lbl_MyMaxScoreNum");
		m_lab_MyMaxScore=m_go_MyMaxScore.GetComponent<UILabel>();
		
		Bind(ref m_go_GetScore,"LG_Lbl_GetScoreNum");
		m_lab_GetScore=m_go_GetScore.GetComponent<UILabel>();
		
		Bind(ref m_go_GetMoney,"LG_Lbl_MoneyNum");
		m_lab_GetMoney=m_go_GetMoney.GetComponent<UILabel>();
		
		Bind(ref m_go_TaskLIst,"LG_Go_TaskList");
		// Row template loaded from Resources and cloned under the task list grid in
		// OnGetTaskListHandler.
		m_go_TaskItemPrant=Resources.Load("Prefabs/RunScene/LG_Go_ResultTargetItem") as GameObject;
		
		Bind(ref m_go_BackBtn,"LG_Btn_BackBtn");
		m_go_BackBtn.GetComponent<NormalButton>().NormalButtonOnClick=BackFun;
		Bind(ref m_go_ShareBtn,"LG_Btn_ShareBtn");
		m_go_ShareBtn.GetComponent<NormalButton>().NormalButtonOnClick=ShareFun;
		Bind(ref m_go_ReStartBtn,"LG_Btn_ReStartBtn");
		m_go_ReStartBtn.GetComponent<NormalButton>().NormalButtonOnClick=ReStartFun;
		Bind(ref m_go_UpRoleBtn,"LG_Btn_UpRoleBtn");
		m_go_UpRoleBtn.GetComponent<NormalButton>().NormalButtonOnClick=UpRoleFun;
		
		
		Bind(ref m_go_TotalScoreAddNum,"LG_Go_TotalScoreAddNum");
		Bind(ref m_go_TotalScoreAddNumLabel,"LG_Lbl_TotalScoreAddNum");
		m_lab_TotalScoreAddNumLabel=m_go_TotalScoreAddNumLabel.GetComponent<UILabel>();
		
		Bind(ref m_go_CoinAddNum,"LG_Go_CoinAddNum");
		Bind(ref m_go_CoinAddNumLabel,"LG_Lbl_CoinAddNum");
		m_lab_CoinAddNumLabel=m_go_CoinAddNumLabel.GetComponent<UILabel>();
		
		Bind(ref m_go_ExpAddNum,"LG_Go_ExpAddNum");
		Bind(ref m_go_ExpAddNumLabel,"LG_Lbl_ExpAddNum");
		m_lab_ExpAddNumLabel=m_go_ExpAddNumLabel.GetComponent<UILabel>();
		
		Bind(ref m_go_AddNum,"LG_Go_AddNum");		
		Bind(ref m_go_FinishNum,"LG_Lbl_FinishNum");
		m_lab_FinishNum=m_go_FinishNum.GetComponent<UILabel>();
		
		Bind(ref m_go_ScoreAddNum,"LG_Lbl_ScoreAddNum");
		m_lab_ScoreAddNum=m_go_ScoreAddNum.GetComponent<UILabel>();
		
		// Hides the bonus widgets before the screen is first shown; the button anchors below
		// override any values set in the inspector.
		ResetAddObject();
		backBtnPosition=new Vector3(-400.0f,-780.0f,0.0f);
		upRoleBtnPosition=new Vector3(-320.0f,-80.0f,0.0f);
	}
	
	/// <summary>
	/// Returns the bonus widgets to their hidden state (zero scale and inactive) so SetPlayNum's
	/// reveal starts fresh. It also refreshes the finished-task label from CommonData.m_TaskList,
	/// so that list must exist before this runs.
	/// </summary>
	private void ResetAddObject()
	{
		m_go_TotalScoreAddNum.transform.localScale=new Vector3(0.0f,0.0f,0.0f);
		NGUITools.SetActive(m_go_TotalScoreAddNum, false);
		m_go_CoinAddNum.transform.localScale=new Vector3(0.0f,0.0f,0.0f);
		NGUITools.SetActive(m_go_CoinAddNum, false);
		m_go_ExpAddNum.transform.localScale=new Vector3(0.0f,0.0f,0.0f);
		NGUITools.SetActive(m_go_ExpAddNum, false);
		NGUITools.SetActive(m_go_AddNum, false);
		m_lab_FinishNum.text=CommonData.m_TaskList.iFinishCount+"/"+iTaskNumMax;
	}
	
	
	/// <summary>
	/// Ignores its argument, which lets UpRole call it with null; it marks the return, sets the UI
	/// key to 3, hides the bonuses, closes the results UI and moves the camera near.
	/// </summary>
	public void UpRoleFun(GameObject go)
	{
		Debug.Log("UpRole");
		isBackMain=true;
		CommonData.m_UIKey=3;
		ResetAddObject();
		PlayGameUIManage.instance.CloseResultsUIFun();
		
		CameraFollowScript.instance.SwitchCameraToNear(60.0f);
		AudioController.instance.StopBackgroundMusic();
	}
	
	/// <summary>
	/// Same close sequence as UpRoleFun, but targets the main scene and switches to menu music;
	/// BackMain calls it with null.
	/// </summary>
	public void BackFun(GameObject go)
	{
		Debug.Log("Back");
		isBackMain=true;
		ResetAddObject();
		PlayGameUIManage.instance.CloseResultsUIFun();
		CommonData.m_UIKey=(int)LoadingSceneState.MainScene;
		
		CameraFollowScript.instance.SwitchCameraToNear(60.0f);
		AudioController.instance.PlayMenuBackgroundMusic();
	}
	
	public void ShareFun(GameObject go)
	{
		StartCoroutine(Screenshot());
	}
	
	/// <summary>
	/// Waits for the end of the frame so ReadPixels copies the fully rendered screen. Each later
	/// yield of a plain object only delays one frame. The PNG bytes are kept and the texture is
	/// destroyed before the file work, any existing screenshot is deleted, and sharing starts only
	/// after the new file is written.
	/// </summary>
	IEnumerator Screenshot()
	{
		Texture2D cutImage = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		Rect rect=new Rect(0,0,Screen.width,Screen.height);
		yield return new WaitForEndOfFrame();
		cutImage.ReadPixels(rect,0,0,true);
		cutImage.Apply();
		yield return cutImage;
		byte[] byt = cutImage.EncodeToPNG();
		Destroy(cutImage);
		string filepath = Application.dataPath + "/StreamingAssets/Screenshot.png";
		if(!Directory.Exists(Application.persistentDataPath + "!/assets/")) {
			Directory.CreateDirectory(Application.persistentDataPath + "!/assets/");
		}
		filepath = Application.persistentDataPath + "!/assets/Screenshot.png";
		if(File.Exists(filepath)) {
			File.Delete(filepath);
		}
		yield return filepath;
		File.WriteAllBytes(filepath,byt);
		yield return true;
		CommonFuntion.ShareInfomation();
	}
	
	/// <summary>
	/// Online, it requests a new run for the current role and level, adding prop_list only past
	/// guide step 1 and only when UseAllItemOnce reports items. Offline, it spends one action point
	/// if any remain, or else shows a prompt, and then resets and closes in either case.
	/// </summary>
	public void ReStartFun(GameObject go)
	{
		Debug.Log("ReStart");
		if(CommonFuntion.IsConnectNetwork())
		{
			PlayGameUIManage.instance.UpDataResousce();
			Dictionary <string,object >reqData=new Dictionary<string, object >();
			
			reqData.Add("role_id",CommonData.m_CurrentSelectCharacter.iId);
			
			reqData.Add("copy_id",CommonData.m_CurrentSelectFB.iId);
			Dictionary <string,object > sendItemList=new Dictionary<string, object >();
			if(PlayerPrefs.GetInt("NowNewGuideKey")>1 &&CommonData.m_startGameBuffItemList.UseAllItemOnce(ref sendItemList,ref CommonData.m_selectBuffItemList)==true)
				reqData.Add("prop_list",sendItemList);
			
			LoadWaitingView.Show();
			SendMessage("fight.fightHandler.start", reqData, OnRestartGameMessageResult);
		}
		else
		{
			if(CommonData.m_PlayerInfo.iAction>0)
				CommonData.m_PlayerInfo.iAction--;
			else
				CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100051),CommonPromptBtnType.ok,null);
				
			GameManager.instance.Reset();
			ResetAddObject();
			PlayGameUIManage.instance.CloseResultsUIFun();
		}
	}
	
	/// <summary>
	/// The role, random config and recovery time are updated only when msg matches the compared
	/// entry. The game reset, UI close and waiting view close run for every response, so the screen
	/// never stays blocked.
	/// </summary>
	private void OnRestartGameMessageResult(Dictionary<string, object> msg)
	{
		string msgType=DictionaryUnity.GetSafeStringValue(msg, "msg");
		if(msgType==LanguageManager.GetInstance().Get(100024))
		{
			Dictionary<string,object> result=DictionaryUnity.GetSafeDictionaryValue(msg,"result");				
			Dictionary<string,object> configMap=DictionaryUnity.GetSafeDictionaryValue(result,"config");
			CommonData.m_CurrentRunningRole=new LGRoleInfoData(result);
			CommonData.m_RandomConfig=new LGRandomConfig(configMap);
			// An action_next of 0 is stored as DateTime.MinValue; any other value is converted
			// from a timestamp.
			if(DictionaryUnity.GetSafeIntValue(result,"action_next")==0)
			{
				CommonData.m_RecoveryTime=DateTime.MinValue;
			}
			else
			{
				CommonData.m_RecoveryTime=MathHalper.ConverTimestampToTime(DictionaryUnity.GetSafeIntValue(result,"action_next"));
			}
			// Buff items reserved by UseAllItemOnce in ReStartFun are confirmed only after the
			// server accepts the start.
			if(CommonData.m_startGameBuffItemList!=null)
			{
				CommonData.m_startGameBuffItemList.UseAllItemOnceConfirm(CommonData.m_selectBuffItemList);
			}
		}
		GameManager.instance.Reset();
		ResetAddObject();
		PlayGameUIManage.instance.CloseResultsUIFun();
		LoadWaitingView.Close();
	}
	
	/// <summary>
	/// Entry point each time the results screen opens; it resets the counter phase and then either
	/// posts the run to the server, which continues in OnGameResultsHandler, or sets up the
	/// count-up locally.
	/// </summary>
	public void Init()
	{
		iAdd_key=0;
		
		// One captured time feeds both the timestamp field and the secret string, so the two
		// always agree.
		DateTime now = System.DateTime.Now;
			
		Dictionary<string,object> data=new Dictionary<string, object>();
		
		// Silver and score sent here already include the Addcoin and AddTotalScore bonuses; each
		// part is truncated to int before adding.
		data.Add("silver",(int)GameManager.instance.coin+(int)GameManager.instance.Addcoin);
		data.Add("meter",(int)GameManager.instance.distance);
		data.Add("time",(int)(GameManager.instance.game_EndTime-GameManager.instance.game_StartTime));
		data.Add("score",(int)GameManager.instance.TotalScore+(int)GameManager.instance.AddTotalScore);
		data.Add("timestamp",CommonFuntion.ConvertDateTimeInt(now));
		// Secret is the double Encrypt of one concatenation: "LG", then coin total times 5,
		// distance, run time, score total and the timestamp, in that order. Changing any sent
		// value without changing this string makes the two disagree.
		data.Add("secret",CommonFuntion.Encrypt(CommonFuntion.Encrypt("LG"+(((int)GameManager.instance.coin+(int)GameManager.instance.Addcoin)*5).ToString()+ ((int)GameManager.instance.distance).ToString()+
			((int)(GameManager.instance.game_EndTime-GameManager.instance.game_StartTime)).ToString()+((int)GameManager.instance.TotalScore+(int)GameManager.instance.AddTotalScore).ToString()+CommonFuntion.ConvertDateTimeInt(now).ToString())));
		
		data.Add("loop",CommonData.m_roadPassCount);
		data.Add("glass",GameManager.instance.iGlassCount);
		
		data.Add("jacket",GameManager.instance.iJacketCount);
		data.Add("drink",GameManager.instance.iDrinkCount);
		data.Add("sponge",GameManager.instance.iSpongeCount);
		data.Add("badge",GameManager.instance.iBadgeCount);
		data.Add("mike",GameManager.instance.iMikeCount);
		data.Add("exchange",GameManager.instance.BeerScore/10);
		
		
		iGetExp=(int)((GameManager.instance.TotalScore+GameManager.instance.AddTotalScore)/90.0f*(1+CommonData.m_PlayerInfo.iLv/100));
		
		// Shows the task multiplier as one more than TaskCountAddScoreNum; for example, 2 gives
		// "x3".
		if(GameManager.instance.TaskCountAddScoreNum>0)
		{
			NGUITools.SetActive(m_go_AddNum, true);
			m_lab_ScoreAddNum.text="x"+(GameManager.instance.TaskCountAddScoreNum+1);
		}
		else
			NGUITools.SetActive(m_go_AddNum, false);
		
		if(CommonFuntion.IsConnectNetwork())
		{
			LoadWaitingView.Show();
			SendMessage("fight.fightHandler.end", data, OnGameResultsHandler);
		}
		else
		{
			// The offline path counts straight to the bonus-inclusive score and coin totals. EXP
			// target and start are both the current EXP, so the EXP condition in Update is already
			// met and the bar does not animate.
			iScorePlayMaxNum=(int)GameManager.instance.TotalScore+(int)GameManager.instance.AddTotalScore;
			Debug.Log("iScorePlayMaxNum = "+iScorePlayMaxNum);
			iCoinPlayMaxNum=(int)GameManager.instance.coin+(int)GameManager.instance.Addcoin;
			
			iScore=0;
			iCoinNum=0;
			iExp=CommonData.m_PlayerInfo.iExp;
			iExpPlayMaxNum=iExp;
			m_lab_GetScore.text="0";
			m_lab_GetMoney.text="0";
			m_lab_Lv.text=CommonData.m_PlayerInfo.iLv.ToString();
			int expMax=int.Parse(LanguageManager.GetInstance().Get(key+CommonData.m_PlayerInfo.iLv));
			m_lab_ExpNum.text=(int)(m_spr_ExpSprite.fillAmount*100.0f)+"%";
			
			iMaxScore=0;

			
			// Offline, only the base coin count is added to the player's silver, and the best
			// score is compared against the base TotalScore.
			CommonData.m_PlayerInfo.iSilver+=(int)GameManager.instance.coin;
			
			if(GameManager.instance.TotalScore>CommonData.m_PlayerInfo.iScore)
			{
				iMaxScore=(int)GameManager.instance.TotalScore;
				CommonData.m_PlayerInfo.iScore=(int)GameManager.instance.TotalScore;
			}
			
			numPlayTime=Time.time;
			isPlay=true;
			
			AudioController.instance.PlayResultView();
			
			// At guide step 1 the guide points at the back button, and finishing it runs BackMain.
			if(PlayerPrefs.GetInt("NowNewGuideKey")==1)
			{
				NewGuideManage.Show(backBtnPosition,NewGuideArowLabelType.nothing,true,BackMain);
			}
		
		}
	}
	
	private void NoConnet()
	{
		CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200010),CommonPromptBtnType.ok,BackMain);
	}
	
	
	/// <summary>
	/// At guide step 6 it replaces the current guide with one pointing at the upgrade button;
	/// confirming it runs UpRole.
	/// </summary>
	private void GoToUpGradeRole()
	{
		if(PlayerPrefs.GetInt("NowNewGuideKey")==6)
		{
			NewGuideManage.instance.isNotClose=true;
			NewGuideManage.Close();
			NewGuideManage.Show(LanguageManager.GetInstance().Get(900012),NewGuideManage.instance.promptPosition1,upRoleBtnPosition,CommonData.m_CurrentSelectCharacter.iType,NewGuideArowLabelType.nothing,true,false,UpRole);
			NewGuideManage.instance.SetMask();
			NewGuideManage.instance.SetLeftMask(true);
		}
	}
	
	/// <summary>
	/// Sets isNotClose before Close, as BackMain does, then leaves through UpRoleFun.
	/// </summary>
	private void UpRole()
	{
		NewGuideManage.instance.isNotClose=true;
		NewGuideManage.Close();
		UpRoleFun(null);
	}
	
	private void BackMain()
	{
		NewGuideManage.instance.isNotClose=true;
		NewGuideManage.Close();
		BackFun(null);
	}
	
	/// <summary>
	/// Replaces CommonData.m_TaskList with the server's daily list. Rows are refreshed only when
	/// GameManager's own task list is non-empty. Rows beyond the new task count keep their old
	/// data, and the grid is repositioned after any change.
	/// </summary>
	private void OnGetTaskListHandler (Dictionary< string, object > msg)
	{
		CommonData.m_TaskList=new LGTaskListData(DictionaryUnity.GetSafeDictionaryValue(msg, "result"));
		if(GameManager.instance.m_taskList.Count>0)
		{
			int aCount=0;
			foreach(LGTaskItemInfoData taskItem in CommonData.m_TaskList.listTaskItems)
			{
				if(aCount>m_list_Task.Count-1)
				{
					GameObject aColone=NGUITools.AddChild(m_go_TaskLIst,m_go_TaskItemPrant);
					m_list_Task.Add(aColone);
					
					StopTaskItemInfo aInfo=aColone.GetComponent<StopTaskItemInfo>();
					aInfo.InitData(taskItem);
				}
				else
				{
					StopTaskItemInfo aInfo=m_list_Task[aCount].GetComponent<StopTaskItemInfo>();
					aInfo.InitData(taskItem);
				}
				aCount++;
			}
			m_go_TaskLIst.GetComponent<UIGrid>().Reposition();
			
		}
	}
	
	/// <summary>
	/// Handles the run upload. When msg matches the compared entry, it fires the lottery, guide and
	/// daily task requests, stores the result and sets base score, coin and EXP targets. Any other
	/// msg is shown as a prompt.
	/// </summary>
	private void OnGameResultsHandler(Dictionary<string, object> msg)
	{
		
		string msgType=DictionaryUnity.GetSafeStringValue(msg, "msg");
		if(msgType==LanguageManager.GetInstance().Get(100024))
		{
			LoadWaitingView.Close();
				
			//抽奖任务
			Dictionary<string,object> lotteryData=new Dictionary<string, object >();
			lotteryData.Add("uid",PlayerPrefs.GetInt("playerId"));
			
			SendMessage("user.userHandler.getLotteryInfo", lotteryData, OnLuckyTaskListHandler);
			
			// PlayGameCount is incremented only on this path, so offline runs are not counted.
			PlayerPrefs.SetInt("PlayGameCount",PlayerPrefs.GetInt("PlayGameCount")+1);
			
			if(PlayerPrefs.GetInt("NowNewGuideKey")==1)
			{
				Dictionary<string,object> reqData=new Dictionary<string, object >();
				
				reqData.Add("step",PlayerPrefs.GetInt("NowNewGuideKey"));
				
				SendMessage("user.tutorialHandler.finish", reqData, OnFinishNowNewGuideHandler);
			}
			
			if(PlayerPrefs.GetInt("NowNewGuideKey")==6)
			{
				NewGuideManage.Show(LanguageManager.GetInstance().Get(900022),NewGuideManage.instance.promptPosition1,NewGuideArowLabelType.nothing,false,GoToUpGradeRole);
			}
			
			if(PlayerPrefs.GetInt("NowNewGuideKey")==11)
			{
				PlayGameUIManage.instance.NewGuideFinishHandler();
				NewGuideManage.Show(backBtnPosition,NewGuideArowLabelType.nothing,true,BackMain);
				
			}
			
			Dictionary<string,object> getTaskList=new Dictionary<string, object >();
			SendMessage("task.taskHandler.getDayList", getTaskList, OnGetTaskListHandler);
			
			myData=null;
			
			Dictionary<string,object> data=DictionaryUnity.GetSafeDictionaryValue(msg,"result");
			LGResultsData resultsData=new LGResultsData(data);
			myData=resultsData;
			
			
			
			// The online first pass counts to base TotalScore and coin only; SetPlayNum later
			// raises these targets by the bonuses.
			iScorePlayMaxNum=(int)GameManager.instance.TotalScore;
			Debug.Log("iScorePlayMaxNum = "+iScorePlayMaxNum);
			iCoinPlayMaxNum=(int)GameManager.instance.coin;
			iExpPlayMaxNum=resultsData.iExp_now;
			
			iScore=0;
			iCoinNum=0;
			iExp=CommonData.m_PlayerInfo.iExp;
			m_lab_GetScore.text="0";
			m_lab_GetMoney.text="0";
			
			
			// Counts the level caps the gained EXP passes, starting from the pre-run EXP. Example:
			// EXP 80 plus 50 gained at a level with cap 100 gives 130, which passes once (30
			// remains); if the next cap is 120, it stops with iExpLevels = 1. This must run before
			// iExp in CommonData is overwritten with iExp_now.
			iExpLevels=0;
			for(int e=(int)iExp+resultsData.iExp,lv=CommonData.m_PlayerInfo.iLv,max;e>=(max=int.Parse(LanguageManager.GetInstance().Get(key+lv)));e-=max,lv++)
				iExpLevels++;
			CommonData.m_PlayerInfo.iExp=resultsData.iExp_now;
			m_lab_Lv.text=CommonData.m_PlayerInfo.iLv.ToString();
			int expMax=int.Parse(LanguageManager.GetInstance().Get(key+CommonData.m_PlayerInfo.iLv));
			// The bar first shows the final EXP against the current level's cap; Update then
			// redraws it from the old value as iExp climbs.
			m_spr_ExpSprite.fillAmount=(float)resultsData.iExp_now/(float)expMax;
			m_lab_ExpNum.text=(int)(m_spr_ExpSprite.fillAmount*100.0f)+"%";

			iMaxScore=0;

			
			CommonData.m_PlayerInfo.iSilver+=resultsData.iSilver;
			
			if(GameManager.instance.TotalScore>CommonData.m_PlayerInfo.iScore)
			{
				iMaxScore=(int)GameManager.instance.TotalScore;
				CommonData.m_PlayerInfo.iScore=(int)GameManager.instance.TotalScore;
			}
			
			numPlayTime=Time.time;
			isPlay=true;
			isPlayExp=true;
			
			AudioController.instance.PlayResultView();
			
		}
		else
		{
			LoadWaitingView.Close();
			CommonPromptUIManage.Show(msgType,CommonPromptBtnType.ok,null);
		}
	}
	
	
	
	/// <summary>
	/// Advances the stored guide step by one after the server confirms it, then points the guide at
	/// the back button.
	/// </summary>
	private void OnFinishNowNewGuideHandler(Dictionary<string, object> msg)
	{
		PlayerPrefs.SetInt("NowNewGuideKey",PlayerPrefs.GetInt("NowNewGuideKey")+1);
		Debug.Log("finish run!!!-------NowNewGuideKey = "+PlayerPrefs.GetInt("NowNewGuideKey"));
		NewGuideManage.Show(backBtnPosition,NewGuideArowLabelType.nothing,true,BackMain);
	}
	
	/// <summary>
	/// Rebuilds CommonData.m_LuckyTaskList from the response. For each completed type 8 task it
	/// shows a prompt and posts a finish request; every such prompt leads to LuckyTaskFinish on
	/// confirm. When no type 8 task is completed, the type 25 check runs at once.
	/// </summary>
	private void OnLuckyTaskListHandler(Dictionary<string, object> msg)
	{
		Dictionary<string, object> resultMap=DictionaryUnity.GetSafeDictionaryValue(msg,"result");
			
		List<object> taskList=DictionaryUnity.GetSafeListValue(resultMap,"list");
			
		CommonData.m_LuckyTaskList.Clear();
		int index=0;
		if(taskList!=null)
		{
			foreach(object o in taskList)
			{
				Dictionary<string, object> taskData=o as Dictionary<string, object>;
				LGLuckyTaskListData aItem=new LGLuckyTaskListData(taskData);
				if(index>CommonData.m_LuckyTaskList.Count-1)
				{
					CommonData.m_LuckyTaskList.Add(aItem);
				}
				else
				{
					CommonData.m_LuckyTaskList[index]= new LGLuckyTaskListData(taskData);
				}
				index++;
			}
		}
		int finishedCount=0;
		foreach(LGLuckyTaskListData aLuckyTask in CommonData.m_LuckyTaskList)
			{
				if(aLuckyTask.iType==8)
				{
					if(aLuckyTask.iNow>=aLuckyTask.iAim)
					{
						finishedCount++;
						CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200051),CommonPromptBtnType.ok,ShowLuckyTaskFinish);
						
						Dictionary<string,object> lotteryData=new Dictionary<string, object >();
						lotteryData.Add("uid",PlayerPrefs.GetInt("playerId"));
						lotteryData.Add("task_id",aLuckyTask.iId);
						SendMessage("user.userHandler.finishLotteryTask", lotteryData, OnFinishLuckyTaskHandler);
					}
				}
			}
			if(finishedCount==0)
				LuckyTaskFinish();
	}
	
	/// <summary>
	/// Defers the type 25 check by 0.1 s after the prompt callback instead of calling it directly.
	/// </summary>
	private void ShowLuckyTaskFinish()
	{
		Invoke("LuckyTaskFinish",0.1f);
	}
	
	
	/// <summary>
	/// Shows a prompt and posts a finish request for every type 25 task whose progress has reached
	/// its aim.
	/// </summary>
	private void LuckyTaskFinish()
	{
		foreach(LGLuckyTaskListData aLuckyTask in CommonData.m_LuckyTaskList)
		{
			if(aLuckyTask.iType==25)
			{
				if(aLuckyTask.iNow>=aLuckyTask.iAim)
				{
					CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200052),CommonPromptBtnType.ok,null);
					
					Dictionary<string,object> lotteryData=new Dictionary<string, object >();
					lotteryData.Add("uid",PlayerPrefs.GetInt("playerId"));
					lotteryData.Add("task_id",aLuckyTask.iId);
					SendMessage("user.userHandler.finishLotteryTask", lotteryData, OnFinishLuckyTaskHandler);
				}
			}
		}
	}
	
	private void OnFinishLuckyTaskHandler(Dictionary<string, object> msg)
	{
		string msgType=DictionaryUnity.GetSafeStringValue(msg, "msg");
		
		if(msgType==LanguageManager.GetInstance().Get(100024))
		{
			
		}
	}
	
	
	
	/// <summary>
	/// Invoked 0.4 s after the first count-up finishes. For each bonus that is present it reveals
	/// the widget and raises the target to the base plus the bonus; the counters keep their values,
	/// so the second pass only adds the difference. It also records a new best from the
	/// bonus-inclusive score and restarts counting with the EXP bar frozen.
	/// </summary>
	private void SetPlayNum()
	{
		if(GameManager.instance.AddTotalScore<=0)
		{
			m_go_TotalScoreAddNum.transform.localScale=new Vector3(0.0f,0.0f,0.0f);
			NGUITools.SetActive(m_go_TotalScoreAddNum, false);
		}
		else
		{
			NGUITools.SetActive(m_go_TotalScoreAddNum, true);
			iScorePlayMaxNum=(int)GameManager.instance.TotalScore+(int)GameManager.instance.AddTotalScore;
			// The percentage is the sum of the bonus rates times 100, rounded; for example, rates
			// 0.1, 0.05, 0 and 0.2 give "+35%".
			m_lab_TotalScoreAddNumLabel.text="+"+Mathf.RoundToInt((GameManager.instance.PlayerLvAddScoreNum+GameManager.instance.RoleLvAddScoreNum+GameManager.instance.f_ChangeItemAddScore+GameManager.instance.TaskCountAddScoreNum)*100).ToString()+"%";
			
			Debug.Log("iScorePlayMaxNum = "+(GameManager.instance.PlayerLvAddScoreNum+GameManager.instance.RoleLvAddScoreNum+GameManager.instance.f_ChangeItemAddScore+GameManager.instance.TaskCountAddScoreNum)*100.0f);
		}
		if(GameManager.instance.Addcoin<=0)
		{
			m_go_CoinAddNum.transform.localScale=new Vector3(0.0f,0.0f,0.0f);
			NGUITools.SetActive(m_go_CoinAddNum, false);
		}
		else
		{
			NGUITools.SetActive(m_go_CoinAddNum, true);
			iCoinPlayMaxNum=(int)GameManager.instance.coin+(int)GameManager.instance.Addcoin;
			m_lab_CoinAddNumLabel.text="+"+Mathf.RoundToInt((GameManager.instance.PlayerLvAddCoinNum+GameManager.instance.RoleLvAddCoinNum+GameManager.instance.f_ChangeItemAddCoin+GameManager.instance.TaskCountAddScoreNum)*100).ToString()+"%";
		}
		if(iAddExp<=0)
		{
			m_go_ExpAddNum.transform.localScale=new Vector3(0.0f,0.0f,0.0f);
			NGUITools.SetActive(m_go_ExpAddNum, false);
		}
		else
		{
			NGUITools.SetActive(m_go_ExpAddNum, true);
			iExpPlayMaxNum=iGetExp+iAddExp;
		}
		if(GameManager.instance.TotalScore+GameManager.instance.AddTotalScore>CommonData.m_PlayerInfo.iScore)
		{
			iMaxScore=(int)GameManager.instance.TotalScore+(int)GameManager.instance.AddTotalScore;
			CommonData.m_PlayerInfo.iScore=(int)GameManager.instance.TotalScore+(int)GameManager.instance.AddTotalScore;
		}
		numPlayTime=Time.time;
		isPlay=true;
		isPlayExp=false;
	}
	// Update is called once per frame
	void Update () {
		// Each step adds 1/50 of the target, so a pass takes about 50 steps; a score target of
		// 1000 rises by 20 per step and is clamped at 1000.
		if(isPlay)
		{
			if(Time.time>numPlayTime+0.01f)
			{
				numPlayTime=Time.time;
				iScore+=iScorePlayMaxNum/50.0f;
				
				if(iScore>=iScorePlayMaxNum)
				{
					iScore=iScorePlayMaxNum;
				}
				m_lab_GetScore.text=((int)iScore).ToString();
				
				iCoinNum+=iCoinPlayMaxNum/50.0f;
				if(iCoinNum>=iCoinPlayMaxNum)
				{
					iCoinNum=iCoinPlayMaxNum;
				}
				m_lab_GetMoney.text=((int)iCoinNum).ToString();
				
				if(isPlayExp)
				{
					// EXP rises by 1/50 of the gained amount per step. While iExpLevels is above
					// zero, reaching the cap subtracts it, carries the rest into the next level
					// and redraws the level. Once no levels remain, iExp is clamped to iExp_now
					// and the bar stops.
					iExp+=myData.iExp/50.0f;
					int expMax=int.Parse(LanguageManager.GetInstance().Get(key+CommonData.m_PlayerInfo.iLv));
					if(iExp>=iExpPlayMaxNum&&iExpLevels==0)
					{
						Debug.Log("expMax = "+expMax);
						iExp=iExpPlayMaxNum;
						isPlayExp=false;
					}
					else if(iExp>=expMax)
					{
						iExp-=expMax;
						iExpLevels--;
						Debug.Log("exp_now = "+iExp);
						// The level number is raised only when the server result reports a
						// level-up, even though the bar wraps for every counted level.
						if(myData.isLevelup)
							CommonData.m_PlayerInfo.iLv++;
						m_lab_Lv.text=CommonData.m_PlayerInfo.iLv.ToString();
						expMax=int.Parse(LanguageManager.GetInstance().Get(key+CommonData.m_PlayerInfo.iLv));
					}
					m_spr_ExpSprite.fillAmount=iExp/(float)expMax;
					m_lab_ExpNum.text=(int)(m_spr_ExpSprite.fillAmount*100.0f)+"%";
				}
				
				// Exact float equality works here only because each counter is clamped to its
				// target above.
				if(iScore==iScorePlayMaxNum&&iCoinNum==iCoinPlayMaxNum&&iExp==iExpPlayMaxNum)
				{
					if(iAdd_key==0)
					{
						Debug.Log("stop play");
						isPlay=false;
						iAdd_key++;
						gameObject.animation.Play();
						Invoke("SetPlayNum",0.4f);
					}
					else if(iAdd_key==1)
					{
						Debug.Log("start play addNum");
						isPlay=false;
						// In the second pass, the best-score label shows the bonus-inclusive score
						// if it beats the stored best, and otherwise the stored best.
						if(iScorePlayMaxNum>CommonData.m_PlayerInfo.iScore)
						{
							m_lab_MyMaxScore.text=((int)iScorePlayMaxNum).ToString();
						}
						else
							m_lab_MyMaxScore.text=CommonData.m_PlayerInfo.iScore.ToString();
					}
				}
			}
		}
	}
}
