/*
 * Shows one car entry in a selection list. Unity calls LGAwake first, which binds the icon sprite
 * and the lock overlay. Init then fills the entry from an LGCarInfo and picks a sprite and a price
 * based on whether the car is locked.
 */
using UnityEngine;

public class CarItemInfo  : LGBaseMonoBehaviour
{
	private GameObject m_go_CarIcon;
	private UISprite m_spr_CarIcon;
	
	private GameObject m_go_LockSprite;
	
	public int iId;
	public int iLv;
	public int iType;
	
	public int iMoneyNum;
	public int iLockNum;
	
	
	public bool isLock = false;
	
	public bool isChange = false;
	
	public LGCarInfo myData;

	void Start ()
	{
	}

	protected override void LGAwake()
	{
		Bind(ref m_go_CarIcon, "LG_Spr_CarIcon");
		m_spr_CarIcon = m_go_CarIcon.GetComponent<UISprite>();
		m_spr_CarIcon.MakePixelPerfect();
		Bind(ref m_go_LockSprite, "LG_Go_LockSprite");
	}
	
	/// <summary>
	/// A locked car keeps its own icon only when its type is 1 or 2; any other locked type gets the
	/// generic lock icon. Emoney is checked after silver, so if both costs are positive, emoney
	/// wins. If neither is positive, iLockNum or iMoneyNum keeps its earlier value. For example, an
	/// unlocked type 3 car gets the sprite "car_icon_03".
	/// </summary>
	public void Init(LGCarInfo car)
	{
		myData = car;
		isLock = car.isLock;
		iLv = car.iLv;
		if(car.isLock)
		{
			NGUITools.SetActive(m_go_LockSprite, true);
			if(car.iType == 1 || car.iType == 2)
			{
				m_spr_CarIcon.spriteName = "car_icon_0"+car.iType.ToString();
				m_spr_CarIcon.MakePixelPerfect();
			}
			else
			{
				m_spr_CarIcon.spriteName = "car_icon_lock_01";
				m_spr_CarIcon.MakePixelPerfect();
			}
			if(car.iCost_Silver > 0)
			{
				iLockNum = car.iCost_Silver;
			}
			if(car.iCost_Emoney > 0)
			{
				iLockNum = car.iCost_Emoney;
			}
		}
		else
		{
			NGUITools.SetActive(m_go_LockSprite, false);
			m_spr_CarIcon.spriteName = "car_icon_0"+car.iType.ToString();
			m_spr_CarIcon.MakePixelPerfect();
			if(car.iSilver > 0)
			{
				iMoneyNum = car.iSilver;
			}
			if(car.iEmoney > 0)
			{
				iMoneyNum = car.iEmoney;
			}
		}
		
		iId = car.iId;
		iType = car.iType;
	
	}

	void Update ()
	{
	
	}
}
