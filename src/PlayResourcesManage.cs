/*
 * Keeps a resource header up to date. It shows money, diamonds, level and experience, fills an
 * experience bar from a per-level table lookup, and has two buttons that open the shop on the
 * matching tab or show a prompt when offline. LGAwake binds the widgets and must run before Init,
 * which writes the player values and starts a sparkle loop. PlayResAnimation starts one of three
 * sprite animations at random; Update hides finished ones and, once all are idle, StopResAnimation
 * schedules the next sparkle after cdtime seconds.
 */
using UnityEngine;
using System;

public class PlayResourcesManage : LGSocketMonoBehaviour 
{
	//金钱数
	private GameObject m_go_MoneyNum;
	private UILabel m_lab_MoneyNum;
	//钻石数
	private GameObject m_go_DiamondNum;
	private UILabel m_lab_DiamondNum;
	//经验数值
	private GameObject m_go_ExpNum;
	private UILabel m_lab_ExpNum;
	//等级
	private GameObject m_go_LvNum;
	private UILabel m_lab_LvNum;
	//经验条
	private GameObject m_go_ExpBar;
	private UISprite m_spr_ExpBar;
	//添加金钱
	private GameObject m_go_AddMoney;
	//添加钻石
	private GameObject m_go_AddDiamond;
	
	//金钱动画
	private GameObject m_go_MoneySprite;
	private UISpriteAnimation moneyAnimation;
	//钻石动画
	private GameObject m_go_DiamondSprite;
	private UISpriteAnimation diamondAnimation;
	//星星动画
	private GameObject m_go_StarSprite;
	private UISpriteAnimation starAnimation;
	//动画展时间
	public float numtime;
	//动画间隔
	public float cdtime;
	//条件
	private bool isPanduan;
	
	//升级经验表起始id
	private int key = 101001;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Awake function from Unity's MonoBehavior
	protected override void LGAwake()
	{	//金钱数
		Bind(ref m_go_MoneyNum, "LG_Lbl_MoneyNum");
		m_lab_MoneyNum = m_go_MoneyNum.GetComponent<UILabel>();
		//钻石数
		Bind(ref m_go_DiamondNum, "LG_Lbl_DiamondNum");
		m_lab_DiamondNum = m_go_DiamondNum.GetComponent<UILabel>();
		//经验数值
		Bind(ref m_go_ExpNum, "LG_Lbl_ExpNum");
		m_lab_ExpNum = m_go_ExpNum.GetComponent<UILabel>();
		//等级
		Bind(ref m_go_LvNum, "LG_Lbl_LvNum");
		m_lab_LvNum = m_go_LvNum.GetComponent<UILabel>();
		//经验条
		Bind(ref m_go_ExpBar, "LG_Spr_ExpBar");
		m_spr_ExpBar = m_go_ExpBar.GetComponent<UISprite>();
		//添加金钱
		Bind(ref m_go_AddMoney, "LG_Btn_AddMoney");
		//添加钻石
		Bind(ref m_go_AddDiamond, "LG_Btn_AddDiamond");
		
		// The handlers ignore the clicked object; the two differ only in the shop tab they select.
		UIEventListener.Get(m_go_AddMoney).onClick = AddMoneyFun;
		UIEventListener.Get(m_go_AddDiamond).onClick = AddDiamondFun;
		
		//金钱动画
		Bind(ref m_go_MoneySprite, "LG_Spr_MoneySprite");
		moneyAnimation = m_go_MoneySprite.GetComponent<UISpriteAnimation>();
		//钻石动画
		Bind(ref m_go_DiamondSprite, "LG_Spr_DiamondSprite");
		diamondAnimation = m_go_DiamondSprite.GetComponent<UISpriteAnimation>();
		//星星动画
		Bind(ref m_go_StarSprite, "LG_Spr_StarSprite");
		starAnimation = m_go_StarSprite.GetComponent<UISpriteAnimation>();
	}
	
	
	private void AddMoneyFun(GameObject go)
	{
		Debug.Log("Add Money!!");
		if(CommonFuntion.IsConnectNetwork())
		{
			// The tab is set before AppearController shows the shop, so the shop opens on the
			// money tab.
			UIController.instance.m_go_Shop.GetComponent<ShopManage>().menu = ShopMenuChange.Money;
			UIController.instance.AppearController(UIController.instance.m_go_Shop);
		}
		else
		{
			CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200008),CommonPromptBtnType.ok);
		}
		
		
	}
	
	private void AddDiamondFun(GameObject go)
	{
		Debug.Log("Add Diamond!!");
		if(CommonFuntion.IsConnectNetwork())
		{
			UIController.instance.m_go_Shop.GetComponent<ShopManage>().menu = ShopMenuChange.Diamond;
			UIController.instance.AppearController(UIController.instance.m_go_Shop);
		}
		else
		{
			CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200008),CommonPromptBtnType.ok);
		}
		
		
	}
	
	public void Init()
	{
		
		m_lab_MoneyNum.text = CommonData.m_PlayerInfo.iSilver.ToString();
		m_lab_DiamondNum.text = CommonData.m_PlayerInfo.iEmoney.ToString();
		m_lab_LvNum.text = CommonData.m_PlayerInfo.iLv.ToString();
		
		// int.Parse throws if the looked-up text is not an integer. For example, iExp 150 with
		// expMax 600 gives a fill of 0.25, shown as 25%; the int cast truncates, so 0.999 shows
		// 99%.
		int expMax = int.Parse(LanguageManager.GetInstance().Get(key + CommonData.m_PlayerInfo.iLv));
		m_spr_ExpBar.fillAmount = (float)CommonData.m_PlayerInfo.iExp/(float)expMax;
		m_lab_ExpNum.text = ((int)(m_spr_ExpBar.fillAmount*100)).ToString() + "%";

        // This starts the sparkle loop. A restart still pending from the last sparkle is
        // cancelled first, so one loop runs however often Init is called.
        CancelInvoke("PlayResAnimation");
        PlayResAnimation();
		
	}
	
	//飘字
	private void PlayResAnimation()
	{
        isPanduan = true;
		// The integer overload excludes the upper bound, so s is 0, 1 or 2 and exactly one of the
		// three animations is restarted.
		int s = UnityEngine.Random.Range(0,3);
        if (s == 0)
        {
            NGUITools.SetActive(m_go_MoneySprite, true);
            m_go_MoneySprite.GetComponent<UISprite>().spriteName = "0002";
            moneyAnimation.enabled = true;
            moneyAnimation.ResetToBeginning();
        }
        else if (s == 1)
        {
            NGUITools.SetActive(m_go_DiamondSprite, true);
            m_go_DiamondSprite.GetComponent<UISprite>().spriteName = "0001";
            diamondAnimation.enabled = true;
            diamondAnimation.ResetToBeginning();
        }
        else if (s == 2)
        {
            NGUITools.SetActive(m_go_StarSprite, true);
            m_go_StarSprite.GetComponent<UISprite>().spriteName = "0003";
            starAnimation.enabled = true;
            starAnimation.ResetToBeginning();
        }
		
	}
	
	//飘字完了置空
	private void StopResAnimation()
	{
		isPanduan = false;
		// This restart is invoked by method name, which lets Init cancel a pending call before it
		// starts a new loop.
		Invoke("PlayResAnimation",cdtime);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isPanduan)
		{
            //金钱动画
            if (!moneyAnimation.isPlaying)
            {
                moneyAnimation.enabled = false;
                NGUITools.SetActive(m_go_MoneySprite, false);
            }
            //钻石动画
            if (!diamondAnimation.isPlaying)
            {
                diamondAnimation.enabled = false;
                NGUITools.SetActive(m_go_DiamondSprite, false);
            }
            //星星动画
            if (!starAnimation.isPlaying)
            {
                starAnimation.enabled = false;
                NGUITools.SetActive(m_go_StarSprite, false);
            }
			// The cycle ends only when none of the three is playing. StopResAnimation clears
			// isPanduan, so this runs once and queues a single restart.
			if(!moneyAnimation.isPlaying && !diamondAnimation.isPlaying && !starAnimation.isPlaying)
			{
				StopResAnimation();
			}
		
		}

	}
}
