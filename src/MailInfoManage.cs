/*
 * Drives the mail panel through three server requests. Init fetches the mail list, and
 * OnGetMailListHandler stores it in CommonData.m_MailListData and reuses, creates or destroys row
 * objects to match. Clicking a row runs LookMailFun, which remembers the row in now_mail and
 * requests its details. OnGetMailInfoHandler then opens the detail window, fills up to three
 * reward slots plus the parallel res_* lists, marks the mail read and refreshes the list. The
 * reward button claims now_mail. On success the window closes, resources refresh, icons fly out
 * using the res_* lists, and the list is fetched again, so a claim depends on a mail having been
 * opened first.
 */
using System.Collections.Generic;
using UnityEngine;

public class MailInfoManage : LGSocketMonoBehaviour
{
	
	private GameObject m_go_MailName;
	private UILabel m_lab_MailName;
	private GameObject m_go_MailInfo;
	private UILabel m_lab_MailInfo;

	private GameObject m_go_MailItem1;
	private GameObject m_go_MailItem2;
	private GameObject m_go_MailItem3;

	private GameObject m_go_BackBtn;
    private GameObject m_go_LQJLBtn;
    private GameObject m_go_OkBtn;
	
	private GameObject m_go_MailList;
	private GameObject m_go_MailItemPrant;

	private GameObject m_go_MailInfoWindow;

	private GameObject m_go_Mask;

    public int iNum;

    /// <summary>
    /// Makes ShowPlay(true) play the show animation and call Init only once per opening;
    /// ShowPlay(false) sets it back to true.
    /// </summary>
    private bool isPlayAnimation = true;
	
	// Use this for initialization
	void Start () 
	{

	}
	
	protected override void LGAwake()
	{
		Bind(ref m_go_MailName, "LG_Lbl_HeaderLabel"); 
		m_lab_MailName = m_go_MailName.GetComponent<UILabel>(); ;
		
		Bind(ref m_go_MailInfo, "LG_Lbl_InfoLabel"); 
		m_lab_MailInfo = m_go_MailInfo.GetComponent<UILabel>(); ;

		Bind(ref m_go_MailItem1, "LG_Go_MailRewardItem1"); 
		Bind(ref m_go_MailItem2, "LG_Go_MailRewardItem2"); 
		Bind(ref m_go_MailItem3, "LG_Go_MailRewardItem3"); 

		Bind(ref m_go_BackBtn, "LG_Btn_BackBtn"); 
		m_go_BackBtn.GetComponent<NormalButton>().NormalButtonOnClick = BackFun;

        Bind(ref m_go_LQJLBtn, "LG_Btn_LQJLBtn");
        m_go_LQJLBtn.GetComponent<NormalButton>().NormalButtonOnClick = GetRewardFun;

        Bind(ref m_go_OkBtn, "LG_Btn_OkBtn");
        m_go_OkBtn.GetComponent<NormalButton>().NormalButtonOnClick = OkFun;
		
		Bind(ref m_go_MailList, "LG_Go_MailList"); 
		
		Bind(ref m_go_Mask, "LG_Go_Mask"); 
		NGUITools.SetActive(m_go_Mask,false);

		// Holds the row prefab asset, not an instance; OnGetMailListHandler clones it under
		// m_go_MailList for each extra row needed.
		m_go_MailItemPrant = Resources.Load("Prefabs/UI/Mail/LG_Go_MailItem") as GameObject;

		Bind(ref m_go_MailInfoWindow, "LG_Go_MailInfo"); 
		// The detail window starts at zero scale. ShowMailInfoWin tweens it to full size, and
		// OkFun and a successful reward tween it back to zero.
		m_go_MailInfoWindow.transform.localScale = new Vector3(0f,0f,0f);

        // The three flying reward icons are looked up with null checks, and all start hidden
        // together with the fly mask.
        Bind(ref m_go_ItemIconAnimation1, "LG_Spr_ItemIconAnimation1");
        if (m_go_ItemIconAnimation1 != null)
        {
            m_spr_ItemIconAnimation1 = m_go_ItemIconAnimation1.GetComponent<UISprite>();
        }
        Bind(ref m_go_ItemIconAnimation2, "LG_Spr_ItemIconAnimation2");
        if (m_go_ItemIconAnimation2 != null)
        {
            m_spr_ItemIconAnimation2 = m_go_ItemIconAnimation2.GetComponent<UISprite>();
        }
        Bind(ref m_go_ItemIconAnimation3, "LG_Spr_ItemIconAnimation3");
        if (m_go_ItemIconAnimation3 != null)
        {
            m_spr_ItemIconAnimation3 = m_go_ItemIconAnimation3.GetComponent<UISprite>();
        }

        Bind(ref m_go_FlyMask, "LG_Go_FlyMask");
        NGUITools.SetActive(m_go_FlyMask, false);

        NGUITools.SetActive(m_go_ItemIconAnimation1, false);
        NGUITools.SetActive(m_go_ItemIconAnimation2, false);
        NGUITools.SetActive(m_go_ItemIconAnimation3, false);

        // Fly targets chosen by reward type code in PlayGetRewardAnimation: type 1 uses
        // moneyPosition, type 2 uses emoneyPosition, and every other code uses otherPosition.
        moneyPosition = new Vector3(125f, 960f, 0f);
        emoneyPosition = new Vector3(480f, 960f, 0f);
        otherPosition = new Vector3(-250f, 960f, 0f);
	}

	public void ShowPlay(bool flag)
	{
        if (flag)
        {
            if (isPlayAnimation)
            {
                gameObject.animation.Play("ShowUIAnimation");
                Init();
                isPlayAnimation = false;
            }
        }
        else
        {
            // PlayQueued with CompleteOthers starts the close animation only after any playing
            // animation, such as the show animation, finishes.
            gameObject.animation.PlayQueued("CloseUIAnimation", QueueMode.CompleteOthers);
            isPlayAnimation = true;
        }
	}
	
	//返回
	public void BackFun(GameObject go)
	{
		ShowPlay (false);
        // Hides this panel through UIController and then reactivates the main UI.
        UIController.instance.DisappearController(gameObject);
		NGUITools.SetActive (UIController.instance.m_go_MainUI, true);
	}

    //确定
    public void OkFun(GameObject go)
    {
        TweenScale.Begin(m_go_MailInfoWindow, 0.2f, new Vector3(0f,0f,0f));
        // The 0.2 s delay matches the shrink tween, so the mask is removed only after the window
        // has closed.
        Invoke("CloseMask", 0.2f);
    }

    void CloseMask()
    {
        NGUITools.SetActive(m_go_Mask, false);
    }

	//领取
	public void GetRewardFun(GameObject go)
	{
        Dictionary<string, object> param = new Dictionary<string, object>();
        // now_mail is set only by LookMailFun, so this needs a mail to have been opened
        // beforehand.
        param["mail_id"] = now_mail.iMailId;
        SendMessage("mail.mailHandler.reward", param, OnGetMailRewardHandler);
    }

    private void OnGetMailRewardHandler(Dictionary<string, object> msg)
    {
        // A present "reward" dictionary is the only success signal. Without it, the code only logs
        // and the window stays open.
        Dictionary<string, object> result = DictionaryUnity.GetSafeDictionaryValue(msg, "result");

        Dictionary<string, object> rewards = DictionaryUnity.GetSafeDictionaryValue(result, "reward");

        if (rewards != null)
        {
            TweenScale.Begin(m_go_MailInfoWindow, 0.2f, new Vector3(0f, 0f, 0f));
            Invoke("CloseMask", 0.2f);

            if (m_go_GetRewardTX != null)
            {
                // The effect is spawned only when a prefab is assigned and is destroyed after 1.5
                // s.
                GameObject texiao = NGUITools.AddChild(gameObject, m_go_GetRewardTX);
                Destroy(texiao, 1.5f);
            }
            UIController.instance.UpDataResousce();

            // Uses the res_* lists filled by the last OnGetMailInfoHandler call, that is, the
            // rewards of the mail just claimed.
            PlayGetRewardAnimation();

            // Refetches the list so the claimed mail's row reflects its new server state.
            Init();
        }
        else
        {
            Debug.Log("get mail reward error...");
        }
    }


    public GameObject m_go_GetRewardTX;

    private GameObject m_go_ItemIconAnimation1;
    private UISprite m_spr_ItemIconAnimation1;
    private GameObject m_go_ItemIconAnimation2;
    private UISprite m_spr_ItemIconAnimation2;
    private GameObject m_go_ItemIconAnimation3;
    private UISprite m_spr_ItemIconAnimation3;

    public GameObject m_go_FlyMask;

    private Vector3 moneyPosition;
    private Vector3 emoneyPosition;
    private Vector3 otherPosition;

    /// <summary>
    /// These three lists are index-aligned, one entry per reward shown. res_types holds a type code
    /// from 0 to 4, res_Id the sprite or item id, and res_Nums the amount. They are cleared and
    /// refilled in OnGetMailInfoHandler.
    /// </summary>
    public List<int> res_types = new List<int>();
    public List<int> res_Nums = new List<int>();
    public List<int> res_Id = new List<int>();

    //播发获得奖励的动画
    private void PlayGetRewardAnimation()
    {
        // Handles only counts 1 to 3, with the i-th entry driving the i-th icon; a count of 0, or
        // 4 and more, plays nothing. For example, a single entry of type 1 with id 201 shows
        // sprite "201" flying to (125, 960).
        if (res_types.Count == 1)
        {
            m_spr_ItemIconAnimation1.spriteName = res_Id[0].ToString();
            switch (res_types[0])
            {
                case 1:
                    PlayItemAnimation(m_go_ItemIconAnimation1, moneyPosition);
                    break;
                case 2:
                    PlayItemAnimation(m_go_ItemIconAnimation1, emoneyPosition);
                    break;
                default:
                    PlayItemAnimation(m_go_ItemIconAnimation1, otherPosition);
                    break;
            }
        }
        else if (res_types.Count == 2)
        {
            m_spr_ItemIconAnimation1.spriteName = res_Id[0].ToString();
            switch (res_types[0])
            {
                case 1:
                    PlayItemAnimation(m_go_ItemIconAnimation1, moneyPosition);
                    break;
                case 2:
                    PlayItemAnimation(m_go_ItemIconAnimation1, emoneyPosition);
                    break;
                default:
                    PlayItemAnimation(m_go_ItemIconAnimation1, otherPosition);
                    break;
            }
            m_spr_ItemIconAnimation2.spriteName = res_Id[1].ToString();
            switch (res_types[1])
            {
                case 1:
                    PlayItemAnimation(m_go_ItemIconAnimation2, moneyPosition);
                    break;
                case 2:
                    PlayItemAnimation(m_go_ItemIconAnimation2, emoneyPosition);
                    break;
                default:
                    PlayItemAnimation(m_go_ItemIconAnimation2, otherPosition);
                    break;
            }
        }
        else if (res_types.Count == 3)
        {
            m_spr_ItemIconAnimation1.spriteName = res_Id[0].ToString();
            switch (res_types[0])
            {
                case 1:
                    PlayItemAnimation(m_go_ItemIconAnimation1, moneyPosition);
                    break;
                case 2:
                    PlayItemAnimation(m_go_ItemIconAnimation1, emoneyPosition);
                    break;
                default:
                    PlayItemAnimation(m_go_ItemIconAnimation1, otherPosition);
                    break;
            }
            m_spr_ItemIconAnimation2.spriteName = res_Id[1].ToString();
            switch (res_types[1])
            {
                case 1:
                    PlayItemAnimation(m_go_ItemIconAnimation2, moneyPosition);
                    break;
                case 2:
                    PlayItemAnimation(m_go_ItemIconAnimation2, emoneyPosition);
                    break;
                default:
                    PlayItemAnimation(m_go_ItemIconAnimation2, otherPosition);
                    break;
            }
            m_spr_ItemIconAnimation3.spriteName = res_Id[2].ToString();
            switch (res_types[2])
            {
                case 1:
                    PlayItemAnimation(m_go_ItemIconAnimation3, moneyPosition);
                    break;
                case 2:
                    PlayItemAnimation(m_go_ItemIconAnimation3, emoneyPosition);
                    break;
                default:
                    PlayItemAnimation(m_go_ItemIconAnimation3, otherPosition);
                    break;
            }
        }
    }


    /// <summary>
    /// Shows the fly mask and the icon, places the icon at world origin at 0.8 scale, and tweens it
    /// over 1 s toward position. StopAnimation hides the mask and all three icons again.
    /// </summary>
    public void PlayItemAnimation(GameObject item, Vector3 position)
    {
        if (item != null)
        {
            NGUITools.SetActive(m_go_FlyMask, true);
            NGUITools.SetActive(item, true);
            item.gameObject.transform.position = new Vector3(0f, 0f, 0f);
            item.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            TweenPosition.Begin(item, 1f, position);
        }
    }

    public void StopAnimation()
    {
        NGUITools.SetActive(m_go_FlyMask, false);

        NGUITools.SetActive(m_go_ItemIconAnimation1, false);
        NGUITools.SetActive(m_go_ItemIconAnimation2, false);
        NGUITools.SetActive(m_go_ItemIconAnimation3, false);
    }


    /// <summary>
    /// Assigned as the look callback of each newly created row in OnGetMailListHandler.
    /// </summary>
    private void LookMailFun(MailItemInfo info)
	{
        now_mail = info;
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["mail_id"] = info.iMailId;
        SendMessage("mail.mailHandler.get", param, OnGetMailInfoHandler);
	}

    private LGMailInfoData myData;

    private void OnGetMailInfoHandler(Dictionary<string, object> msg)
    {
        Dictionary<string, object> result = DictionaryUnity.GetSafeDictionaryValue(msg, "result");

	 	// mailInfo is always non-null here because it comes straight from a constructor, so the check
	 	// below never skips.
	 	LGMailInfoData mailInfo = new LGMailInfoData(result);

	 	myData = mailInfo;

		if (mailInfo != null)
		{
			ShowMailInfoWin();
            // Calls MainUIManager.SetMailNumShow on the main UI both here and after each list
            // fetch.
            UIController.instance.m_go_MainUI.GetComponent<MainUIManager>().SetMailNumShow();

            // Marks the row read locally right away, ahead of the list refresh triggered by Init
            // below.
            now_mail.isLook = true;
            now_mail.SetStateLabel();

			m_lab_MailName.text = mailInfo.strTitle;
			m_lab_MailInfo.text = mailInfo.strContent;

			NGUITools.SetActive(m_go_MailItem1,false);
			NGUITools.SetActive(m_go_MailItem2,false);
			NGUITools.SetActive(m_go_MailItem3,false);

            // The counter and lists are reset before filling, so stale rewards from a previously
            // opened mail never carry over.
            iNum = 0;
            res_types.Clear();
            res_Nums.Clear();
            res_Id.Clear();

			// Once listRewards is non-empty, indices 0 through 5 are all read, so the data is
			// relied on to have at least six entries.
			if(now_mail.isReward)
			{
                if (mailInfo.listRewards.Count > 0)
                {
                    // Each positive reward takes the next free slot, counted by iNum. For example,
                    // values [0, 5, 0, 20, 0, …] put index 1 in slot 1 and index 3 in slot 2. From
                    // the fourth positive reward on, no slot is shown, but the entry is still
                    // added to the lists.
                    if (mailInfo.listRewards[0] > 0)//金币
                    {
                        NGUITools.SetActive(m_go_MailItem1, true);
                        m_go_MailItem1.GetComponent<ItemNumInfo>().SetInfo(mailInfo.listRewards[0], "100");
                        res_types.Add(0);
                        res_Id.Add(100);
                        res_Nums.Add(mailInfo.listRewards[0]);
                        iNum = iNum + 1;
                    }

                    if (mailInfo.listRewards[1] > 0)//精力
                    {
                        if (iNum == 1)
                        {
                            NGUITools.SetActive(m_go_MailItem2, true);
                            m_go_MailItem2.GetComponent<ItemNumInfo>().SetInfo(mailInfo.listRewards[1], "201");
                        }
                        else if (iNum == 0)
                        {
                            NGUITools.SetActive(m_go_MailItem1, true);
                            m_go_MailItem1.GetComponent<ItemNumInfo>().SetInfo(mailInfo.listRewards[1], "201");
                        }
                        res_types.Add(1);
                        res_Id.Add(201);
                        res_Nums.Add(mailInfo.listRewards[1]);
                        iNum = iNum + 1;
                    }

                    if (mailInfo.listRewards[2] > 0)//钻石
                    {
                        if (iNum == 1)
                        {
                            NGUITools.SetActive(m_go_MailItem2, true);
                            m_go_MailItem2.GetComponent<ItemNumInfo>().SetInfo(mailInfo.listRewards[2], "301");
                        }
                        else if (iNum == 0)
                        {
                            NGUITools.SetActive(m_go_MailItem1, true);
                            m_go_MailItem1.GetComponent<ItemNumInfo>().SetInfo(mailInfo.listRewards[2], "301");
                        }
                        else if (iNum == 2)
                        {
                            NGUITools.SetActive(m_go_MailItem3, true);
                            m_go_MailItem3.GetComponent<ItemNumInfo>().SetInfo(mailInfo.listRewards[2], "301");
                        }

                        res_types.Add(2);
                        res_Id.Add(301);
                        res_Nums.Add(mailInfo.listRewards[2]);
                        iNum = iNum + 1;
                    }

                    if (mailInfo.listRewards[3] > 0)//银币
                    {
                        if (iNum == 1)
                        {
                            NGUITools.SetActive(m_go_MailItem2, true);
                            m_go_MailItem2.GetComponent<ItemNumInfo>().SetInfo(mailInfo.listRewards[3], "101");
                        }
                        else if (iNum == 0)
                        {
                            NGUITools.SetActive(m_go_MailItem1, true);
                            m_go_MailItem1.GetComponent<ItemNumInfo>().SetInfo(mailInfo.listRewards[3], "101");
                        }
                        else if (iNum == 2)
                        {
                            NGUITools.SetActive(m_go_MailItem3, true);
                            m_go_MailItem3.GetComponent<ItemNumInfo>().SetInfo(mailInfo.listRewards[3], "101");
                        }
                        res_types.Add(3);
                        res_Id.Add(101);
                        res_Nums.Add(mailInfo.listRewards[3]);
                        iNum = iNum + 1;
                    }

                    // Index 4 is read as an item id and index 5 as its count. Here the id goes to
                    // res_Id and the count to res_Nums, unlike the fixed sprite ids used above.
                    if(mailInfo.listRewards[4] > 0)//物品
					{
						if(iNum == 1)
						{
							NGUITools.SetActive(m_go_MailItem2,true);
							m_go_MailItem2.GetComponent<ItemNumInfo>().SetInfo(mailInfo.listRewards[4], mailInfo.listRewards[5]);
						}
						else if(iNum == 0)
						{
							NGUITools.SetActive(m_go_MailItem1,true);
							m_go_MailItem1.GetComponent<ItemNumInfo>().SetInfo(mailInfo.listRewards[4], mailInfo.listRewards[5]);
						}
						else if(iNum == 2)
						{
							NGUITools.SetActive(m_go_MailItem3,true);
							m_go_MailItem3.GetComponent<ItemNumInfo>().SetInfo(mailInfo.listRewards[4], mailInfo.listRewards[5]);
						}

                        res_types.Add(4);
                        res_Id.Add(mailInfo.listRewards[4]);
                        res_Nums.Add(mailInfo.listRewards[5]);

						iNum++;
					}
                }
			}
			else
			{
				NGUITools.SetActive(m_go_MailItem1,false);
				NGUITools.SetActive(m_go_MailItem2,false);
				NGUITools.SetActive(m_go_MailItem3,false);
			}

			// Any reward shown offers the claim button; otherwise only the OK button appears.
			if(iNum > 0)
			{
                NGUITools.SetActive(m_go_LQJLBtn,true);
                NGUITools.SetActive(m_go_OkBtn,false);
			}
			else
			{
                NGUITools.SetActive(m_go_LQJLBtn,false);
				NGUITools.SetActive(m_go_OkBtn,true);
			}

            // Marks the matching entry in the cached list as read, so the cache agrees with the
            // row until the next fetch replaces it.
            foreach (LGMailItem item in CommonData.m_MailListData.listMailItems)
			{
				if(item.iId == mailInfo.iId)
				{
					item.iRead = 1;
				}
			}

			Init();
		}

    }

    private MailItemInfo now_mail;

    public void ShowMailInfoWin()
	{
		NGUITools.SetActive(m_go_Mask,true);

		TweenScale.Begin(m_go_MailInfoWindow, 0.2f, new Vector3(1f,1f,1f));
	}

	/// <summary>
	/// Called on first show, after opening a mail and after a successful claim. It resets the back
	/// button and then refetches the whole mail list.
	/// </summary>
	public void Init()
	{
		m_go_BackBtn.GetComponent<NormalButton>().Reset();

        Dictionary<string, object> param = new Dictionary<string, object>();
        SendMessage("mail.mailHandler.getList", param, OnGetMailListHandler);
    }

    private void OnGetMailListHandler(Dictionary<string, object> msg)
    {
        // The cached list is replaced outright on every fetch, so earlier references to the old
        // list object stop seeing updates.
        CommonData.m_MailListData = new LGMailListData(msg);

        if (CommonData.m_MailListData != null)
        {
            int mailPost = 0;

            // Rows are reused by index and new ones are cloned only past the current count. Only
            // newly cloned rows get the look callback; reused rows keep the one set when they were
            // created.
            if (CommonData.m_MailListData.listMailItems.Count > 0)
            {
                int mailIndex = 0;
                foreach (LGMailItem info in CommonData.m_MailListData.listMailItems)
                {
                    if (mailIndex > m_list_MailList.Count - 1)
                    {
                        GameObject go = NGUITools.AddChild(m_go_MailList, m_go_MailItemPrant);
                        m_list_MailList.Add(go);
                        MailItemInfo mailItem = go.GetComponent<MailItemInfo>();
                        mailItem.Init(info);
                        mailItem.look = LookMailFun;
                    }
                    else
                    {
                        m_list_MailList[mailIndex].GetComponent<MailItemInfo>().Init(info);
                    }
                    mailIndex++;
                }
                mailPost = mailIndex;

                // Re-lays out the grid and scrolls back to the top after rows change.
                m_go_MailList.GetComponent<UIGrid>().Reposition();
                m_go_MailList.GetComponent<UIScrollView>().ResetPosition();
            }

            int rowIndex = 0;
            // Iterates over a copy because removing from the list while enumerating it directly
            // would throw. For example, 5 existing rows and 3 mails leave rows 0 to 2 and destroy
            // rows 3 and 4.
            foreach (GameObject item in m_list_MailList.ToArray())
            {
                if (rowIndex > mailPost - 1)
                {
                    m_list_MailList.Remove(item);
                    Destroy(item);
                }
                rowIndex++;
            }

            UIController.instance.m_go_MainUI.GetComponent<MainUIManager>().SetMailNumShow();
        }
	}

	/// <summary>
	/// Row objects in display order; index i shows the i-th entry of
	/// CommonData.m_MailListData.listMailItems.
	/// </summary>
	private List<GameObject> m_list_MailList = new List<GameObject>();


	// Update is called once per frame
	void Update () 
	{
	
	}
}
