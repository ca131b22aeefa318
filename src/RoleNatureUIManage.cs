/*
 * Drives the role attribute panel: it binds its NGUI widgets once, asks the server for the
 * selected role, and redraws level, bonus bars, HP and upgrade cost from the reply. Init sends
 * entity.roleHandler.getInfo, and OnGetCharacterInfoHandler fills the panel and rewrites
 * CommonData.m_CurrentSelectCharacter and the matching character list entries. An upgrade runs
 * UpGradeFun, then OnUpGradeRoleItemAction sends entity.roleHandler.upgrade, and a successful
 * reply plays an effect and reloads through Init. While the PlayerPrefs key NowNewGuideKey is 6 to
 * 9, the reload waits for a user.tutorialHandler.finish reply, which advances the key and chains
 * the next guide step.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoleNatureUIManage : LGSocketMonoBehaviour
{
	private GameObject m_go_LvNum;
	private UILabel m_lab_LvNum;
	
	private GameObject m_go_LvInfo;
	private UILabel m_lab_LvInfo;
	
	private GameObject m_go_Hp;
    
    private GameObject m_go_RoleName;
    private UISprite m_spr_RoleName;
	
	private GameObject m_go_MoneyAdd;
	private GameObject m_go_MoneyAddNum;
	private UILabel m_lab_MoneyAddNum;
	private GameObject m_go_MoneyBar;
    private UISprite m_spr_MoneyBar;
	
	private GameObject m_go_ScoreAdd;
	private GameObject m_go_ScoreAddNum;
	private UILabel m_lab_ScoreAddNum;
	private GameObject m_go_ScoreBar;
    private UISprite m_spr_ScoreBar;
	
	private GameObject m_go_SkillTimeAdd;
	private GameObject m_go_SkillTimeAddNum;
	private UILabel m_lab_SkillTimeAddNum;
	private GameObject m_go_SkillTimeBar;
    private UISprite m_spr_SkillTimeBar;
	
	private GameObject m_go_SkillCDAdd;
	private GameObject m_go_SkillCDAddNum;
	private UILabel m_lab_SkillCDAddNum;
	private GameObject m_go_SkillCDBar;
    private UISprite m_spr_SkillCDBar;
	
	private GameObject m_go_RelifeNum;
	private GameObject m_go_RelifeNumNum;
	private UILabel m_lab_RelifeNumNum;
	private GameObject m_go_RelifeNumBar; 
    private UISprite m_spr_RelifeNumBar;
	
	private GameObject m_go_ReLifeHp;
	private GameObject m_go_ReLifeHpNum;
	private UILabel m_lab_ReLifeHpNum;
	private GameObject m_go_ReLifeHpBar;
    private UISprite m_spr_ReLifeHpBar;
	
	private GameObject m_go_RoleInfo;
	private UILabel m_lab_RoleInfo;
	
	// 按钮
	private GameObject m_go_RoleIcon;
	private UISprite m_spr_RoleIcon;
	private GameObject m_go_UpGradeBtn;
	private GameObject m_go_UpGradeNeed;
	private UILabel m_lab_UpGradeNeed;
	private GameObject m_go_OneKeyUpgrade;
	
	
	/// <summary>
	/// Level cap used to hide the upgrade button and to format the level text; OneKeyUpgrade checks
	/// its own literal 30.
	/// </summary>
	public int iLvMaxNum = 30;
	public int iLvNum;
	
	/// <summary>
	/// Last values given to the bar setters; each bar fills to its value divided by a per-role
	/// maximum from the config.
	/// </summary>
	public float f_MoneyAddNum;
	public float f_ScoreAddNum;
	public float f_SkillTimeAddNum;
	public float f_SkillCDAddNum;
	public float f_RelifeNumNum;
	public float f_ReLifeHpNum;
	
	/// <summary>
	/// Prefab cloned at this object's position after a successful upgrade and destroyed one second
	/// later.
	/// </summary>
	public GameObject m_go_Up;

    private  string prompt = string.Empty;
    /// <summary>
    /// Upgrade cost copied from the last getInfo reply; it stays 0 until that reply arrives.
    /// </summary>
    private int iNeedNum;

    private LGRoleInfoData mydata;

    public Vector3 click_back;  // 返回引导气泡的坐标

    /// <summary>
    /// Screen point where guide arrows aim at the upgrade button.
    /// </summary>
    public Vector3 upgradeBtnPosition;

    private bool isEndKey;

	
	
	// Use this for initialization
	void Start () 
	{
            
	}
	

	
	protected override void LGAwake()
	{
		// Each widget is found by object name through Bind and its label or sprite cached, so
		// later code never searches again.
		Bind(ref m_go_LvNum,"LG_Lbl_LvNum");
		m_lab_LvNum = m_go_LvNum.GetComponent<UILabel>();
		
		Bind(ref m_go_LvInfo,"LG_Lbl_LvInfo");
		m_lab_LvInfo = m_go_LvInfo.GetComponent<UILabel>();
		
		Bind(ref m_go_Hp,"LG_Go_HpList");
        
        
        Bind(ref m_go_RoleName, "LG_Spr_RoleName");
        m_spr_RoleName = m_go_RoleName.GetComponent<UISprite>();
		
		Bind(ref m_go_MoneyAdd,"LG_Go_MoneyAdd");
		Bind(ref m_go_MoneyAddNum,"LG_Lbl_MoneyAddNum");
		m_lab_MoneyAddNum = m_go_MoneyAddNum.GetComponent<UILabel>();
		Bind(ref m_go_MoneyBar,"LG_Bar_MoneyBar");
		m_spr_MoneyBar = m_go_MoneyBar.GetComponent<UISprite>();
		
		Bind(ref m_go_ScoreAdd,"LG_Go_ScoreAdd");
		Bind(ref m_go_ScoreAddNum,"LG_Lbl_ScoreAddNum");
		m_lab_ScoreAddNum = m_go_ScoreAddNum.GetComponent<UILabel>();
		Bind(ref m_go_ScoreBar,"LG_Bar_ScoreBar");
		m_spr_ScoreBar = m_go_ScoreBar.GetComponent<UISprite>();
		
		Bind(ref m_go_SkillTimeAdd,"LG_Go_SkillTimeAdd");
		Bind(ref m_go_SkillTimeAddNum,"LG_Lbl_SkillTimeAddNum");
		m_lab_SkillTimeAddNum = m_go_SkillTimeAddNum.GetComponent<UILabel>();
		Bind(ref m_go_SkillTimeBar,"LG_Bar_SkillTimeBar");
		m_spr_SkillTimeBar = m_go_SkillTimeBar.GetComponent<UISprite>();
		
		Bind(ref m_go_SkillCDAdd,"LG_Go_SkillCDAdd");
		Bind(ref m_go_SkillCDAddNum,"LG_Lbl_SkillCDAddNum");
		m_lab_SkillCDAddNum = m_go_SkillCDAddNum.GetComponent<UILabel>();
		Bind(ref m_go_SkillCDBar,"LG_Bar_SkillCDBar");
		m_spr_SkillCDBar = m_go_SkillCDBar.GetComponent<UISprite>();
		
		Bind(ref m_go_RelifeNum,"LG_Go_RelifeNum");
		Bind(ref m_go_RelifeNumNum,"LG_Lbl_RelifeNumNum");
		m_lab_RelifeNumNum = m_go_RelifeNumNum.GetComponent<UILabel>();
		Bind(ref m_go_RelifeNumBar,"LG_Bar_RelifeNumBar");
		m_spr_RelifeNumBar = m_go_RelifeNumBar.GetComponent<UISprite>();
		
		Bind(ref m_go_ReLifeHp,"LG_Go_ReLifeHp");
		Bind(ref m_go_ReLifeHpNum,"LG_Lbl_ReLifeHpNum");
		m_lab_ReLifeHpNum = m_go_ReLifeHpNum.GetComponent<UILabel>();
		Bind(ref m_go_ReLifeHpBar,"LG_Bar_ReLifeHpBar");
		m_spr_ReLifeHpBar = m_go_ReLifeHpBar.GetComponent<UISprite>();
		
		Bind(ref m_go_RoleInfo,"LG_Lbl_RoleInfo");
		m_lab_RoleInfo = m_go_RoleInfo.GetComponent<UILabel>();
        
        Bind(ref m_go_RoleIcon,"LG_Spr_RoleIcon");
        m_spr_RoleIcon = m_go_RoleIcon.GetComponent<UISprite>();
		
		Bind(ref m_go_UpGradeBtn,"LG_Btn_UpGradeBtn");
		// Both buttons call into this class; UpRoleHandler also calls UpGradeFun with a null
		// target, which the method never reads.
		m_go_UpGradeBtn.GetComponent<NormalButton>().NormalButtonOnClick = UpGradeFun;
		Bind(ref m_go_UpGradeNeed,"LG_Lbl_UpGradeNeed");
		m_lab_UpGradeNeed = m_go_UpGradeNeed.GetComponent<UILabel>();
		Bind(ref m_go_OneKeyUpgrade, "LG_Btn_OneKeyUpGradeBtn");
		m_go_OneKeyUpgrade.GetComponent<NormalButton>().NormalButtonOnClick = OneKeyUpgrade;



        // Fixed UI coordinates for the guide arrows; ShowArowBack uses click_back, and the upgrade
        // arrows use upgradeBtnPosition.
        click_back = new Vector3(-380, -780, 0);

        upgradeBtnPosition = new Vector3(200, -520, 0);
	}
	

	
	
	/// <summary>
	/// Only an unlocked role can upgrade; a locked one gets prompt 100013. When silver is short,
	/// the shop is first set to its Money menu, then a prompt offers OnGotoBuyMoneyAction.
	/// </summary>
	public void UpGradeFun(GameObject go)
	{
		if(!CommonData.m_CurrentSelectCharacter.isLock)
		{
			// A balance exactly equal to the cost upgrades; only a smaller one is sent to the shop.
			if(CommonData.m_PlayerInfo.iSilver < iNeedNum)
			{
                UIController.instance.m_go_Shop.GetComponent<ShopManage>().menu = ShopMenuChange.Money;
                CommonPromptUIManage.Show( LanguageManager.GetInstance().Get (100044), CommonPromptBtnType.back, CommonPromptBtnType.gotobtn, OnGotoBuyMoneyAction);
			}
			else
			{
            	prompt = LanguageManager.GetInstance().Get(100030); 
                prompt += string.Format(LanguageManager.GetInstance().Get(100104), iNeedNum);
                OnUpGradeRoleItemAction();
			}
		}
		else
		{
			 CommonPromptUIManage.Show( LanguageManager.GetInstance().Get (100013), CommonPromptBtnType.ok);
		}
        
		
	}
	
	/// <summary>
	/// Roles at level 30 or above are refused before anything is sent. Otherwise the waiting view
	/// opens and an order call goes to the current activity over JNI; with a network, the second
	/// argument joins 702, the player id and the role type with commas, so player 15 with type 3
	/// gives "702,15,3".
	/// </summary>
	public void OneKeyUpgrade(GameObject target)
	{
		if(!CommonData.m_CurrentSelectCharacter.isLock)
		{
			if(CommonData.m_CurrentSelectCharacter.iLv >= 30)
			{
				CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200016), CommonPromptBtnType.ok);
				return;
			}

			LoadWaitingView.Show();
			// The using blocks release the JNI references to the class and the activity once the
			// call returns.
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
			        if( CommonFuntion.IsConnectNetwork())
					{
						jo.Call("order", "PAY_CODE_PLACEHOLDER", "702" + "," + "" + CommonData.m_PlayerInfo.iId + "," + "" + CommonData.m_CurrentSelectCharacter.iType);
					}
					else
					{
						jo.Call("order", "PAY_CODE_PLACEHOLDER");  
					}  
				}
			}

            
        } 
		else
		{
			 CommonPromptUIManage.Show( LanguageManager.GetInstance().Get (100013), CommonPromptBtnType.ok);
		}
    }

    //引导用的——调用商店的买钱界面
    public void  OnGotoBuyMoneyAction()
    {
        // UpGradeFun sets the shop's menu field to Money before showing the prompt that leads
        // here.
        UIController.instance.AppearController(UIController.instance.m_go_Shop);
        UIController.instance.m_go_Shop.GetComponent<ShopManage>().ChangeMenu();
        UIController.instance.m_go_Shop.GetComponent<ShopManage>().isShowMain = false;
    }

    /// <summary>
    /// A second check before sending: the role's own iSilver is compared with the player's silver,
    /// and equality blocks the request. For example, role iSilver 500 against player silver 500
    /// shows prompt 100044 and sends nothing.
    /// </summary>
    public void OnUpGradeRoleItemAction()
    {
        if (CommonData.m_CurrentSelectCharacter.iSilver >= CommonData.m_PlayerInfo.iSilver)
        {            
            CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(100044), CommonPromptBtnType.ok);
        }
        else
        {
            Dictionary<string, object> msg = new Dictionary<string, object>() { };
            msg["role_id"] = CommonData.m_CurrentSelectCharacter.iId;
            // This three-argument SendMessage takes a reply callback, so it is the base class's
            // request call, not Unity's component message; the payload carries only role_id.
            SendMessage("entity.roleHandler.upgrade", msg,OnUpGradeCharacterHandler);
        }
    }

    /// <summary>
    /// A null reply is ignored, leaving the panel as it was. On success the panel reloads, either
    /// right away through Init or, during guide steps 6 to 9, through the tutorial finish handler,
    /// which calls Init.
    /// </summary>
    private void OnUpGradeCharacterHandler(Dictionary<string, object> msg)
    {
        if(msg != null)
        {
            isEndKey = true;
            
            AudioController.instance.PlayUpgrade();
            // 升级特效
            GameObject upgradeEffect = (GameObject)GameObject.Instantiate(m_go_Up, gameObject.transform.position, Quaternion.identity);
            Destroy(upgradeEffect, 1);
            
            UIController.instance.UpDataResousce();

            if (PlayerPrefs.GetInt("NowNewGuideKey") >= 6 && PlayerPrefs.GetInt("NowNewGuideKey") <= 9)
            {
                Dictionary<string, object> NewMsg = new Dictionary<string, object>() { };
                SendMessage("user.tutorialHandler.finish", NewMsg, OnFinishNowNewGuideHandler);
            }
            else
            {
                Init();
            }
        }
    }

    /// <summary>
    /// Loads the role config from TxtFiles/UpLockRoleNatureConfig once and caches it in CommonData;
    /// the bar setters and HP bar divide by its maxima. OnGetCharacterInfoHandler closes the
    /// waiting view opened here.
    /// </summary>
    public void Init()
	{
        LoadWaitingView.Show();

        if (CommonData.m_roleUpInfoDataList == null)
        {
            Debug.Log("role_data reset ok !!!");
            Dictionary<string, object> dictionary = Json.Deserialize(TxtHelper.ReadTxtFileToString("TxtFiles/UpLockRoleNatureConfig")) as Dictionary<string, object>;
            CommonData.m_roleUpInfoDataList = new LGRoleInfoListConfigData(dictionary);
        }

		Dictionary<string,object> msg = new Dictionary<string, object>(){};
        // An unlocked role is queried by iId, a locked one by iType.
        if (!CommonData.m_CurrentSelectCharacter.isLock)
        {
            msg["role_id"] = CommonData.m_CurrentSelectCharacter.iId;
        }
        else
        {
            msg["role_id"] = CommonData.m_CurrentSelectCharacter.iType;
        }
		SendMessage("entity.roleHandler.getInfo",msg,OnGetCharacterInfoHandler);
	}
	
	/// <summary>
	/// The four optional rows are hidden first and shown again only for positive values; a level of
	/// 0 or less displays as 1.
	/// </summary>
	private void OnGetCharacterInfoHandler(Dictionary<string, object> msg)
	{
        LoadWaitingView.Close();

		Dictionary<string,object> root = DictionaryUnity.GetSafeDictionaryValue(msg,"result");
		mydata= new LGRoleInfoData (root);

		if(mydata!=null)
		{
			NGUITools.SetActive(m_go_SkillTimeAdd, false);
	        NGUITools.SetActive(m_go_SkillCDAdd, false);
	        NGUITools.SetActive(m_go_RelifeNum, false);
	        NGUITools.SetActive(m_go_ReLifeHp, false);

			if (mydata.iLv <= 0)
			{
				m_lab_LvNum.text = "1";
			}
			else
			{
				m_lab_LvNum.text = mydata.iLv.ToString();
			}

			// Rebuilt before the bars are set, because every setter indexes the config by
			// CommonData.m_CurrentSelectCharacter.iType.
			CommonData.m_CurrentSelectCharacter = new LGCharacterInfo(mydata, CommonData.m_CurrentSelectCharacter);            

            PlayerPrefs.SetInt("now_role_type", CommonData.m_CurrentSelectCharacter.iType);

            if (!mydata.isLock)
            {
                NGUITools.SetActive(m_go_UpGradeBtn, true);
                // Sprite names append the type to "role_0", so type 3 gives "role_03" or, when
                // locked, "role_03_lock".
                m_spr_RoleIcon.spriteName = "role_0" + mydata.iType.ToString();
            }
            else
            {
                NGUITools.SetActive(m_go_UpGradeBtn, false);
                m_spr_RoleIcon.spriteName = "role_0" + mydata.iType.ToString() + "_lock";
            }
            // This level check runs after the lock check and decides the button's final state:
            // below iLvMaxNum it is shown even for a locked role, and at or above the cap it is
            // hidden.
            if(mydata.iLv >= iLvMaxNum)
			{
				NGUITools.SetActive(m_go_UpGradeBtn, false);
			}
			else
			{
				NGUITools.SetActive(m_go_UpGradeBtn, true);
			}

			// 切换角色图片
            m_spr_RoleIcon.MakePixelPerfect();
            // MakePixelPerfect sizes the sprite to its native pixels, and the 0.6 scale then
            // shrinks it.
            m_go_RoleIcon.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
			// 切换角色信息显示
			// 等级信息
			string result = LanguageManager.GetInstance().Get(100001);
			result = string.Format(result, iLvMaxNum.ToString());
			m_lab_LvInfo.text = result;
            m_spr_RoleName.spriteName = "role_name_0" + CommonData.m_CurrentSelectCharacter.iType.ToString();
			
			
        

            iNeedNum = mydata.iCost;
			// A bonus of -1 draws as an empty bar labelled +0%.
			if (mydata.iSilver_add != -1)
			{
				SetMoneyBar(mydata.iSilver_add);
			}
			else
			{
				SetMoneyBar(0); 
			}
			
			if (mydata.iScore_add != -1)
			{
				SetScoreBar(mydata.iScore_add);
			}
			else
			{
				SetScoreBar(0);
			}
			if (mydata.iSkill_sec > 0)
			{
				NGUITools.SetActive(m_go_SkillTimeAdd, true);
				SetSkillTimeBar(mydata.iSkill_sec);
			}
			else
			{
			    NGUITools.SetActive(m_go_SkillTimeAdd, false);
			    SetSkillTimeBar(0);
			}
			if (mydata.iSkill_cd > 0)
			{
				NGUITools.SetActive(m_go_SkillCDAdd, true);
				SetSkillCDBar(mydata.iSkill_cd);
			}
			else
			{
			    NGUITools.SetActive(m_go_SkillCDAdd, false);
			    SetSkillCDBar(0);
			}
			
			if (mydata.iRevive_num > 0)
			{
				NGUITools.SetActive(m_go_RelifeNum, true);
				SetRelifeNumBar(mydata.iRevive_num);
			}
			else
			{
			    NGUITools.SetActive(m_go_RelifeNum, false);
			    SetRelifeNumBar(0);
			}
			if (mydata.iRevive_hp > 0)
			{
				NGUITools.SetActive(m_go_ReLifeHp, true);
				SetReLifeHpBar(mydata.iRevive_hp);
			}
			else
			{
			    NGUITools.SetActive(m_go_ReLifeHp, false);
			    SetReLifeHpBar(0);
			}
						
			CommonData.m_CurrentSelectCharacter = new LGCharacterInfo(mydata, CommonData.m_CurrentSelectCharacter);
            PlayerPrefs.SetInt("now_role_type", CommonData.m_CurrentSelectCharacter.iType);                       
            // Index kept alongside the foreach so the matching slot in the live list can be
            // replaced.
            int i = 0;
            // Replaces every list entry of the same type so the role list matches the refreshed
            // data. It walks a copy, as .NET refuses to change a list inside its own foreach.
            foreach (var item in CommonData.m_CharacterList.listCharacter.ToArray())
            {
                if (item.iType == mydata.iType)
                {
                    CommonData.m_CharacterList.listCharacter[i] = new LGCharacterInfo(mydata, CommonData.m_CurrentSelectCharacter);
                }
                i++;
            }


            // Types count from 1, so type 1 reads listConfigs[0], and max HP comes from that
            // entry's first role info.
            m_go_Hp.GetComponent<HpManage>().SetShowHpBar(mydata.iHp, (int)CommonData.m_roleUpInfoDataList.listConfigs[CommonData.m_CurrentSelectCharacter.iType - 1].listRole_infos[0].Hp_Max);			
			m_lab_UpGradeNeed.text = mydata.iCost.ToString();
            m_lab_RoleInfo.text = CommonData.m_CurrentSelectCharacter.strSkill_desp;


            // At step 6 a text prompt continues through CountiueGuide; at steps 7 to 9 the arrow
            // points straight at the upgrade button, whose click runs UpGradeFun.
            if (PlayerPrefs.GetInt("NowNewGuideKey") >= 6 && PlayerPrefs.GetInt("NowNewGuideKey") <= 9)
            {
                if (PlayerPrefs.GetInt("NowNewGuideKey") == 6)
                {
                    NewGuideManage.Show(LanguageManager.GetInstance().Get(900024), NewGuideManage.instance.promptPosition1, NewGuideArowLabelType.nothing, false, CountiueGuide);
                }
                else
                {
                    NewGuideManage.Show(upgradeBtnPosition, NewGuideArowLabelType.nothing, true, UpRoleHandler);
                }
            }
		}
	}

    /// <summary>
    /// Serves guide steps 6 and 10: it sets isNotClose, closes the current guide and opens the next
    /// prompt, whose callback points an arrow at the upgrade button or the back button.
    /// </summary>
    private void CountiueGuide()
    {
        if (PlayerPrefs.GetInt("NowNewGuideKey") == 6)
        {
            NewGuideManage.instance.isNotClose = true;
            NewGuideManage.Close();
            NewGuideManage.Show(LanguageManager.GetInstance().Get(900025), NewGuideManage.instance.promptPosition1, CommonData.m_CurrentSelectCharacter.iType, NewGuideArowLabelType.nothing, false, true, true, ShowArowUpRole);
        }
        else if (PlayerPrefs.GetInt("NowNewGuideKey") == 10)
        {
            NewGuideManage.instance.isNotClose = true;
            NewGuideManage.Close();
            NewGuideManage.Show(LanguageManager.GetInstance().Get(900027), NewGuideManage.instance.promptPosition1, CommonData.m_CurrentSelectCharacter.iType, NewGuideArowLabelType.nothing, false, true, true, ShowArowBack);
        }
    }

    private void ShowArowUpRole()
    {
        NewGuideManage.Show(upgradeBtnPosition, NewGuideArowLabelType.nothing, true, UpRoleHandler);
    }

    private void ShowArowBack()
    {
        NewGuideManage.Show(click_back, NewGuideArowLabelType.nothing, true, UIController.instance.m_go_RoleUI.GetComponent<RoleUIManage>().BackFun);
    }

    private void UpRoleHandler()
    {
        UpGradeFun(null);
    }

    /// <summary>
    /// The key advances only when msg equals localized text 100024; otherwise nothing runs, Init
    /// included. Traced: 6 becomes 7 and shows no arrow, 7 or 8 become 8 or 9 and point at the
    /// upgrade button, and 9 becomes 10 and shows text 900026 with CountiueGuide.
    /// </summary>
    private void OnFinishNowNewGuideHandler(Dictionary<string, object> msg)
    {
        string strMsg = DictionaryUnity.GetSafeStringValue(msg, "msg");

        if (strMsg == LanguageManager.GetInstance().Get (100024))
        {
            Debug.Log("role_NowNewGuideKey = " + PlayerPrefs.GetInt("NowNewGuideKey")  );
            PlayerPrefs.SetInt("NowNewGuideKey", PlayerPrefs.GetInt("NowNewGuideKey") + 1);

            if (PlayerPrefs.GetInt("NowNewGuideKey") >= 7 && PlayerPrefs.GetInt("NowNewGuideKey") < 10)
            {
                if (PlayerPrefs.GetInt("NowNewGuideKey") != 7)
                {
                    NewGuideManage.Show(upgradeBtnPosition, NewGuideArowLabelType.nothing, true, UpRoleHandler);
                    
                }
            }
            else if (PlayerPrefs.GetInt("NowNewGuideKey") == 10)
            {
                NewGuideManage.Show(LanguageManager.GetInstance().Get(900026), NewGuideManage.instance.promptPosition1, NewGuideArowLabelType.nothing, false, CountiueGuide);
            }

           Init();
        }
        else
        {
           
        }
    }
	
	
	/// <summary>
	/// fillAmount is the bonus over the role's iSilver_Max, so 15 over 50 fills 0.3 and the label
	/// shows "+15%"; the config from Init must already be loaded.
	/// </summary>
	public void SetMoneyBar(float num)
	{
		f_MoneyAddNum = num;
		m_spr_MoneyBar.fillAmount = f_MoneyAddNum / CommonData.m_roleUpInfoDataList.listConfigs[CommonData.m_CurrentSelectCharacter.iType - 1].listRole_infos[0].iSilver_Max;
        m_lab_MoneyAddNum.text = "+" + f_MoneyAddNum.ToString() + "%";
	}
	public void SetScoreBar(float num)
	{
		f_ScoreAddNum = num;
		m_spr_ScoreBar.fillAmount = f_ScoreAddNum / CommonData.m_roleUpInfoDataList.listConfigs[CommonData.m_CurrentSelectCharacter.iType - 1].listRole_infos[0].iScore_Max;
        m_lab_ScoreAddNum.text = "+" + f_ScoreAddNum.ToString() + "%";
	}
	public void SetSkillTimeBar(float num)
	{
		f_SkillTimeAddNum = num;
		m_spr_SkillTimeBar.fillAmount = f_SkillTimeAddNum / CommonData.m_roleUpInfoDataList.listConfigs[CommonData.m_CurrentSelectCharacter.iType - 1].listRole_infos[0].iSkill_Sec_Max;
        m_lab_SkillTimeAddNum.text = "+" +  f_SkillTimeAddNum.ToString() + "s";
	}
	public void SetSkillCDBar(float num)
	{
		f_SkillCDAddNum = num;
        // The CD bar divides by iSkill_Cd_Start, and its label has no leading plus sign.
        m_spr_SkillCDBar.fillAmount = f_SkillCDAddNum / CommonData.m_roleUpInfoDataList.listConfigs[CommonData.m_CurrentSelectCharacter.iType - 1].listRole_infos[0].iSkill_Cd_Start;
        m_lab_SkillCDAddNum.text =  f_SkillCDAddNum.ToString() + "s";
	}
	public void SetRelifeNumBar(float num)
	{
        m_lab_RelifeNumNum.text = num.ToString();
	}
	public void SetReLifeHpBar(float num)
	{
		f_ReLifeHpNum = num;
        // The revive HP label shows the bare number without a unit.
        m_spr_ReLifeHpBar.fillAmount = f_ReLifeHpNum / CommonData.m_roleUpInfoDataList.listConfigs[CommonData.m_CurrentSelectCharacter.iType - 1].listRole_infos[0].fRevive_Hp_Max;
        m_lab_ReLifeHpNum.text = f_ReLifeHpNum.ToString();
	}
}
