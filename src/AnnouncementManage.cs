/*
 * Shows the announcements from CommonData.m_announcementList. Row objects are reused across
 * openings, and new rows are created from a prefab as needed. ShowPlay plays the open and close
 * animations, and isPlayAnimation makes the open path and its Init run once per opening. The OK
 * button returns to the login UI.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnnouncementManage : LGSocketMonoBehaviour
{
	#region 内部变量
	private GameObject m_go_AnnounceList = null;

	private GameObject m_go_OkBtn = null;

	private GameObject AnnounceItemPrant = null;

	private GameObject m_go_Mask = null;
	#endregion

	#region 属性变量
	private List<AnnounceItemInfo> m_itemList = new List<AnnounceItemInfo>();
	private UITable m_table = null;
	bool isPlayAnimation = true;
	#endregion

	#region 内部方法
	#endregion

	#region 重写方法
	void Start()
	{
	}
	
	protected override void LGAwake()
	{
		Bind(ref m_go_AnnounceList, "LG_Go_Table");
		m_table = m_go_AnnounceList.GetComponent<UITable>();
		// Disabled so the table does not rearrange the rows that Init positions by hand.
		m_table.enabled = false;

		Bind(ref m_go_OkBtn, "LG_Btn_OkBtn");
		m_go_OkBtn.GetComponent<NormalButton>().NormalButtonOnClick = OkFun;

		Bind(ref m_go_Mask, "LG_Go_Mask");

		AnnounceItemPrant = Resources.Load("Prefabs/UI/AnnouceItem/LG_Go_AnnouceItem") as GameObject;
	}

	public void ShowPlay(bool flag)
	{
		if(flag == true)
		{
			// Repeated show calls do nothing until a close has reset the flag.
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
	public void Init()
	{
		NGUITools.SetActive(m_go_Mask, true);
		int key = 0;
		bool isFrist = false;
		if(m_itemList.Count > 0)
		{
			isFrist = false;
		}
		else
		{
			isFrist = true;
		}
		foreach(LGAnnouncementData info in CommonData.m_announcementList.announcementList)
		{
			// Creates a row only once the existing rows are used up. Rows beyond the current
			// announcement count are left as they are.
			if(key > m_itemList.Count - 1)
			{
				GameObject back = NGUITools.AddChild(m_go_AnnounceList, AnnounceItemPrant);
				// Rows are placed 68 units apart starting at -34; with two rows already present,
				// the third goes to y = -170.
				back.transform.localPosition = new Vector3(450f, -34f - m_itemList.Count * 68f, 0f);
				AnnounceItemInfo fAnnounceInfo = back.GetComponent<AnnounceItemInfo>();
				fAnnounceInfo.init(info.strTitle, info.strContent);
				m_itemList.Add(fAnnounceInfo);
			}
			else
			{
				m_itemList[key].init(info.strTitle, info.strContent);
			}
			key++;
		}

		// The entry tween plays only on the first fill, when the rows were just created.
		if(isFrist && m_itemList.Count > 0)
		{
			m_itemList[0].GetComponent<UIPlayTween>().includeChildren = true;
			m_itemList[0].GetComponent<UIPlayTween>().Play(true);
		}
	}

	void OkFun(GameObject go)
	{
		// Queues the close animation only if the panel was opened through ShowPlay.
		if(isPlayAnimation == false)
		{
			ShowPlay(false);
		}
		UIController.instance.AppearController(UIController.instance.m_go_Login);
		NGUITools.SetActive(m_go_Mask, false);
		NGUITools.SetActive(this.gameObject, false);
	}
	#endregion

	#region Unity运行函数
	void Update()
	{
	}
	#endregion
}
