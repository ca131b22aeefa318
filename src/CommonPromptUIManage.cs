/*
 * Shows a single shared modal prompt: a text label plus zero, one or two of the ok, back, share
 * and goto buttons, an optional progress bar, or a grid of reward items. LGAwake binds the child
 * widgets, stores the component in the static instance and hides it. Callers use the static Show
 * overloads, which forward to the matching Init. Each Init reactivates the prompt, hides and
 * resets every button before showing the requested ones, and stores or clears the callback in
 * action. The ok and goto handlers run that callback once, clear it and call Close, which lowers
 * the panel depth and hides the prompt.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class CommonPromptUIManage : LGBaseMonoBehaviour {

	GameObject m_go_PromptInfo;
	UILabel m_lab_PromptInfo;
	
	GameObject m_go_OkBtn;
	GameObject m_go_BackBtn;
	GameObject m_go_ShareBtn;
	GameObject m_go_GotoBtn;

	//进度条
	GameObject m_go_Bar;
	UISprite m_spr_Bar;
	//进度条数字
	GameObject m_go_BarNum;
	UILabel m_lab_BarNum;
	
	GameObject m_go_GetItemList;
	GameObject m_go_ItemIcon;
	UISprite m_spr_ItemIcon;
	GameObject m_go_RewardNum;
	UILabel m_lab_RewardNum;
	/// <summary>
	/// Filled in LGAwake with one ItemNumInfo per reward slot, in the order the slots are found;
	/// the reward Init shows the first N of them.
	/// </summary>
	public List<ItemNumInfo> m_list_Items = new List<ItemNumInfo> ();
	/// <summary>
	/// Horizontal offset for two-button layouts: the first button goes to x = -190 and the second
	/// to x = 190.
	/// </summary>
	private int iXnum = 190;
	/// <summary>
	/// Records whether the last no-button Init asked for the progress bar; SetBarNum does not check
	/// it.
	/// </summary>
	public bool isShowBar = false;

	/// <summary>
	/// LGAwake sets these to the same values again, so any value set on the component beforehand is
	/// replaced.
	/// </summary>
	public Vector3 click_back = new Vector3(-190,-335,0);
	public Vector3 click_ok = new Vector3(190,-335,0);
	/// <summary>
	/// Callback for the current prompt. Each Init either replaces it or sets it to null, and the
	/// button handlers run it at most once before clearing it.
	/// </summary>
	public Action action = null;

	/// <summary>
	/// Set in LGAwake; every static Show and Close does nothing while it is null, that is, before
	/// the prompt object has woken.
	/// </summary>
	public static CommonPromptUIManage instance = null;

	// Use this for initialization
	void Start () {
	
	}

	protected override void LGAwake() {
		base.LGAwake();
		instance = this;
		
		Bind (ref m_go_PromptInfo, "LG_Lbl_PromptInfo");
		m_lab_PromptInfo = m_go_PromptInfo.GetComponent<UILabel> ();

		Bind (ref m_go_OkBtn, "LG_Btn_OkBtn");
		m_go_OkBtn.GetComponent<NormalButton> ().NormalButtonOnClick = OkFun;
		Bind (ref m_go_BackBtn, "LG_Btn_BackBtn");
		m_go_BackBtn.GetComponent<NormalButton> ().NormalButtonOnClick = BackFun;
		Bind (ref m_go_ShareBtn, "LG_Btn_ShareBtn");
		m_go_ShareBtn.GetComponent<NormalButton> ().NormalButtonOnClick = ShareFun;
		Bind (ref m_go_GotoBtn, "LG_Btn_GotoBtn");
		m_go_GotoBtn.GetComponent<NormalButton> ().NormalButtonOnClick = GotoFun;
		
		Bind(ref m_go_Bar, "LG_Go_LoginBar");
		m_spr_Bar = m_go_Bar.GetComponent<UISprite>();

		Bind(ref m_go_BarNum, "LG_Lbl_BarNum");
		m_lab_BarNum = m_go_BarNum.GetComponent<UILabel>();

		Bind(ref m_go_GetItemList, "LG_Go_GetItemList");

		click_back = new Vector3(-190,-335,0);
		click_ok = new Vector3(190,-335,0);

		// Collects reward slots named LG_Go_GetItemInfo1, LG_Go_GetItemInfo2 and so on. The
		// counter only advances on a match, so slots must appear in m_list in numeric order. With
		// an order of 1, 3, 2, slots 1 and 2 are added and slot 3 is skipped.
		int i=1;
		foreach (var item in m_list) {
			if(item.name == "LG_Go_GetItemInfo"+i.ToString()){
				m_list_Items.Add(item.AddComponent<ItemNumInfo>());
				i++;
			}
		}


		// The prompt starts hidden, and the first Show reactivates it.
		NGUITools.SetActive (gameObject, false);
	}

	/// <summary>
	/// Closes without running the callback: action is discarded, so a back click cancels whatever
	/// the prompt was waiting to do.
	/// </summary>
	public void BackFun(GameObject go){
		// 关闭自己
		Debug.Log("Back");
		if(action != null){
			action = null;
		}

		Close ();
	}

	/// <summary>
	/// Parameterless variant for code callers: unlike the click handler, it runs the pending
	/// callback before closing.
	/// </summary>
	public void BackFun(){
		if(action != null){
			action();
			action = null;
		}

		BackFun (null);
	}

	/// <summary>
	/// Runs the callback first; the nested OkFun(null) then finds action null and only closes.
	/// </summary>
	public void OkFun(){
		if(action != null){
			action();
			action = null;
		}

		OkFun (null);
	}

	public void OkFun(GameObject go){
		// 关闭自己
		if(action != null){
			action();
			action = null;
		}

		Close ();
	}

	/// <summary>
	/// Each Show overload ignores the request when the prompt is not yet awake or info is null or
	/// empty, so an empty message shows nothing at all.
	/// </summary>
	public static void Show(string info, bool isBar){
		if (instance != null) {
			if(info!=null && info != string.Empty){
				instance.Init (info, isBar);
			}
		}
	}

	public static void Show(string info, CommonPromptBtnType type){
		if (instance != null) {
			if(info!=null && info != string.Empty){
				instance.Init (info, type);
			}
		}
	}

	public static void Show(string info, CommonPromptBtnType type, Action action){
		if (instance != null) {
			if(info!=null && info != string.Empty){
				instance.Init (info, type, action);
			}
		}
	}

	public static void Show(string info, CommonPromptBtnType type1, CommonPromptBtnType type2){
		if (instance != null) {
			if(info!=null && info != string.Empty){
				instance.Init (info, type1, type2);
			}
		}
	}

	public static void Show(string info, CommonPromptBtnType type1, CommonPromptBtnType type2, Action action){
		if (instance != null) {
			if(info!=null && info != string.Empty){
				instance.Init (info, type1, type2, action);
			}
		}
	}

	public static void Show(string info, List<int> itemIdList, List<int> itemNumList, CommonPromptBtnType type, Action action){
		if (instance != null) {
			if(info!=null && info != string.Empty){
				instance.Init (info, itemIdList, itemNumList, type, action);
			}
		}
	}

	/// <summary>
	/// Drops the panel depth back to 25, hides the prompt and clears the callback without running
	/// it.
	/// </summary>
	public static void Close(){
		if (instance) {
			instance.SetFoward(false);
			NGUITools.SetActive (instance.gameObject, false);
			instance.action = null;
		}
	}

	//没有按钮
	public void Init(string info, bool isBar){
		NGUITools.SetActive (CommonPromptUIManage.instance.gameObject, true);
		//里面的信息
		m_lab_PromptInfo.text = info;

		NGUITools.SetActive (m_go_BackBtn, false);
		NGUITools.SetActive (m_go_OkBtn, false);
		NGUITools.SetActive (m_go_ShareBtn, false);
		NGUITools.SetActive (m_go_GotoBtn, false);
		NGUITools.SetActive (m_go_GetItemList, false);
		
		m_go_BackBtn.GetComponent<NormalButton> ().Reset ();
		m_go_OkBtn.GetComponent<NormalButton> ().Reset ();
		m_go_ShareBtn.GetComponent<NormalButton> ().Reset ();
		m_go_GotoBtn.GetComponent<NormalButton> ().Reset ();

		//进度条
		isShowBar = isBar;
		if (isBar) {
			m_spr_Bar.fillAmount = 0f;
			NGUITools.SetActive(m_go_Bar, true);
		}
		else{
			NGUITools.SetActive(m_go_Bar, false);
		}
	}

	/// <summary>
	/// Single-button prompt with no callback: the chosen button is centred at x = 0 and keeps its y
	/// and z. gotobtn and any other value fall to default, which leaves no button visible.
	/// </summary>
	public void Init(string info, CommonPromptBtnType type){
		NGUITools.SetActive (CommonPromptUIManage.instance.gameObject, true);
		//里面的信息
		m_lab_PromptInfo.text = info;

		NGUITools.SetActive (m_go_BackBtn, false);
		NGUITools.SetActive (m_go_OkBtn, false);
		NGUITools.SetActive (m_go_ShareBtn, false);
		NGUITools.SetActive (m_go_GotoBtn, false);
		NGUITools.SetActive (m_go_Bar, false);
		NGUITools.SetActive (m_go_GetItemList, false);
		
		m_go_BackBtn.GetComponent<NormalButton> ().Reset ();
		m_go_OkBtn.GetComponent<NormalButton> ().Reset ();
		m_go_ShareBtn.GetComponent<NormalButton> ().Reset ();
		m_go_GotoBtn.GetComponent<NormalButton> ().Reset ();

		//按钮位置摆放
		m_go_PromptInfo.transform.localPosition = new Vector3 (0, 0, 0);
		this.action = null;
		switch (type) {
		case CommonPromptBtnType.ok:
			//OK btn
			m_go_OkBtn.transform.localPosition = new Vector3 (0, m_go_OkBtn.transform.localPosition.y, m_go_OkBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_OkBtn, true);
			break;
		case CommonPromptBtnType.back:
			//BACK btn
			m_go_BackBtn.transform.localPosition = new Vector3 (0, m_go_BackBtn.transform.localPosition.y, m_go_BackBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_BackBtn, true);
			break;
		case CommonPromptBtnType.share:
			//SHARE btn
			m_go_ShareBtn.transform.localPosition = new Vector3 (0, m_go_ShareBtn.transform.localPosition.y, m_go_ShareBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_ShareBtn, true);
			break;
		default:
			break;
		}

		// Resizes each button sprite to its native pixel size after the layout change.
		m_go_OkBtn.GetComponent<UISprite> ().MakePixelPerfect ();
		m_go_BackBtn.GetComponent<UISprite> ().MakePixelPerfect ();
		m_go_ShareBtn.GetComponent<UISprite> ().MakePixelPerfect ();
	}

	/// <summary>
	/// Same layout as the overload above, but it keeps action, so the shown button's handler runs
	/// it on click.
	/// </summary>
	public void Init(string info, CommonPromptBtnType type, Action action){
		NGUITools.SetActive (CommonPromptUIManage.instance.gameObject, true);
		//里面的信息
		m_lab_PromptInfo.text = info;
		
		NGUITools.SetActive (m_go_BackBtn, false);
		NGUITools.SetActive (m_go_OkBtn, false);
		NGUITools.SetActive (m_go_ShareBtn, false);
		NGUITools.SetActive (m_go_GotoBtn, false);
		NGUITools.SetActive (m_go_Bar, false);
		NGUITools.SetActive (m_go_GetItemList, false);

		m_go_BackBtn.GetComponent<NormalButton> ().Reset ();
		m_go_OkBtn.GetComponent<NormalButton> ().Reset ();
		m_go_ShareBtn.GetComponent<NormalButton> ().Reset ();
		m_go_GotoBtn.GetComponent<NormalButton> ().Reset ();

		//按钮位置摆放
		m_go_PromptInfo.transform.localPosition = new Vector3 (0, 0, 0);
		this.action = action;
		switch (type) {
		case CommonPromptBtnType.ok:
			//OK btn
			m_go_OkBtn.transform.localPosition = new Vector3 (0, m_go_OkBtn.transform.localPosition.y, m_go_OkBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_OkBtn, true);
			break;
		case CommonPromptBtnType.back:
			//BACK btn
			m_go_BackBtn.transform.localPosition = new Vector3 (0, m_go_BackBtn.transform.localPosition.y, m_go_BackBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_BackBtn, true);
			break;
		case CommonPromptBtnType.share:
			//SHARE btn
			m_go_ShareBtn.transform.localPosition = new Vector3 (0, m_go_ShareBtn.transform.localPosition.y, m_go_ShareBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_ShareBtn, true);
			break;
		default:
			break;
		}

		m_go_OkBtn.GetComponent<UISprite> ().MakePixelPerfect ();
		m_go_BackBtn.GetComponent<UISprite> ().MakePixelPerfect ();
		m_go_ShareBtn.GetComponent<UISprite> ().MakePixelPerfect ();
	}

	/// <summary>
	/// Two buttons without a callback: type1 goes on the left at -iXnum and type2 on the right at
	/// +iXnum. If both are the same type, the second switch moves that button to +190 and only one
	/// shows. gotobtn matches no case here.
	/// </summary>
	public void Init(string info, CommonPromptBtnType type1, CommonPromptBtnType type2){
		NGUITools.SetActive (CommonPromptUIManage.instance.gameObject, true);
		//里面的信息
		m_lab_PromptInfo.text = info;
		
		NGUITools.SetActive (m_go_BackBtn, false);
		NGUITools.SetActive (m_go_OkBtn, false);
		NGUITools.SetActive (m_go_ShareBtn, false);
		NGUITools.SetActive (m_go_GotoBtn, false);
		NGUITools.SetActive (m_go_Bar, false);
		NGUITools.SetActive (m_go_GetItemList, false);

		m_go_BackBtn.GetComponent<NormalButton> ().Reset ();
		m_go_OkBtn.GetComponent<NormalButton> ().Reset ();
		m_go_ShareBtn.GetComponent<NormalButton> ().Reset ();
		m_go_GotoBtn.GetComponent<NormalButton> ().Reset ();

		//按钮位置摆放
		m_go_PromptInfo.transform.localPosition = new Vector3 (0, 0, 0);
		this.action = null;
		switch (type1) {
		case CommonPromptBtnType.ok:
			//OK btn
			m_go_OkBtn.transform.localPosition = new Vector3 (iXnum*-1, m_go_OkBtn.transform.localPosition.y, m_go_OkBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_OkBtn, true);
			break;
		case CommonPromptBtnType.back:
			//BACK btn
			m_go_BackBtn.transform.localPosition = new Vector3 (iXnum*-1, m_go_BackBtn.transform.localPosition.y, m_go_BackBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_BackBtn, true);
			break;
		case CommonPromptBtnType.share:
			//SHARE btn
			m_go_ShareBtn.transform.localPosition = new Vector3 (iXnum*-1, m_go_ShareBtn.transform.localPosition.y, m_go_ShareBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_ShareBtn, true);
			break;
		default:
			break;
		}
		switch (type2) {
		case CommonPromptBtnType.ok:
			//OK btn
			m_go_OkBtn.transform.localPosition = new Vector3 (iXnum, m_go_OkBtn.transform.localPosition.y, m_go_OkBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_OkBtn, true);
			break;
		case CommonPromptBtnType.back:
			//BACK btn
			m_go_BackBtn.transform.localPosition = new Vector3 (iXnum, m_go_BackBtn.transform.localPosition.y, m_go_BackBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_BackBtn, true);
			break;
		case CommonPromptBtnType.share:
			//SHARE btn
			m_go_ShareBtn.transform.localPosition = new Vector3 (iXnum, m_go_ShareBtn.transform.localPosition.y, m_go_ShareBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_ShareBtn, true);
			break;
		default:
			break;
		}
		
		m_go_OkBtn.GetComponent<UISprite> ().MakePixelPerfect ();
		m_go_BackBtn.GetComponent<UISprite> ().MakePixelPerfect ();
		m_go_ShareBtn.GetComponent<UISprite> ().MakePixelPerfect ();
	}

	/// <summary>
	/// Two-button layout with a callback. Unlike the overload above it also handles gotobtn, whose
	/// handler runs the callback and closes.
	/// </summary>
	public void Init(string info, CommonPromptBtnType type1, CommonPromptBtnType type2, Action action){
		NGUITools.SetActive (CommonPromptUIManage.instance.gameObject, true);
		//里面的信息
		m_lab_PromptInfo.text = info;
		
		NGUITools.SetActive (m_go_BackBtn, false);
		NGUITools.SetActive (m_go_OkBtn, false);
		NGUITools.SetActive (m_go_ShareBtn, false);
		NGUITools.SetActive (m_go_GotoBtn, false);
		NGUITools.SetActive (m_go_Bar, false);
		NGUITools.SetActive (m_go_GetItemList, false);

		m_go_BackBtn.GetComponent<NormalButton> ().Reset ();
		m_go_OkBtn.GetComponent<NormalButton> ().Reset ();
		m_go_ShareBtn.GetComponent<NormalButton> ().Reset ();
		m_go_GotoBtn.GetComponent<NormalButton> ().Reset ();

		//按钮位置摆放
		m_go_PromptInfo.transform.localPosition = new Vector3 (0, 0, 0);
		this.action = action;
		switch (type1) {
		case CommonPromptBtnType.ok:
			//OK btn
			m_go_OkBtn.transform.localPosition = new Vector3 (iXnum*-1, m_go_OkBtn.transform.localPosition.y, m_go_OkBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_OkBtn, true);
			break;
		case CommonPromptBtnType.back:
			//BACK btn
			m_go_BackBtn.transform.localPosition = new Vector3 (iXnum*-1, m_go_BackBtn.transform.localPosition.y, m_go_BackBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_BackBtn, true);
			break;
		case CommonPromptBtnType.share:
			//SHARE btn
			m_go_ShareBtn.transform.localPosition = new Vector3 (iXnum*-1, m_go_ShareBtn.transform.localPosition.y, m_go_ShareBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_ShareBtn, true);
			break;
		case CommonPromptBtnType.gotobtn:
			//GOTO btn
			m_go_GotoBtn.transform.localPosition = new Vector3 (iXnum*-1, m_go_GotoBtn.transform.localPosition.y, m_go_GotoBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_GotoBtn, true);
			
			break;
		default:
			break;
		}
		switch (type2) {
		case CommonPromptBtnType.ok:
			//OK btn
			m_go_OkBtn.transform.localPosition = new Vector3 (iXnum, m_go_OkBtn.transform.localPosition.y, m_go_OkBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_OkBtn, true);
			break;
		case CommonPromptBtnType.back:
			//BACK btn
			m_go_BackBtn.transform.localPosition = new Vector3 (iXnum, m_go_BackBtn.transform.localPosition.y, m_go_BackBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_BackBtn, true);
			break;
		case CommonPromptBtnType.share:
			//SHARE btn
			m_go_ShareBtn.transform.localPosition = new Vector3 (iXnum, m_go_ShareBtn.transform.localPosition.y, m_go_ShareBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_ShareBtn, true);
			break;
		case CommonPromptBtnType.gotobtn:
			//GOTO btn
			m_go_GotoBtn.transform.localPosition = new Vector3 (iXnum, m_go_GotoBtn.transform.localPosition.y, m_go_GotoBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_GotoBtn, true);
			
			break;
		default:
			break;
		}
		
		m_go_OkBtn.GetComponent<UISprite> ().MakePixelPerfect ();
		m_go_BackBtn.GetComponent<UISprite> ().MakePixelPerfect ();
		m_go_ShareBtn.GetComponent<UISprite> ().MakePixelPerfect ();
		m_go_GotoBtn.GetComponent<UISprite> ().MakePixelPerfect ();
	}

	/// <summary>
	/// Reward prompt: the text moves up to y = 80 to make room for the item grid, and a single
	/// centred button carries the callback.
	/// </summary>
	public void Init(string info, List<int> itemIdList, List<int> itemNumList, CommonPromptBtnType type, Action action){
		NGUITools.SetActive (CommonPromptUIManage.instance.gameObject, true);
		//里面的信息
		m_lab_PromptInfo.text = info;
		
		NGUITools.SetActive (m_go_BackBtn, false);
		NGUITools.SetActive (m_go_OkBtn, false);
		NGUITools.SetActive (m_go_ShareBtn, false);
		NGUITools.SetActive (m_go_GotoBtn, false);
		NGUITools.SetActive (m_go_Bar, false);
		NGUITools.SetActive (m_go_GetItemList, true);

		m_go_BackBtn.GetComponent<NormalButton> ().Reset ();
		m_go_OkBtn.GetComponent<NormalButton> ().Reset ();
		m_go_ShareBtn.GetComponent<NormalButton> ().Reset ();
		m_go_GotoBtn.GetComponent<NormalButton> ().Reset ();

		//按钮位置摆放
		m_go_PromptInfo.transform.localPosition = new Vector3 (0, 80, 0);
		this.action = action;
		switch (type) {
		case CommonPromptBtnType.ok:
			//OK btn
			m_go_OkBtn.transform.localPosition = new Vector3 (0, m_go_OkBtn.transform.localPosition.y, m_go_OkBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_OkBtn, true);
			break;
		case CommonPromptBtnType.back:
			//BACK btn
			m_go_BackBtn.transform.localPosition = new Vector3 (0, m_go_BackBtn.transform.localPosition.y, m_go_BackBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_BackBtn, true);
			break;
		case CommonPromptBtnType.share:
			//SHARE btn
			m_go_ShareBtn.transform.localPosition = new Vector3 (0, m_go_ShareBtn.transform.localPosition.y, m_go_ShareBtn.transform.localPosition.z);
			NGUITools.SetActive (m_go_ShareBtn, true);
			break;
		default:
			break;
		}
		
		m_go_OkBtn.GetComponent<UISprite> ().MakePixelPerfect ();
		m_go_BackBtn.GetComponent<UISprite> ().MakePixelPerfect ();
		m_go_ShareBtn.GetComponent<UISprite> ().MakePixelPerfect ();

		//获得的道具
		foreach (var item in m_list_Items) {	
			NGUITools.SetActive(item.gameObject, false);
		}
		int i = 0;
		// Shows slot i only while i is below itemIdList.Count, and reads itemNumList at the same
		// index, so itemNumList needs at least as many entries as the slots shown. With three ids
		// and five slots, slots 0 to 2 show and slots 3 and 4 stay hidden; ids beyond the slot
		// count are dropped.
		foreach (var item in m_list_Items) {	
			if(i < itemIdList.Count){
				NGUITools.SetActive(item.gameObject, true);
				item.SetInfoYouX(itemIdList[i], itemNumList[i]);
			}

			i++;
		}
		
		// Lays the grid out again now that the set of active slots has changed.
		m_go_GetItemList.GetComponent<UIGrid> ().Reposition ();
	}


	/// <summary>
	/// Keeps the prompt active before starting the coroutine, since Unity only runs coroutines on
	/// an active GameObject. The prompt is not closed here.
	/// </summary>
	public void ShareFun(GameObject go){
		NGUITools.SetActive (CommonPromptUIManage.instance.gameObject, true);

		Debug.Log ("share");

		StartCoroutine (Screenshot ());
	}

	/// <summary>
	/// Sets panel depth 55 when true and 25 when false; Close always passes false.
	/// </summary>
	public void SetFoward(bool flag){
		if (flag) {
						gameObject.GetComponent<UIPanel> ().depth = 55;
				} else {
						gameObject.GetComponent<UIPanel> ().depth = 25;
				}
	}

	public void GotoFun(GameObject go){
		if (action != null) {
			action();
			action = null;
		}
		
		Close ();
	}

	/// <summary>
	/// Captures the screen to a PNG, then calls CommonFuntion.ShareInfomation.
	/// CommonFuntion.isShareing is set true at the start and is not reset here.
	/// </summary>
	IEnumerator Screenshot(){
		CommonFuntion.isShareing = true;
				Texture2D cutImage = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, true);
				Rect rect = new Rect (0, 0, Screen.width, Screen.height);
				// Waits until the frame has finished rendering, so ReadPixels copies a complete
				// frame.
				yield return new WaitForEndOfFrame ();
				cutImage.ReadPixels (rect, 0, 0, true);
				cutImage.Apply ();
				// Yielding an ordinary object makes Unity resume the coroutine on the next frame,
				// so these yields only spread the work over frames.
				yield return cutImage;
				byte[] byt = cutImage.EncodeToPNG ();
				// The encoded bytes are already in byt, so the texture can be destroyed before the
				// file work.
				Destroy (cutImage);
				string filepath = Application.dataPath + "/StreamingAssets/Screenshot.png";
				// The directory it checks, creates and writes to is under persistentDataPath. The
				// file is then written to persistentDataPath/!/assets/Screenshot.png.
				if (!Directory.Exists (Application.persistentDataPath + "!/assets/")) {
						Directory.CreateDirectory (Application.persistentDataPath + "!/assets/");
				}
				filepath = Application.persistentDataPath + "!/assets/Screenshot.png";
				
				// Any earlier screenshot is deleted before the new bytes are written to the same
				// path.
				if (File.Exists (filepath)) {
						File.Delete (filepath);
				}

				yield return filepath;
		
				File.WriteAllBytes (filepath, byt);

				yield return true;
				CommonFuntion.ShareInfomation ();
	}

	/// <summary>
	/// Takes a fraction from 0 to 1. For example, 0.4567 fills 45.67% of the bar sprite, and the
	/// label becomes (0.4567*100).ToString("F2") + "%", which is "45.67%".
	/// </summary>
	public void SetBarNum(float bar){
		m_spr_Bar.fillAmount = bar;
		m_lab_BarNum.text = (bar*100).ToString("F2")+"%";
	}
	// Update is called once per frame
	void Update () {
		// Removes any Rigidbody that appears on the prompt object, checking on every frame.
		if (gameObject.GetComponent<Rigidbody> () != null) {
			Destroy (gameObject.GetComponent<Rigidbody> ());
		}
	}
}
