/*
 * Drives a checkpoint selection panel. ShowPlay(true) plays the show animation once and calls
 * Init, which shows a waiting view and asks the server for the checkpoint list. The reply handler
 * fills a pool of item objects, repositions the grid and may show a guide arrow on the play
 * button. Choosing an item makes it the selected one and writes its id into
 * CommonData.m_CurrentSelectFB. The play and back buttons start the close animation and set a
 * flag, and Update swaps panels once the animation has stopped.
 */
using System.Collections.Generic;
using LGMiniJSON;
using UnityEngine;

public class ChangeCheckpointManage : LGSocketMonoBehaviour {

	/// <summary>
	/// Guards against a repeated ShowPlay(true): the show animation and Init run only once per
	/// open, and a close resets the guard.
	/// </summary>
	private bool isPlayAnimation = true;

	private GameObject m_go_CheckpointList;
	private GameObject m_go_CheckpointItemPrant;
	
	private GameObject m_go_BackBtn;
	private GameObject m_go_PlayBtn;

	private CheckpointItemInfo info_now;

	/// <summary>
	/// Pool of row objects that persists across reloads, so later list replies reuse these rows
	/// instead of creating new ones.
	/// </summary>
	public List<GameObject> m_list_CheckpoinList = new List<GameObject>();

	public Vector3 playBtnPosition;
	
	// Use this for initialization
	void Start () {
	}
	protected override void LGAwake()
	{
		
		Bind (ref m_go_CheckpointList, "LG_Go_CheckpointList");		
		m_go_CheckpointItemPrant = Resources.Load("Prefabs/UI/Checkpoint/LG_Go_CheckpointItem") as GameObject;
		
		Bind(ref m_go_PlayBtn,"LG_Btn_PlayGame");
		m_go_PlayBtn.GetComponent<NormalButton>().NormalButtonOnClick = PlayFun;
		Bind(ref m_go_BackBtn, "LG_Btn_BackBtn");
		m_go_BackBtn.GetComponent<NormalButton>().NormalButtonOnClick = BackFun;

		// Fixed screen position that the new-player guide arrow points at.
		playBtnPosition = new Vector3(280,-780,0);
	}

	private bool isbackUpUI;
	private bool isGotoNextUI;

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
			// CompleteOthers holds the close animation until the running animations end, so
			// Update's isPlaying checks wait for the whole sequence.
			gameObject.animation.PlayQueued("CloseUIAnimation", QueueMode.CompleteOthers);
			isPlayAnimation = true;
		}
	}
	
	public void PlayFun(GameObject go)
	{
		ShowPlay (false);
		isGotoNextUI = true;
	}
	
	public void BackFun(GameObject go)
	{
		ShowPlay (false);
		isbackUpUI = true;
	}
	
	public void Init()
	{
		LoadWaitingView.Show ();

		m_go_BackBtn.GetComponent<NormalButton>().Reset();
		// Clearing the selection here means the handler only reapplies one if an item was chosen
		// while the request was pending.
		info_now = null;
		
		Dictionary<string, object> messageData = new Dictionary<string,object>(); 
		SendMessage( "fight.copyHandler.getList", messageData, OnGetCheckpointListHandler);
	}
	
	void OnGetCheckpointListHandler(Dictionary<string,object> msg)
	{

		LGCheckpointListData checkpointlistdata = new LGCheckpointListData(msg);
		if(checkpointlistdata.listCheckpoint.Count>0)
		{
			int i = 0;
			foreach(LGCheckpointItemData checkpointitemdata in checkpointlistdata.listCheckpoint)
			{
				// Rows beyond the pool are created and get their callbacks; existing rows are only
				// re-initialised and keep the callbacks set when they were created. For example,
				// with 3 pooled rows and 5 items, rows 0 to 2 are reused and 2 new rows are added.
				if(i > m_list_CheckpoinList.Count - 1)
				{
					GameObject go_checkpointitem = NGUITools.AddChild(m_go_CheckpointList, m_go_CheckpointItemPrant);
					m_list_CheckpoinList.Add(go_checkpointitem);
					
					CheckpointItemInfo checkpointiteminfo = go_checkpointitem.GetComponent<CheckpointItemInfo>();
					checkpointiteminfo.Init(checkpointitemdata);
					checkpointiteminfo.uplock = UpLockItemFun;
					checkpointiteminfo.change = ChangeItemFun;
				}
				else
				{
					CheckpointItemInfo checkpointiteminfo = m_list_CheckpoinList[i].GetComponent<CheckpointItemInfo>();
					checkpointiteminfo.Init(checkpointitemdata);
				}
				i++;
			}
			
			if(info_now != null)
			{
				ChangeItemFun(info_now);
			}
		}
		// The grid is repositioned and the scroll view reset after the children change, so the new
		// rows are laid out and scrolled to the start.
		m_go_CheckpointList.GetComponent<UIGrid>().Reposition();
		m_go_CheckpointList.GetComponent<UIScrollView>().ResetPosition();
		
		LoadWaitingView.Close ();


		// For stored guide keys 1, 5, 10 and 11, or when CommonData.isUpLockCar is set, the guide
		// points at the play button, and completing it calls PlayGameHandler.
		if (PlayerPrefs.GetInt("NowNewGuideKey") == 1) {
			Debug.Log("NowNewGuideKey = "+PlayerPrefs.GetInt("NowNewGuideKey"));
			NewGuideManage.Show(playBtnPosition, NewGuideArowLabelType.nothing,true,PlayGameHandler);
		}else if(PlayerPrefs.GetInt("NowNewGuideKey") == 5){
			NewGuideManage.Show(playBtnPosition, NewGuideArowLabelType.nothing,true,PlayGameHandler);
		}else if(PlayerPrefs.GetInt("NowNewGuideKey") == 10){
			NewGuideManage.Show(playBtnPosition, NewGuideArowLabelType.nothing,true,PlayGameHandler);
		}else if(PlayerPrefs.GetInt("NowNewGuideKey") == 11){
			NewGuideManage.Show(playBtnPosition, NewGuideArowLabelType.nothing,true,PlayGameHandler);
		}
		else if(CommonData.isUpLockCar){
			
			NewGuideManage.Show(playBtnPosition, NewGuideArowLabelType.nothing,true,PlayGameHandler);
			
		}
	}

	void PlayGameHandler()
	{
		// PlayFun ignores its argument, so null is enough here.
		PlayFun(null);
	}

	public void ChangeItemFun(CheckpointItemInfo info)
	{
		Debug.Log("Change!!");
		// Every row is visited: the matching row becomes Change, a row that was previously Change
		// goes back to Normal, and Lock rows are left as they are.
		foreach(GameObject checkpointitem in m_list_CheckpoinList)
		{
			CheckpointItemInfo checkpoint = checkpointitem.GetComponent<CheckpointItemInfo>();
			if(checkpoint.iId == info.iId)
			{
				checkpoint.ShowItemState(ItemState.Change);
				info_now = info;
				// The start request sends m_CurrentSelectFB (fbInfoList[0] after login, which also marks the current stage).
				CommonData.m_CurrentSelectFB.iId = info.iId;
			}
			else if(checkpoint.myState == ItemState.Change)
			{
				checkpoint.ShowItemState(ItemState.Normal);
			}
		}
	}

	public void UpLockItemFun(CheckpointItemInfo info)
	{
		Debug.Log("UpLock!!");
		
		Dictionary<string, object> messageData = new Dictionary<string,object>(); 
		// Sends the stage id with pay set to 1.
		messageData["stage"] = info.iId; 
		messageData["pay"] = 1;
		SendMessage( "fight.copyHandler.unlock", messageData, OnUpLockCheckpointHandler);
	}
	
	void OnUpLockCheckpointHandler(Dictionary<string,object> msg)
	{
		string str_Message = DictionaryUnity.GetSafeStringValue(msg, "msg");
		
		// Success is found by comparing the reply text with localized string 100024. On success,
		// Init reloads the list so the unlocked row changes state, and the main and resource views
		// are refreshed.
		if(str_Message == LanguageManager.GetInstance().Get(100024))
		{
			CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100034),CommonPromptBtnType.ok);
			Init();
			UIController.instance.UpDataResousceAndMain();
		}
		else
		{
			CommonPromptUIManage.Show(str_Message,CommonPromptBtnType.ok);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		// Removes any Rigidbody that has been added to the panel object, checked every frame.
		if (this.gameObject.GetComponent<Rigidbody> () != null) {
			Destroy(this.gameObject.GetComponent<Rigidbody>());
		}
		// Each flag is acted on only once the close animation has stopped, and it is then cleared
		// so the panel swap happens once.
		if (isbackUpUI && !this.gameObject.animation.isPlaying) {
			
			UIController.instance.DisappearController(this.gameObject);
			UIController.instance.AppearMain();
			isbackUpUI = false;
		}
		
		if (isGotoNextUI && !this.gameObject.animation.isPlaying) {
			UIController.instance.DisappearController(this.gameObject);
			//换车
			UIController.instance.AppearController(UIController.instance.m_go_ChangeItemUI);
			isGotoNextUI = false;
		}
	}
}
