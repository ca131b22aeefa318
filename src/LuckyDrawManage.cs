/*
 * Runs a lucky-draw screen where the player opens a chest for puzzle fragments and pages through
 * up to seven puzzles that show the fragments they own. LGAwake binds the buttons and builds one
 * page dot per puzzle, and Init refreshes the open count and the task list from the server. A draw
 * goes through OnGetDebrisHandler, and then a chain of Invoke calls plays the chest, records the
 * fragment and re-enables the buttons. GetpuzzleId and GetdebrisId carry the drawn fragment from
 * one step to the next. Sharing takes a screenshot, and a successful share reports the task id
 * that the task-list handler stored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class LuckyDrawManage : LGSocketMonoBehaviour
{
    private GameObject m_go_PuzzleBtn;
	private GameObject m_go_LuckyDrawBtn;
	private GameObject m_go_BackBtn;
	private GameObject m_go_ShareBtn;
	private GameObject m_go_OpenBtn;
	private GameObject m_go_OpenCount;
	private UILabel    m_lab_OpenCount;
	private GameObject m_go_GetDebris;
	private UISprite   m_spr_GetDebris;
	
	private GameObject m_go_PuzzleList;
	private GameObject m_go_BaoModel;
	private Quaternion baoModelStartRotation;
	private GameObject m_go_PageList;
	private GameObject m_go_PageItemPrant;
	
	/// <summary>
	/// Filled by LGAwake in suffix order 0 to 6, so index = server group id minus one.
	/// </summary>
	public  List<PuzzleInfo> m_list_puzzles = new List<PuzzleInfo>();//拼图list
	private List<PageItemInfo> m_list_page = new List<PageItemInfo>();//页面list
	private Vector3 startListPosition;
	public bool isResetPage = true;
	/// <summary>
	/// Index of the puzzle page now shown; MovePuzzleList and the drag handler keep it in
	/// 0..m_list_puzzles.Count-1.
	/// </summary>
	private int count;
	/// <summary>
	/// Set true only by the puzzle button and false by Init; it decides whether a chip response
	/// rebuilds the puzzle pages or only updates the open count.
	/// </summary>
	private bool  isShowPuzzleList;
	public  bool isPlayAnimation = true;
	
	/// <summary>
	/// Used only as the denominator of the open-count label, e.g. "2/4".
	/// </summary>
	private int openMaxCount = 4;//打开宝箱总共次数
	
	/// <summary>
	/// Indexed by puzzle index; the chip handler reads entries 0 to 6 while matching puzzles exist.
	/// </summary>
	public List<UIAtlas> m_list_puzzleAtlas = new List<UIAtlas>();
	
	/// <summary>
	/// 1-based group id from the last draw, read after delays by GetDebrisResults and by the chip
	/// handler to pick a page.
	/// </summary>
	private int GetpuzzleId = 1;
	private int GetdebrisId = 1;
	/// <summary>
	/// Id of a completed type-24 task, sent with finishLotteryTask after a successful share.
	/// </summary>
	private int itaskId;
	
	void Start () {
		
	}
	
	protected override void LGAwake ()
	{
		Bind(ref m_go_PuzzleBtn, "LG_Btn_PuzzleBtn");
		m_go_PuzzleBtn.GetComponent<NormalButton>().NormalButtonOnClick = ShowPuzzleFun;
		Bind(ref m_go_LuckyDrawBtn, "LG_Btn_LuckyDrawBtn");
		m_go_LuckyDrawBtn.GetComponent<NormalButton>().NormalButtonOnClick = ShowLuckyDrawFun;
		NGUITools.SetActive(m_go_LuckyDrawBtn, false);
		Bind(ref m_go_BackBtn, "LG_Btn_BackBtn");
		m_go_BackBtn.GetComponent<NormalButton>().NormalButtonOnClick = BackFun;
		Bind(ref m_go_ShareBtn, "LG_Btn_ShareBtn");
		UIEventListener.Get(m_go_ShareBtn).onClick = ShareFun;
		Bind(ref m_go_OpenBtn, "LG_Btn_OpenBtn");
		m_go_OpenBtn.GetComponent<NormalButton>().NormalButtonOnClick = LuckyDrawFun;
		Bind(ref m_go_OpenCount, "LG_Lbl_OpenCount");
		m_lab_OpenCount = m_go_OpenCount.GetComponent<UILabel>();
		Bind(ref m_go_GetDebris, "LG_Spr_GetDebris");
		m_spr_GetDebris = m_go_GetDebris.GetComponent<UISprite>();
		Bind (ref m_go_PuzzleList, "LG_Go_PuzzleList");
		Bind(ref m_go_BaoModel, "LG_Go_BaoModel");
		baoModelStartRotation = m_go_BaoModel.transform.rotation;
		Bind(ref m_go_PageList, "LG_Go_PageList");
		m_go_PageItemPrant = Resources.Load("Prefabs/RoleItems/LG_Go_PageItem") as GameObject;
		// Searches m_list for names ending in 0..6, so list order follows the suffix and not the
		// hierarchy order; a missing name is skipped, and each found puzzle gets a page dot
		// numbered i.
		for(int i=0;i<7;i++){
			foreach(GameObject var in m_list){
				if(var.name == "LG_Go_PuzzleOne"+i.ToString()){
					m_list_puzzles.Add(var.GetComponent<PuzzleInfo>());
					var.GetComponent<PuzzleInfo>().iMyNum = i;
					UIEventListener.Get(var).onPress = PressMoveFun;
					UIEventListener.Get(var).onDrag   = DragFun;
					GameObject pageObject = NGUITools.AddChild(m_go_PageList,m_go_PageItemPrant);
					PageItemInfo page = pageObject.GetComponent<PageItemInfo>();
					if(page!=null){
						page.Init(i,false);
					}
					m_list_page.Add(page);
					// Re-laying out the grid after each added dot keeps the dots evenly spaced.
					m_go_PageList.GetComponent<UIGrid>().Reposition();
					isResetPage = false;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// true plays the draw animation once, until a false call re-arms isPlayAnimation; false queues
	/// the puzzle animation behind any running clip.
	/// </summary>
	public void ShowPlay(bool flag){
		if(flag){
			if(isPlayAnimation){
				gameObject.animation.Play("LuckyDrawAnim_LuckyDraw");
				isPlayAnimation = false;
			}
		}else{
			gameObject.animation.PlayQueued("LuckyDrawAnim_Puzzle",QueueMode.CompleteOthers);
			isPlayAnimation = true;
		}
	}
	
	public void BackFun(GameObject go){
		Debug.Log("Back");
		NGUITools.SetActive(m_go_LuckyDrawBtn, false);
		NGUITools.SetActive(m_go_PuzzleBtn, true);
		NGUITools.SetActive(this.gameObject, false);
		
	}
	
	public void LuckyDrawFun(GameObject go){
		LoadWaitingView.Show();
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["uid"] = PlayerPrefs.GetInt("playerId");
		SendMessage("user.userHandler.lottery", data, OnGetDebrisHandler);
	}
	
	/// <summary>
	/// The waiting view opened by LuckyDrawFun is closed here whatever the reply.
	/// </summary>
	private void OnGetDebrisHandler(Dictionary<string,object> msg){
		LoadWaitingView.Close();
		string msgInfo   = DictionaryUnity.GetSafeStringValue(msg,"msg");
		// Success is detected by comparing the reply text with localized string 100024; any other
		// text shows prompt 100052 and changes nothing.
		if(msgInfo == LanguageManager.GetInstance().Get(100024)){
			LGLuckyDrawGetDebrisData LuckyDrawGetDebrisData = new LGLuckyDrawGetDebrisData(msg);
			NGUITools.SetActive(m_go_BaoModel,true);
			// Resetting rotation and stopping before queueing "open" makes a repeat draw start
			// from the chest's original pose.
			m_go_BaoModel.transform.rotation = baoModelStartRotation;
			m_go_BaoModel.animation.Stop();
			m_go_BaoModel.animation.PlayQueued("open",QueueMode.CompleteOthers);
			Debug.Log("play open");
			GetpuzzleId = LuckyDrawGetDebrisData.result.chips.iGroup;
			GetdebrisId = LuckyDrawGetDebrisData.result.chips.iChip;
			CommonData.can_OpenCount = LuckyDrawGetDebrisData.result.iNum;
			
			// The buttons stay unclickable for about 3 seconds: 0.5 s to ShowOpenBaoxiang, 1.5 s
			// to GetDebrisResults, 1.0 s to ResetBtnState.
			m_go_LuckyDrawBtn.collider.enabled = false;
			m_go_PuzzleBtn.collider.enabled = false;
			m_go_OpenBtn.collider.enabled = false;
			m_go_BackBtn.collider.enabled = false;
			NGUITools.SetActive(m_go_GetDebris, false);
			Invoke("ShowOpenBaoxiang",0.5f);
			m_lab_OpenCount.text = CommonData.can_OpenCount.ToString()+"/"+openMaxCount.ToString();
			// Converts the 1-based group to an atlas index, e.g. group 3, chip 5 uses atlas 2.
			SetGetDebris(GetpuzzleId-1,GetdebrisId);
		}else{
			CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100052),CommonPromptBtnType.ok);
		}
	}
	
	private void ShowOpenBaoxiang(){
		NGUITools.SetActive(m_go_GetDebris, true);
		gameObject.animation.PlayQueued("LuckyDrawAnim_OpenBaoxiang",QueueMode.CompleteOthers);
		Invoke("GetDebrisResults",1.5f);
	}
	
	private void SetGetDebris(int puzzleId,int debrisId){
		m_spr_GetDebris.atlas = m_list_puzzleAtlas[puzzleId];
		// Fragment 5 gives "puzzle_icon_05".
		m_spr_GetDebris.spriteName = "puzzle_icon_0"+debrisId.ToString();
		m_spr_GetDebris.MakePixelPerfect();
	}
	
	/// <summary>
	/// A fragment not yet in the puzzle's list is added and plays GetDebris; one already owned
	/// plays GetMoney. The added id shows as a sprite only when SetShowDebris next runs.
	/// </summary>
	private void GetDebrisResults(){//获取碎片结果
		bool isGetDebrisFlag = true;
		foreach(int var in m_list_puzzles[GetpuzzleId-1].m_list_Debris){
			if(var == GetdebrisId){
				isGetDebrisFlag = false;
			}
		}
		if(isGetDebrisFlag){
			m_list_puzzles[GetpuzzleId-1].AddDebris(GetdebrisId);
			gameObject.animation.PlayQueued("LuckyDrawAnim_GetDebris",QueueMode.CompleteOthers);
		}else{
			gameObject.animation.PlayQueued("LuckyDrawAnim_GetMoney",QueueMode.CompleteOthers);
		}
		Invoke("ResetBtnState",1.0f);
	}
	
	/// <summary>
	/// Ends the draw sequence: restores the colliders and returns the chest to its idle "ready"
	/// clip.
	/// </summary>
	private void ResetBtnState(){
		m_go_LuckyDrawBtn.collider.enabled = true;
		m_go_PuzzleBtn.collider.enabled = true;
		m_go_OpenBtn.collider.enabled = true;
		m_go_BackBtn.collider.enabled  = true;
		NGUITools.SetActive(m_go_BaoModel,true);
		m_go_BaoModel.animation.Stop();
		m_go_BaoModel.animation.Play("ready");
		Debug.Log("play ready");
	}
	
	private void ShowPuzzleFun(GameObject go){//显示拼图接口
		// Makes the chip reply rebuild the pages instead of only updating the count.
		isShowPuzzleList = true;
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["uid"] = PlayerPrefs.GetInt("playerId");
		SendMessage("user.userHandler.getChips", data, OnGetPuzzlesListHandler);
	}
	
	private void OnGetPuzzlesListHandler(Dictionary<string,object> msg){//获取拼图后的处理函数
		LoadWaitingView.Close();
		LGPuzzleListData PuzzleListData = new LGPuzzleListData(DictionaryUnity.GetSafeDictionaryValue(msg, "result"));
		if(isShowPuzzleList){
			gameObject.animation.Stop();
			NGUITools.SetActive(m_go_LuckyDrawBtn, true);
			NGUITools.SetActive(m_go_PuzzleBtn, false);
			ShowPlay(false);
			// i walks puzzles 1..7, pairing each with atlas i-1 and the server's list{i}s; the
			// loop stops after the seventh.
			int i=1;
			foreach(PuzzleInfo var in m_list_puzzles){
				if(i==1){
					var.Init(m_list_puzzleAtlas[0],1,PuzzleListData.chips.list1s);
				}else if(i==2){
					var.Init(m_list_puzzleAtlas[1],2,PuzzleListData.chips.list2s);
				}else if(i==3){
					var.Init(m_list_puzzleAtlas[2],3,PuzzleListData.chips.list3s);
				}else if(i==4){
					var.Init(m_list_puzzleAtlas[3],4,PuzzleListData.chips.list4s);
				}else if(i==5){
					var.Init(m_list_puzzleAtlas[4],5,PuzzleListData.chips.list5s);
				}else if(i==6){
					var.Init(m_list_puzzleAtlas[5],6,PuzzleListData.chips.list6s);
				}else if(i==7){
					var.Init(m_list_puzzleAtlas[6],7,PuzzleListData.chips.list7s);
					break;
				}
				i++;
			}
			// Opens on the page of the last drawn group; before any draw GetpuzzleId is 1, so page
			// 0.
			MovePuzzleList(GetpuzzleId-1);
		}else{
			
		}
		// Runs whether or not pages were rebuilt, so the reply from Init also refreshes the label.
		CommonData.can_OpenCount = PuzzleListData.iNum;
		m_lab_OpenCount.text = CommonData.can_OpenCount.ToString()+"/"+openMaxCount.ToString();
	}
	
	private void ShowLuckyDrawFun(GameObject go){
        gameObject.animation.Stop();
		NGUITools.SetActive(m_go_LuckyDrawBtn, false);
		NGUITools.SetActive(m_go_PuzzleBtn, true);
		ShowPlay(true);
	}
	
	/// <summary>
	/// Resets the screen: stops animations, idles the chest, and requests chips with the flag
	/// cleared, so only the count updates. It also reloads tasks.
	/// </summary>
	public void Init(){
		gameObject.animation.Stop();
		isShowPuzzleList = false;
		NGUITools.SetActive(m_go_BaoModel,true);
		m_go_BaoModel.animation.Stop();
		m_go_BaoModel.animation.Play("ready");
		Debug.Log("play ready");
		m_lab_OpenCount.text = CommonData.can_OpenCount.ToString()+"/"+openMaxCount.ToString();
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["uid"] = PlayerPrefs.GetInt("playerId");
		SendMessage("user.userHandler.getChips", data, OnGetPuzzlesListHandler);
		InitTask();
	}
	
	private void InitTask(){
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["uid"] = PlayerPrefs.GetInt("playerId");
		SendMessage("user.userHandler.getLotteryInfo", data, OnLuckyTaskListHandler);
	}
	
	/// <summary>
	/// Rebuilds CommonData.m_LuckyTaskList from result.list; a missing list leaves it empty.
	/// </summary>
	private void OnLuckyTaskListHandler(Dictionary<string, object> msg){
		Dictionary<string, object> result = DictionaryUnity.GetSafeDictionaryValue(msg, "result");
		List<object> TaskList = DictionaryUnity.GetSafeListValue(result, "list");
		CommonData.m_LuckyTaskList.Clear();
		int i = 0;
		if(TaskList!=null){
			foreach(object var in TaskList){
				Dictionary<string, object> dict = var as Dictionary<string,object>;
				LGLuckyTaskListData itemInfo = new LGLuckyTaskListData(dict);
				if(i >CommonData.m_LuckyTaskList.Count - 1){
					CommonData.m_LuckyTaskList.Add(itemInfo);
				}else{
					CommonData.m_LuckyTaskList[i] = itemInfo;
				}
				i++;
			}
		}
		foreach(LGLuckyTaskListData var in CommonData.m_LuckyTaskList){
			// Each type-24 task that reached its aim stores its id and shows prompt 200050; with
			// several, the last id wins.
			if(var.iType == 24 && var.iNow >=var.iAim){
				itaskId = var.iId;
				CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200050),CommonPromptBtnType.ok);
			}
		}
	}
	
	private Vector2 dragDelta = new Vector2(0,0);
	
	private void PressMoveFun(GameObject go, bool isPressed){
		if(isPressed){
			// A new touch starts with no drag, so a plain tap pages nothing.
			dragDelta = Vector2.zero;
		}else{
			// On release, a leftward drag (negative x) goes to the next page and a rightward drag
			// to the previous one, each within the page bounds; only the final drag delta counts.
			if(dragDelta.x<0 && Mathf.Abs(dragDelta.x)>=1 &&  count < m_list_puzzles.Count-1){
				MovePuzzleList(++count);
			}else{
				
			}
			if(dragDelta.x>0 && Mathf.Abs(dragDelta.x)>1 && count>0){
				MovePuzzleList(--count);
			}else{
				
			}
		}
	}

	/// <summary>
	/// Overwrites rather than sums, so only the last frame's movement decides the page turn.
	/// </summary>
	private void DragFun(GameObject go, Vector2 delta){
		dragDelta = delta;
	}
	
	private void MovePuzzleList(int num){//移动选中指定的拼图拼图
		count = num;
		foreach(PageItemInfo var in m_list_page){
			if(var.iPageNum == count){
				var.SetPageIcon(true);
			}else{
				var.SetPageIcon(false);
			}
		}
		// Each page is 960 units wide, e.g. page 2 slides the list to x = -1920 over 0.4 s.
		TweenPosition.Begin(m_go_PuzzleList,0.4f,new Vector3(-1*count*960,0,0));
	}

	public void ShareFun(GameObject go){
		Debug.Log("share");
		m_lab_OpenCount.text = CommonData.can_OpenCount.ToString()+"/"+openMaxCount.ToString();
		StartCoroutine(Screenshot());
	}
	
	/// <summary>
	/// Waits for end of frame so ReadPixels sees the rendered screen, encodes PNG, frees the
	/// texture, replaces any old file, then starts sharing with DealShareResults as callback.
	/// </summary>
	IEnumerator Screenshot()
	{
		CommonFuntion.isShareing = true;
		Texture2D cutImage = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, true);
		Rect rect = new Rect (0, 0, (float)Screen.width, (float)Screen.height);
		yield return new WaitForEndOfFrame();
		cutImage.ReadPixels (rect, 0, 0, true);
		cutImage.Apply();
		yield return cutImage;
		var byt = cutImage.EncodeToPNG();
		Destroy(cutImage);
		string filepath = Application.dataPath+"/StreamingAssets/Screenshot.png";
		if (!Directory.Exists(Application.persistentDataPath + "!/assets/")) {
			Directory.CreateDirectory(Application.persistentDataPath + "!/assets/");
		}
		filepath = Application.persistentDataPath + "!/assets/Screenshot.png";
		if(File.Exists(filepath)){
			File.Delete(filepath);
		}
		yield return filepath;
		File.WriteAllBytes(filepath,byt);
		yield return true;
		CommonFuntion.ShareInfomation(DealShareResults);
	}
	
	private void DealShareResults(){
		StartCoroutine(ShareResults());
	}

	/// <summary>
	/// Result 1 shows a success prompt and reports the stored task; -1 shows a failure prompt and
	/// resets the result to 0; any other value does nothing.
	/// </summary>
	IEnumerator ShareResults(){
		if(CommonFuntion.iShareResult == 1){
			CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100017),CommonPromptBtnType.ok);
			Dictionary<string, object> data = new Dictionary<string, object>();
			data["uid"] = PlayerPrefs.GetInt("playerId");
			data["task_id"] = itaskId;
			SendMessage("user.userHandler.finishLotteryTask", data, OnFinishLuckyTaskHandler);
			yield return true;
		}else if(CommonFuntion.iShareResult == -1){
			CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100018),CommonPromptBtnType.ok);
			CommonFuntion.iShareResult = 0;
			yield return false;
		}
	}

	/// <summary>
	/// After the server confirms, the share result is cleared and the task list is fetched again.
	/// </summary>
	private void OnFinishLuckyTaskHandler(Dictionary<string, object> msg){
		LoadWaitingView.Close();
		string msgInfo   = DictionaryUnity.GetSafeStringValue(msg,"msg");
		if(msgInfo == LanguageManager.GetInstance().Get(100024)){
			CommonFuntion.iShareResult = 0;
			InitTask();
		}
	}
	
	void Update () {
		
	}
}
