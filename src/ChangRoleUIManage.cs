/*
 * Runs the role-choosing step of the tutorial. Three role slots form a carousel of centre, right
 * and left positions. Tapping a side slot tweens the ring so that slot moves to the centre, and
 * sets iRoleId, its icon, name and skill text. Init resets the texts and opens a guide prompt
 * whose callback performs the first rotation. OkFun sends the tutorial-finish and set-default-role
 * requests. When the role reply arrives, the panel plays its close animation, and Update waits for
 * it to end before switching to the sign-in UI.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangRoleUIManage : LGSocketMonoBehaviour
{
	#region 内部变量
	private GameObject m_go_Role1 = null;
	private GameObject m_go_Role2 = null;
	private GameObject m_go_Role3 = null;
	
	private GameObject m_go_RoleIcon1 = null;
	private UISprite m_spr_RoleIcon1 = null;
	private GameObject m_go_RoleIcon2 = null;
	private UISprite m_spr_RoleIcon2 = null;
	private GameObject m_go_RoleIcon3 = null;
	private UISprite m_spr_RoleIcon3 = null;
	private GameObject m_go_RoleName1 = null;
	private UILabel m_lab_RoleName1 = null;
	private GameObject m_go_RoleName2 = null;
	private UILabel m_lab_RoleName2 = null;
	private GameObject m_go_RoleName3 = null;
	private UILabel m_lab_RoleName3 = null;
	
	private GameObject m_go_SkillInfo = null;
	private UILabel m_lab_SkillInfo = null;
	
	private GameObject m_go_OkBtn = null;
	#endregion
	
	#region 属性变量
	/// <summary>
	/// Centre position. ChangeRoleFun identifies the tapped slot by comparing its local position
	/// with these three values exactly.
	/// </summary>
	private Vector3 positionNow = new Vector3(0f, 50f, 0f);
	private Vector3 positionRight = new Vector3(330f, 80f, 0f);
	private Vector3 positionLeft = new Vector3(-330f, 80f, 0f);

	/// <summary>
	/// Arrow position passed to the guide prompt opened by Init.
	/// </summary>
	private Vector3 changeRolePosition = new Vector3(300f, 130f, 0f);

	/// <summary>
	/// The ids used are 1, 5 and 6 for Role1, Role2 and Role3. They pick the sprite, name and skill
	/// texts, and OkFun sends the selected id to the server.
	/// </summary>
	private int iRoleId = 0;//当前选择人物ID

	private float scale_x = 0.85f;

	/// <summary>
	/// Only used to pick the Init prompt text, key 900000 + 1 = 900001.
	/// </summary>
	private int ikey = 1;
	private int ikeyMax = 2;

	bool isPlayAnimation = true;
	#endregion
	
	#region 内部方法
	#endregion
	
	#region 重写方法
	void Start()
	{
		// Starting layout: Role1 centre, Role2 right, Role3 left. The rotation branches expect
		// every slot to sit exactly on one of these three positions.
		m_go_Role1.transform.localPosition = positionNow;
		m_go_Role2.transform.localPosition = positionRight;
		m_go_Role3.transform.localPosition = positionLeft;
	}
	
	protected override void LGAwake()
	{
		Bind(ref m_go_Role1, "LG_Go_Role1");
		Bind(ref m_go_Role2, "LG_Go_Role2");
		Bind(ref m_go_Role3, "LG_Go_Role3");
		
		Bind(ref m_go_RoleIcon1, "LG_Spr_RoleIcon1");
		m_spr_RoleIcon1 = m_go_RoleIcon1.GetComponent<UISprite>();
		Bind(ref m_go_RoleIcon2, "LG_Spr_RoleIcon2");
		m_spr_RoleIcon2 = m_go_RoleIcon2.GetComponent<UISprite>();
		Bind(ref m_go_RoleIcon3, "LG_Spr_RoleIcon3");
		m_spr_RoleIcon3 = m_go_RoleIcon3.GetComponent<UISprite>();
		Bind(ref m_go_RoleName1, "LG_Lbl_RoleName1");
		m_lab_RoleName1 = m_go_RoleName1.GetComponent<UILabel>();
		Bind(ref m_go_RoleName2, "LG_Lbl_RoleName2");
		m_lab_RoleName2 = m_go_RoleName2.GetComponent<UILabel>();
		Bind(ref m_go_RoleName3, "LG_Lbl_RoleName3");
		m_lab_RoleName3 = m_go_RoleName3.GetComponent<UILabel>();
		
		Bind(ref m_go_SkillInfo, "LG_Lbl_SkillInfo");
		m_lab_SkillInfo = m_go_SkillInfo.GetComponent<UILabel>();
		
		Bind(ref m_go_OkBtn, "LG_Btn_OkBtn");
		m_go_OkBtn.GetComponent<NormalButton>().NormalButtonOnClick = OkFun;
		
		// All three slots share one handler, which works out the role from the tapped slot's name
		// and position.
		UIEventListener.Get(m_go_Role1).onClick = ChangeRoleFun;
		UIEventListener.Get(m_go_Role2).onClick = ChangeRoleFun;
		UIEventListener.Get(m_go_Role3).onClick = ChangeRoleFun;
	}

	public void ShowPlay(bool flag)
	{
		if(flag == true)
		{
			// Stops repeated show calls from replaying the animation or resetting the selection
			// until a close has happened.
			if(isPlayAnimation == true)
			{
				this.gameObject.animation.Play("ShowUIAnimation");
				Init();
				isPlayAnimation = false;
			}
		}
		else
		{
			this.gameObject.animation.PlayQueued("CloseUIAnimation", QueueMode.CompleteOthers);
			isPlayAnimation = true;
		}
	}
	#endregion
	
	#region 外部方法
	public void ChangeRoleFun(GameObject go)
	{
		// Colliders stay off while the 0.2 second tweens run, so no slot can be tapped while it is
		// between positions.
		m_go_Role1.collider.enabled = false;
		m_go_Role2.collider.enabled = false;
		m_go_Role3.collider.enabled = false;
		
		Vector3 big_scale = new Vector3(1, 1, 1);
		Vector3 small_scale = new Vector3(0.85f, 0.85f, 1);
		// Tapping the centre slot only re-enables the colliders; iRoleId keeps its value for the
		// prompt at the end.
		if(go.transform.localPosition.x == positionNow.x && go.transform.localPosition.y == positionNow.y && go.transform.localPosition.z == positionNow.z)
		{
			m_go_Role1.collider.enabled = true;
			m_go_Role2.collider.enabled = true;
			m_go_Role3.collider.enabled = true;
		}
		else if(go.transform.localPosition.x == positionRight.x && go.transform.localPosition.y == positionRight.y && go.transform.localPosition.z == positionRight.z)
		{
			if(go.name == m_go_Role1.name)
			{
				TweenPosition.Begin(m_go_Role3, 0.2f, positionLeft);
				TweenScale.Begin(m_go_Role3, 0.2f, small_scale);
				
				TweenPosition.Begin(m_go_Role2, 0.2f, positionRight);
				
				TweenPosition.Begin(m_go_Role1, 0.2f, positionNow);
				TweenScale.Begin(m_go_Role1, 0.2f, big_scale);
				
				iRoleId = 1;
				// Builds names such as "role_01", text key 102001 for the name and 102021 for the
				// skill.
				m_spr_RoleIcon1.spriteName = "role_0"+iRoleId;
				m_lab_RoleName1.text = LanguageManager.GetInstance().Get(102000+iRoleId);
				m_lab_SkillInfo.text = LanguageManager.GetInstance().Get(102020+iRoleId);
			}
			else if(go.name == m_go_Role2.name)
			{
				TweenPosition.Begin(m_go_Role1, 0.2f, positionLeft);
				TweenScale.Begin(m_go_Role1, 0.2f, small_scale);
				
				TweenPosition.Begin(m_go_Role3, 0.2f, positionRight);
				
				TweenPosition.Begin(m_go_Role2, 0.2f, positionNow);
				TweenScale.Begin(m_go_Role2, 0.2f, big_scale);
				
				iRoleId = 5;
				m_spr_RoleIcon2.spriteName = "role_0"+iRoleId;
				m_lab_RoleName2.text = LanguageManager.GetInstance().Get(102000+iRoleId);
				m_lab_SkillInfo.text = LanguageManager.GetInstance().Get(102020+iRoleId);
			}
			else if(go.name == m_go_Role3.name)
			{
				TweenPosition.Begin(m_go_Role2, 0.2f, positionLeft);
				TweenScale.Begin(m_go_Role2, 0.2f, small_scale);
				
				TweenPosition.Begin(m_go_Role1, 0.2f, positionRight);
				
				TweenPosition.Begin(m_go_Role3, 0.2f, positionNow);
				TweenScale.Begin(m_go_Role3, 0.2f, big_scale);
				
				iRoleId = 6;
				m_spr_RoleIcon3.spriteName = "role_0"+iRoleId;
				m_lab_RoleName3.text = LanguageManager.GetInstance().Get(102000+iRoleId);
				m_lab_SkillInfo.text = LanguageManager.GetInstance().Get(102020+iRoleId);
			}
			// Re-enables taps at 0.25 seconds, just after the 0.2 second tweens end.
			Invoke("StopPlay", 0.25f);
		}
		else if(go.transform.localPosition.x == positionLeft.x && go.transform.localPosition.y == positionLeft.y && go.transform.localPosition.z == positionLeft.z)
		{
			if(go.name == m_go_Role1.name)
			{
				TweenPosition.Begin(m_go_Role2, 0.2f, positionRight);
				TweenScale.Begin(m_go_Role2, 0.2f, small_scale);
				
				TweenPosition.Begin(m_go_Role3, 0.2f, positionLeft);
				
				TweenPosition.Begin(m_go_Role1, 0.2f, positionNow);
				TweenScale.Begin(m_go_Role1, 0.2f, big_scale);
				
				iRoleId = 1;
				m_spr_RoleIcon1.spriteName = "role_0"+iRoleId;
				m_lab_RoleName1.text = LanguageManager.GetInstance().Get(102000+iRoleId);
				m_lab_SkillInfo.text = LanguageManager.GetInstance().Get(102020+iRoleId);
			}
			else if(go.name == m_go_Role2.name)
			{
				TweenPosition.Begin(m_go_Role3, 0.2f, positionRight);
				TweenScale.Begin(m_go_Role3, 0.2f, small_scale);
				
				TweenPosition.Begin(m_go_Role1, 0.2f, positionLeft);
				
				TweenPosition.Begin(m_go_Role2, 0.2f, positionNow);
				TweenScale.Begin(m_go_Role2, 0.2f, big_scale);
				
				iRoleId = 5;
				m_spr_RoleIcon2.spriteName = "role_0"+iRoleId;
				m_lab_RoleName2.text = LanguageManager.GetInstance().Get(102000+iRoleId);
				m_lab_SkillInfo.text = LanguageManager.GetInstance().Get(102020+iRoleId);
			}
			else if(go.name == m_go_Role3.name)
			{
				TweenPosition.Begin(m_go_Role1, 0.2f, positionRight);
				TweenScale.Begin(m_go_Role1, 0.2f, small_scale);
				
				TweenPosition.Begin(m_go_Role2, 0.2f, positionLeft);
				
				TweenPosition.Begin(m_go_Role3, 0.2f, positionNow);
				TweenScale.Begin(m_go_Role3, 0.2f, big_scale);
				
				iRoleId = 6;
				m_spr_RoleIcon3.spriteName = "role_0"+iRoleId;
				m_lab_RoleName3.text = LanguageManager.GetInstance().Get(102000+iRoleId);
				m_lab_SkillInfo.text = LanguageManager.GetInstance().Get(102020+iRoleId);
			}
			Invoke("StopPlay", 0.25f);
		}
		// Runs on every tap, including a centre tap, and shows guide text 910000 + iRoleId, for
		// example 910005 for id 5.
		NewGuideManage.Show(LanguageManager.GetInstance().Get(910000 + iRoleId), NewGuideManage.instance.promptPosition1, iRoleId, NewGuideArowLabelType.nothing, false, true, null);
	}
	
	void StopPlay()
	{
		m_go_Role1.collider.enabled = true;
		m_go_Role2.collider.enabled = true;
		m_go_Role3.collider.enabled = true;
	}
	
	/// <summary>
	/// Set once the role reply is handled; Update polls it to leave the panel after the close
	/// animation.
	/// </summary>
	public bool isbackUpUI = false;
	public void OkFun(GameObject go)
	{
		Debug.Log("Ok");
		Dictionary<string, object> message_body = new Dictionary<string, object>();
		// Sends two independent requests, the tutorial finish and the default role; the role
		// request carries the currently selected id.
		SendMessage("user.tutorialHandler.finish", message_body, OnFinishNowNewGuideHandler);

		message_body = new Dictionary<string, object>();
		message_body["type"] = iRoleId;
		SendMessage("entity.roleHandler.setDefault", message_body, OnSetDefaultCharacterHandler);
	}
	
	void OnFinishNowNewGuideHandler(Dictionary<string, object> msg)
	{
		string MyResult = DictionaryUnity.GetSafeStringValue(msg, "msg");
		if (MyResult == LanguageManager.GetInstance().Get(100024))
		{
			Debug.Log("finish newguide changeRole!!");
			NewGuideManage.Close();
			// GetInt returns 0 when the key is missing, so the first completion stores 1.
			PlayerPrefs.SetInt("NowNewGuideKey", PlayerPrefs.GetInt("NowNewGuideKey") + 1);
		}
	}

	void OnSetDefaultCharacterHandler(Dictionary<string, object> msg)
	{
		// With a null reply nothing changes and the panel stays open.
		if(msg != null)
		{
			Dictionary<string, object> msg_body = DictionaryUnity.GetSafeDictionaryValue(msg, "result");
			LGChangeRoleData MyInfo = new LGChangeRoleData(msg_body);
			CommonData.m_CharacterList.UpdateCharacterInfo(MyInfo);
			LGCharacterInfo back_Info = CommonData.m_CurrentSelectCharacter;
			// The new current character is built from the reply together with the previous current
			// character.
			CommonData.m_CurrentSelectCharacter = new LGCharacterInfo(MyInfo, back_Info);
			PlayerPrefs.SetInt("now_role_type", CommonData.m_CurrentSelectCharacter.iType);
			// Copies the texture value to every list entry of the same type, so the list matches
			// the current character.
			foreach(LGCharacterInfo info in CommonData.m_CharacterList.listCharacter)
			{
				if(info.iType == CommonData.m_CurrentSelectCharacter.iType)
				{
					info.iTex = CommonData.m_CurrentSelectCharacter.iTex;
				}
			}
			ShowPlay(false);
			// Update picks this flag up on a later frame.
			isbackUpUI = true;
		}
	}

	void ShowSiginUI()
	{
		// Hides this panel through the controller, then opens the sign-in UI.
		UIController.instance.DisappearController(this.gameObject);
		UIController.instance.AppearController(UIController.instance.m_go_SignInUI);
		NGUITools.SetActive(this.gameObject, false);
	}

	public void Init()
	{
		// The selection, icons and texts return to their starting values each time the panel is
		// shown.
		iRoleId = 1;
		m_spr_RoleIcon1.spriteName = "role_01";
		m_spr_RoleIcon2.spriteName = "role_05";
		m_spr_RoleIcon3.spriteName = "role_06";
		
		m_lab_RoleName1.text = LanguageManager.GetInstance().Get(102001);
		m_lab_RoleName2.text = LanguageManager.GetInstance().Get(102005);
		m_lab_RoleName3.text = LanguageManager.GetInstance().Get(102006);
		
		m_lab_SkillInfo.text = LanguageManager.GetInstance().Get(102020 + iRoleId);

		// ChangeRoleHandel is passed as the guide callback and performs the first rotation.
		NewGuideManage.Show(LanguageManager.GetInstance().Get(900000 + ikey), NewGuideManage.instance.promptPosition1, changeRolePosition, NewGuideArowLabelType.click_role, true, true, ChangeRoleHandel);
		NewGuideManage.instance.SetMask();
	}

	void ChangeRoleHandel()
	{
		// Taps Role2 in code. From the starting layout Role2 is on the right, so the carousel
		// turns and iRoleId becomes 5.
		ChangeRoleFun(m_go_Role2);
		NewGuideManage.Close();
		// ChangeRoleFun already showed this prompt; closing and reopening it keeps the same text,
		// 910000 + iRoleId.
		NewGuideManage.Show(LanguageManager.GetInstance().Get(910000 + iRoleId), NewGuideManage.instance.promptPosition1, iRoleId, NewGuideArowLabelType.nothing, false, true, null);
	}
	#endregion
	
	#region Unity运行函数
	void Update()
	{
		if(isbackUpUI == true)
		{
			// Waits until no animation is playing, then switches to sign-in half a second later.
			// Clearing the flag makes this happen once per confirmation.
			if(this.gameObject.animation.isPlaying == false)
			{
				Debug.Log("11111");
				Invoke("ShowSiginUI", 0.5f);
				isbackUpUI = false;
			}
		}
	}
	#endregion
}
