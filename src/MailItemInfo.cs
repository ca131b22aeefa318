/*
 * A single mail row in the list. Init copies the id, read flag and reward flag from an LGMailItem,
 * toggles the reward marker, sets the title and time label, and then SetStateLabel chooses the
 * icon and state sprites. A click passes this row to the look delegate. MailInfoManage later sets
 * isLook to true and calls SetStateLabel again once the mail is opened.
 */
using UnityEngine;

public class MailItemInfo : LGBaseMonoBehaviour
{
	private GameObject m_go_MailIcon;
	private UISprite m_spr_MailIcon;

	private GameObject m_go_MailState;
	private UISprite m_spr_MailState;

	private GameObject m_go_MailTime;
	private UILabel m_lab_MailTime;

	private GameObject m_go_MailName;
	private UILabel m_lab_MailName;

	private GameObject m_go_MailReward;
	                                  
	public int iMailId;
	public bool isLook;
	public bool isReward;

    public delegate void OnLookMail(MailItemInfo info);
	public OnLookMail look;

	// Use this for initialization
	void Start () 
	{

	}
	
	protected override void LGAwake()
	{
		Bind(ref m_go_MailIcon, "LG_Spr_MailIcon"); 
		m_spr_MailIcon = m_go_MailIcon.GetComponent<UISprite>(); 

		Bind(ref m_go_MailState, "LG_Spr_MailState"); 
		m_spr_MailState = m_go_MailState.GetComponent<UISprite>(); ;

		Bind(ref m_go_MailTime, "LG_Lbl_MailTime"); 
		m_lab_MailTime = m_go_MailTime.GetComponent<UILabel>(); ;

		Bind(ref m_go_MailName, "LG_Lbl_MailName"); 
		m_lab_MailName = m_go_MailName.GetComponent<UILabel>(); ;

		Bind(ref m_go_MailReward, "LG_Spr_MailReward");

		UIEventListener.Get(gameObject).onClick = LookMailInfoFun;
	}
	
	public void Init(LGMailItem data)
	{
		iMailId = data.iId;
		// iRead 0 means unread; any other value counts as read.
		if(data.iRead == 0)
		{
			isLook = false;
		}
		else
		{
			isLook = true;
		}

		// isReward is kept because MailInfoManage checks it before showing reward slots.
		isReward = data.isReward;
		if(data.isReward)
		{
			NGUITools.SetActive(m_go_MailReward,true);
		}
		else
		{
			NGUITools.SetActive(m_go_MailReward,false);
		}

		m_lab_MailName.text = data.strTitle;

        // iDeltime is passed to CommonFuntion.GetTime as a string, and only the Day of the
        // returned value is shown, followed by localized text 100040.
        m_lab_MailTime.text = CommonFuntion.GetTime(data.iDeltime.ToString()).Day.ToString() + LanguageManager.GetInstance().Get(100040);

		SetStateLabel();

	}

	private void LookMailInfoFun(GameObject go)
	{
        if (look != null)
        {
            look(this);
        }
	}

	/// <summary>
	/// Read mails get label_03 and icon_02, unread ones label_02 and icon_01; callers must set
	/// isLook first.
	/// </summary>
	public void SetStateLabel()
	{
		if(isLook)
		{
			m_spr_MailState.spriteName = "mail_label_03";
			m_spr_MailIcon.spriteName = "mail_icon_02";
		}
		else
		{
			m_spr_MailState.spriteName = "mail_label_02";
			m_spr_MailIcon.spriteName = "mail_icon_01";
		}
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
