/*
 * Shows one reward slot with an icon, an item name and count pair, and a resource name and count
 * pair. The Init overloads write the icon by id and look up the name text at 300000 plus the id.
 * The (id, num) overload also uses the id range to decide which label pair is visible.
 */
using UnityEngine;

public class SendItemInfo : LGBaseMonoBehaviour 
{
	GameObject m_go_ItemName;
	UILabel m_lab_ItemName;

	GameObject m_go_ItemIcon;
	UISprite m_spr_ItemIcon;

	GameObject m_go_SendNum;
	UILabel m_lab_SendNum;

	GameObject m_go_SendResNum;
	UILabel m_lab_SendResNum;

	GameObject m_go_ResName;
	UILabel m_lab_ResName;

	/// <summary>
	/// 1-based slot position, set by the owning panel when it gathers its slots on wake.
	/// </summary>
	public int iMyNum;//第几项

	// Use this for initialization
	void Start () 
	{
	
	}

	protected override void LGAwake()
	{
		Bind (ref m_go_ItemIcon, "LG_Spr_ItemIcon");
		m_spr_ItemIcon = m_go_ItemIcon.GetComponent<UISprite>();

		Bind (ref m_go_ItemName, "LG_Lbl_ItemName");
		m_lab_ItemName = m_go_ItemName.GetComponent<UILabel>();
		Bind (ref m_go_SendNum, "LG_Lbl_SendNum"); 
		m_lab_SendNum = m_go_SendNum.GetComponent<UILabel>();
		Bind (ref m_go_SendResNum, "LG_Lbl_SendResNum");
		m_lab_SendResNum = m_go_SendResNum.GetComponent<UILabel>();
		Bind (ref m_go_ResName, "LG_Lbl_ResName");
		m_lab_ResName = m_go_ResName.GetComponent<UILabel>();
	}

	/// <summary>
	/// Changes no visibility, so the text goes to whichever label pair an earlier Init(id, num)
	/// left active.
	/// </summary>
	public void Init(LGItem item)
	{
		m_spr_ItemIcon.spriteName = item.iId.ToString();
		m_spr_ItemIcon.MakePixelPerfect ();
		m_lab_SendNum.text = item.iNum.ToString(); 
		m_lab_ItemName.text = LanguageManager.GetInstance().Get(300000 + item.iId);
	}

	/// <summary>
	/// Ids above 400 show the plain count and item name. Ids from 100 to 400 show the resource pair
	/// with an "x" before the count. Below 100, only the icon changes.
	/// </summary>
	public void Init(int id, int num)
	{
		m_spr_ItemIcon.spriteName = id.ToString(); 
		m_spr_ItemIcon.MakePixelPerfect();

		// Example: id 450 with num 3 shows "3" and the name at key 300450.
		if(id > 400)
		{
			NGUITools.SetActive(m_go_SendNum, true);
			NGUITools.SetActive(m_go_ItemName, true);
			NGUITools.SetActive(m_go_SendResNum, false);
			NGUITools.SetActive(m_go_ResName, false);
			m_lab_SendNum.text = num.ToString(); 
			m_lab_ItemName.text = LanguageManager.GetInstance().Get(300000 + id);
		}
		else if(id > 300)
		{
			NGUITools.SetActive(m_go_SendNum, false);
			NGUITools.SetActive(m_go_ItemName, false);
			NGUITools.SetActive(m_go_SendResNum, true);
			NGUITools.SetActive(m_go_ResName, true); 
			// Example: id 202 with num 40000 shows "x40000" and the name at key 300202.
			m_lab_SendResNum.text = "x" + num.ToString(); 
			m_lab_ResName.text = LanguageManager.GetInstance().Get(300000 + id);
		}
		else if (id > 200)
		{
			NGUITools.SetActive(m_go_SendNum, false);
			NGUITools.SetActive(m_go_ItemName, false);
			NGUITools.SetActive(m_go_SendResNum, true);
			NGUITools.SetActive(m_go_ResName, true);
			m_lab_SendResNum.text = "x" + num.ToString();
			m_lab_ResName.text = LanguageManager.GetInstance().Get(300000 + id);
		}
		else if (id >= 100)
		{
			NGUITools.SetActive(m_go_SendNum, false);
			NGUITools.SetActive(m_go_ItemName, false);
			NGUITools.SetActive(m_go_SendResNum, true);
			NGUITools.SetActive(m_go_ResName, true); m_lab_SendResNum.text = "x" + num.ToString(); 
			m_lab_ResName.text = LanguageManager.GetInstance().Get(300000 + id);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
