/*
 * Runs the revive-or-decline screen shown after the player dies. Init either starts a countdown
 * or, during guide step 5, hands control to the new-player guide. The countdown advances through
 * TweenScale finish callbacks and declines by itself when it runs out. Yes goes to a server
 * tutorial call or an Android "order" call, and No goes to revival after an end rush or to the
 * results screen. The isPlayCD flag, shared by these paths, stops a timeout that arrives after a
 * choice from declining a second time.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResurrectionUIManage : LGSocketMonoBehaviour {
	/// <summary>
	/// Revive price in the in-game currency; OOnReLiveHandler replaces it with the server's
	/// "emoney" value and ResetMoneyNum sets it back to 20.
	/// </summary>
	public int startMoney = 20;
	private int startRmb = 2;

	private GameObject m_go_NoUseBtn;
	private GameObject m_go_YesUseBtn;

	private GameObject m_go_MoneyType;
	private UISprite m_spr_MoneyType;
	private GameObject m_go_MoneyNum;
	private UILabel m_lab_MoneyNum;

	private GameObject m_go_ResurrectionCD;
	private UISprite m_spr_ResurrectionCD;

	/// <summary>
	/// Screen point the guide arrow aims at in CountiueGuide; LGAwake sets it to (190, -395, 0).
	/// </summary>
	public Vector3 relivePosition;

	/// <summary>
	/// The second pair of assignments overwrites the first, so the RMB icon and a label like "2"
	/// plus text 100058 are what remain.
	/// </summary>
	void Start(){
		m_spr_MoneyType.spriteName = "main_res_diamond";
		m_spr_MoneyType.MakePixelPerfect();
		m_lab_MoneyNum.text = "X" + startMoney.ToString ();

		m_spr_MoneyType.spriteName = "shop_icon_rmb";
		m_spr_MoneyType.MakePixelPerfect();
		m_lab_MoneyNum.text = startRmb.ToString() + LanguageManager.GetInstance().Get(100058);
	}

	/// <summary>
	/// Start, Init and the countdown all use the sprite and label references bound here.
	/// </summary>
	protected override void LGAwake()
	{
		Bind(ref m_go_NoUseBtn, "LG_Btn_NoUse");
		UIEventListener.Get (m_go_NoUseBtn).onClick = new UIEventListener.VoidDelegate (ClickNoUseFun);
		Bind(ref m_go_YesUseBtn, "LG_Btn_YesUse");
		UIEventListener.Get (m_go_YesUseBtn).onClick = new UIEventListener.VoidDelegate (ClickYesUseFun);

		Bind(ref m_go_MoneyType, "LG_Spr_Num");
		m_spr_MoneyType = m_go_MoneyType.GetComponent<UISprite> ();
		Bind(ref m_go_MoneyNum, "LG_Lbl_MoneyNum");
		m_lab_MoneyNum = m_go_MoneyNum.GetComponent<UILabel> ();

		Bind(ref m_go_ResurrectionCD, "LG_Spr_ResurrectionCD");
		m_spr_ResurrectionCD = m_go_ResurrectionCD.GetComponent<UISprite> ();

		relivePosition = new Vector3 (190, -395, 0);
	}

	/// <summary>
	/// Shows the resurrection CD.
	/// </summary>
	public void ShowResurrectionCD()
	{
		AudioController.instance.PlayCountDown();
		m_spr_ResurrectionCD.spriteName = "resurrection_num_01";
		m_spr_ResurrectionCD.MakePixelPerfect();

		// Each digit pops from 1.2 down to 0.95 over one second, and the tween calls
		// ResurrectionCDAnimation by name when it finishes.
		m_go_ResurrectionCD.transform.localScale = new Vector3 (1.2f, 1.2f, 1f);
		cd_count = 1;
		Vector3 target = new Vector3 (0.95f,0.95f,1.0f);
		TweenScale.Begin (m_go_ResurrectionCD, 1f, target);
		m_go_ResurrectionCD.GetComponent<TweenScale> ().callWhenFinished = "ResurrectionCDAnimation";
		isPlayCD = true;
	}

	public int cd_count;
	/// <summary>
	/// 复活界面里面，显示倒计时嘛
	/// </summary>
	public void ResurrectionCDAnimation()
	{
		// The tweens chain one after another: the first ends at about 1s with cd_count 2, and the
		// fifth ends at about 5s with cd_count 6, which closes the countdown.
		cd_count++;
		m_spr_ResurrectionCD.spriteName = "resurrection_num_0" + cd_count.ToString();
		m_spr_ResurrectionCD.MakePixelPerfect();

		m_go_ResurrectionCD.transform.localScale = new Vector3 (1.2f, 1.2f, 1f);
		Vector3 target = new Vector3 (0.95f,0.95f,1.0f);
		TweenScale.Begin (m_go_ResurrectionCD, 1f, target);
		m_go_ResurrectionCD.GetComponent<TweenScale> ().callWhenFinished = "ResurrectionCDAnimation";
		// The next tween is started before this check, so on the last step CloseResurrectionCD
		// disables it straight away.
		if (cd_count >5) {
			CloseResurrectionCD ();
		}else{
			AudioController.instance.PlayCountDown ();
		}
	}

	/// <summary>
	/// Closes the resurrection CD.
	/// </summary>
	public void CloseResurrectionCD()
	{
		TweenScale ts_resurrectionCD = m_go_ResurrectionCD.GetComponent<TweenScale> ();
		ts_resurrectionCD.enabled = false;
		// The decline runs only while the countdown is still live; a Yes or No click clears
		// isPlayCD first.
		if(isPlayCD)
		{
			ClickNoUseFun (null);
			isPlayCD = false;
		}
	}

	private bool isPlayCD;
	public void ClickNoUseFun(GameObject go)
	{
		TweenScale ts_resurrectionCD = m_go_ResurrectionCD.GetComponent<TweenScale> ();
		ts_resurrectionCD.enabled = false;
		isPlayCD = false;
		PlayGameUIManage.instance.CloseResurrectionUIFun ();
		CameraFollowScript.instance.SwitchCameraToNear ();
		Debug.Log ("镜头拉近");

		// With m_EndRushtrue set but m_haveEndRush clear, this branch closes the screen and does
		// nothing more.
		if (GameManager.instance.m_EndRushtrue) {

			if (GameManager.instance.m_haveEndRush) {
				GameManager.instance.m_haveEndRush = false;
				GameManager.instance.TempRolePos = null;
				GameManager.instance.ReLivePos ();
				GameManager.instance.ReLive ();
				GameManager.instance.ReRush (true);
			}

		} else {
			
			CameraFollowScript.instance.SwitchCameraToNear ();
			// Invoke looks ResultsUIFun up by name, so renaming that method stops the results
			// screen from opening.
			Invoke ("ResultsUIFun", 1);

		}
	}

	public void ClickYesUseFun(GameObject go)
	{
		isPlayCD = false;
		// At guide step 5, Yes finishes the tutorial on the server instead of paying; the reply
		// goes to OnFinishNowNewGuideHandler.
		if (PlayerPrefs.GetInt ("NowNewGuideKey") == 5) {
			LoadWaitingView.Show ();
			Dictionary<string, object> msg = new Dictionary<string, object> ();
			this.SendMessage ("user.tutorialHandler.finish", msg, OnFinishNowNewGuideHandler);
		} else {

			LoadWaitingView.Show();
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))  
			{
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))  
				{

					// When online, the order gets a second argument made of 201 and the player id,
					// e.g. "201,12345" for id 12345.
					if(CommonFuntion.IsConnectNetwork())
					{
						jo.Call("order", "YOUR_PAY_CODE",201+","+CommonData.m_PlayerInfo.iId.ToString()); // 传字符串参数给本地（安卓原生）方法
					}
					else
					{
						jo.Call("order", "YOUR_PAY_CODE"); // 传字符串参数给本地（安卓原生）方法
					}
				}
			}
		}
	}

	private void IOSPay()
	{
		var pDictionary1 = Json.Deserialize(TxtHelper.ReadTxtFileToString("TxtFiles/DiamondConfig")) as Dictionary<string, System.Object>;
		LGShopListData data = new LGShopListData();

		List<object> listConfig = DictionaryUnity.GetSafeListValue(pDictionary1, "ConfigsIphone");
		if(listConfig != null)
		{
			foreach (object arrEvrey in listConfig)
			{
				Dictionary<string, System.Object> d = arrEvrey as Dictionary<string, System.Object>;
				LGDiamond dm = new LGDiamond(d);
				data.listDiamonds.Add(dm);
			}
		}
		for(int i = 0; i < data.listDiamonds.Count; i++)
		{
			// Buys the first product whose iCost_rmb * 10 reaches startMoney, or the last one if
			// none does; with costs 1 and 3 and startMoney 20, 10 < 20 and 30 >= 20, so it picks
			// the second.
			if (data.listDiamonds[i].iCost_rmb*10 >= startMoney || i == data.listDiamonds.Count-1)
			{
				//购买商品
				IAPExample.Buy(data.listDiamonds[i].strPro_Id,CommonData.m_PlayerInfo.iId.ToString());
				break;
			}
		}
	}

	public void OnReLiveHandler(Dictionary<string, System.Object> msg)
	{
		string strMsg = DictionaryUnity.GetSafeStringValue (msg, "msg");
		// The reply counts as a success only when its "msg" exactly equals localized string
		// 100024; any other text is shown in a prompt.
		if (strMsg == LanguageManager.GetInstance ().Get (100024)) {

			Dictionary<string, System.Object> result = DictionaryUnity.GetSafeDictionaryValue (msg, "result");

			startMoney = DictionaryUnity.GetSafeIntValue (result, "emoney");
			m_lab_MoneyNum.text = "X" + startMoney.ToString ();

			GameManager.instance.isSkillRelive = false;
			GameManager.instance.DelayReLive ();
			LoadWaitingView.Close ();

			PlayGameUIManage.instance.CloseResurrectionUIFun ();

			PlayGameUIManage.instance.UpDataResousce ();
		} else {
			LoadWaitingView.Close ();
			CommonPromptUIManage.Show (strMsg, CommonPromptBtnType.ok);
		}
	}
	/// <summary>
	/// 清除复活金币数量
	/// </summary>
	public void ResetMoneyNum()
	{
		// Does nothing until LGAwake has bound the label; unlike Start and OnReLiveHandler, the
		// reset text has no "X" prefix.
		if (m_lab_MoneyNum != null)
		{
			this.startMoney = 20;
			m_lab_MoneyNum.text = startMoney.ToString ();
		}
	}

	public void Init()
	{
		Debug.Log ("NowNewGuideKey = " + PlayerPrefs.GetInt ("NowNewGuideKey"));
		// At guide step 5 the countdown tween is stopped and a guide prompt waits for
		// CountiueGuide; otherwise cd_count is cleared and the countdown starts.
		if (PlayerPrefs.GetInt ("NowNewGuideKey") == 5) {

			TweenScale ts_resurrectionCD = m_go_ResurrectionCD.GetComponent<TweenScale> ();
			ts_resurrectionCD.enabled = false;

			NewGuideManage.Show(LanguageManager.GetInstance().Get(900020), NewGuideManage.instance.promptPosition1, NewGuideArowLabelType.nothing, false, CountiueGuide);
		} else {
			cd_count = 0;
			ShowResurrectionCD ();
		}
	}

	public void CountiueGuide()
	{

		if (PlayerPrefs.GetInt ("NowNewGuideKey") == 5) {

			NewGuideManage.instance.isNotClose = true;
			NewGuideManage.Close ();
			// Points the guide at relivePosition and gives it the no-argument ClickYesUseFun, so a
			// tap on the guide counts as choosing Yes.
			NewGuideManage.Show(LanguageManager.GetInstance().Get(900021), NewGuideManage.instance.promptPosition1, relivePosition, CommonData.m_CurrentSelectCharacter.iType, NewGuideArowLabelType.nothing, true, false, ClickYesUseFun);

			NewGuideManage.instance.SetMask ();
			NewGuideManage.instance.SetLeftMask (true);
		}

	}

	/// <summary>
	/// Adapts the click handler to the guide's parameterless callback.
	/// </summary>
	private void ClickYesUseFun ()
	{
		ClickYesUseFun (null);
	}
	public void ResultsUIFun()
	{
		PlayGameUIManage.instance.ShowResultsUIFun();
	}

	private void OnFinishNowNewGuideHandler(Dictionary<string, System.Object> msg)
	{
		string strMsg = DictionaryUnity.GetSafeStringValue (msg, "msg");
		if (strMsg == LanguageManager.GetInstance ().Get (100024)) {
			Debug.Log("finish newguide finish play game!!");
			// Moves the stored guide step past 5, so later deaths take the normal countdown and
			// payment path.
			PlayerPrefs.SetInt("NowNewGuideKey",PlayerPrefs.GetInt("NowNewGuideKey")+1);
			GameManager.instance.isSkillRelive = false;
			GameManager.instance.DelayReLive ();
			NewGuideManage.Close();
			PlayGameUIManage.instance.CloseResurrectionUIFun();
			LoadWaitingView.Close();
		} else {
			// A refused finish is shown, and its OK points the guide at Yes again.
			LoadWaitingView.Close ();
			CommonPromptUIManage.Show (strMsg, CommonPromptBtnType.ok, CountiueGuide);
		}
	}

	// Update is called once per frame
	private void Update () {
		
	}
}
