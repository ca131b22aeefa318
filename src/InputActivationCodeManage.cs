/*
 * Handles the activation-code panel: the player types a code, FinishInputFun sends it with the
 * stored player id to the server route user.userHandler.giftCode, and FinishInputActCodeHandler
 * reports the reply through the shared CommonPromptUIManage prompt. LGAwake binds the input, info
 * label and buttons, and Init resets the ok button and sets the hint text. BackFun hides the panel
 * together with the UIController mask.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputActivationCodeManage : LGSocketMonoBehaviour {
	GameObject m_go_InputActivationCode;
	UIInput m_input_InputActivationCode;
	
	GameObject m_go_InfoLabel;
	UILabel m_lab_InfoLabel;
	
	GameObject m_go_OkBtn;
	GameObject m_go_BackBtn;
	/// <summary>
	/// Twelve single-character strings added in the constructor: space, both slashes, colon,
	/// asterisk, double quote, both angle brackets, pipe, $, % and &amp;.
	/// </summary>
	List<string> specialChar = new List<string>();
	public InputActivationCodeManage(){
		specialChar.Add(" ");  
		specialChar.Add("/");   
		specialChar.Add("\\");  
		specialChar.Add(":");  
		specialChar.Add("*");  
		specialChar.Add("\"");     
		specialChar.Add("<");   
		specialChar.Add(">");   
		specialChar.Add("|");  
		specialChar.Add("$"); 
		specialChar.Add("%");    
		specialChar.Add("&"); 
	}
	// Use this for initialization
	void Start () {
		
	}

	protected override void LGAwake() {
		Bind (ref m_go_InputActivationCode, "LG_Go_InputActivationCode");
		m_input_InputActivationCode = m_go_InputActivationCode.GetComponent<UIInput> ();
		
		Bind (ref m_go_InfoLabel, "LG_Lbl_InfoLabel");
		m_lab_InfoLabel = m_go_InfoLabel.GetComponent<UILabel> ();
		
		Bind (ref m_go_OkBtn, "LG_Btn_OkBtn");
		m_go_OkBtn.GetComponent<NormalButton> ().NormalButtonOnClick = FinishInputFun;
		Bind (ref m_go_BackBtn, "LG_Btn_BackBtn");
		m_go_BackBtn.GetComponent<NormalButton> ().NormalButtonOnClick = BackFun;
	}
	
	public void Init(){
		m_go_OkBtn.GetComponent<NormalButton> ().Reset ();
		m_lab_InfoLabel.text = LanguageManager.GetInstance ().Get (100037);
	}
	
	public void BackFun(GameObject go){
		// 关闭自己
		NGUITools.SetActive (UIController.instance.m_go_Mask, false);
		NGUITools.SetActive (gameObject, false);
	}
	
	/// <summary>
	/// Sends nothing unless PlayerPrefs holds a playerId above 0 (GetInt returns 0 when the key is
	/// absent) and the input label has text. Otherwise it shows prompt text 100049 or 100037 with
	/// an ok button.
	/// </summary>
	public void FinishInputFun(GameObject go){
		if (PlayerPrefs.GetInt ("playerId") > 0) {
			if(m_input_InputActivationCode.label.text != string.Empty){
				Dictionary<string, object> request = new Dictionary<string, object>();
				request["code"] = m_input_InputActivationCode.label.text;
				request["uid"] = PlayerPrefs.GetInt ("playerId");
				request["from"] = 0;
				
				SendMessage("user.userHandler.giftCode",
				            request,
				            FinishInputActCodeHandler);
			}else{
				CommonPromptUIManage.Show (LanguageManager.GetInstance ().Get (100037), CommonPromptBtnType.ok);
			}
		} else {
			CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100049), CommonPromptBtnType.ok);
		}
	}
	
	/// <summary>
	/// Success is detected by comparing the reply's msg with localized text 100024. On a match the
	/// success prompt shows and the panel is dismissed through UIController; otherwise the server's
	/// msg is shown as it is. An empty msg shows nothing, because Show ignores empty text.
	/// </summary>
	void FinishInputActCodeHandler(Dictionary<string, object> msg){
		string serverReturnMsg = DictionaryUnity.GetSafeStringValue (msg, "msg");
		if(serverReturnMsg == LanguageManager.GetInstance().Get(100024)){
			CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100038), CommonPromptBtnType.ok);
			UIController.instance.DisappearController(gameObject);
		} else {
			CommonPromptUIManage.Show(serverReturnMsg, CommonPromptBtnType.ok);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
