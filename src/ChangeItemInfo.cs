/*
 * Shows one purchasable item as a row with its name, description, icon, level, silver cost and
 * owned count, all taken from LGBuyItemData. The Buy button forwards the row itself to the buyItem
 * delegate. Init(item) stores the data and fills the row. Init() refreshes the row from the stored
 * mydata and does nothing when mydata is null.
 */
using UnityEngine;

public class ChangeItemInfo : LGBaseMonoBehaviour {
	
	private GameObject m_go_ItemIcon;
	private UISprite m_spr_ItemIcon;
	
	private GameObject m_go_ItemName;
	private UILabel m_lab_ItemName;
	
	private GameObject m_go_ItemInfo;
	private UILabel m_lab_ItemInfo;

	private GameObject m_go_LvNum;
	private UILabel m_lab_LvNum;
	
	
	private GameObject m_go_ItemNum;
	private GameObject m_go_ItemNumLabel;
	private UILabel m_lab_ItemNumLabel;
	int iItemNum;
	
	private GameObject m_go_ResType;
	private UISprite m_spr_ResType;
	private GameObject m_go_ResNum;
	private UILabel m_lab_ResNum;
	
	private GameObject m_go_BuyBtn;

	private GameObject m_go_lv;
	
	public delegate void BuyItem(ChangeItemInfo info);
	public BuyItem buyItem;
	public LGBuyItemData mydata;
	/// <summary>
	/// Init() sets this to 0 only when the silver cost is positive; otherwise it keeps its previous
	/// value.
	/// </summary>
	public int MoneyType;
	
	// Use this for initialization
	void Start () {
		
	}
	protected override void LGAwake() {
		Bind(ref m_go_ItemIcon, "LG_Spr_ItemIcon");
		m_spr_ItemIcon = m_go_ItemIcon.GetComponent<UISprite>();
		Bind(ref m_go_ItemName, "LG_Lbl_ItemName");
		m_lab_ItemName = m_go_ItemName.GetComponent<UILabel>();
		Bind(ref m_go_ItemInfo, "LG_Lbl_ItemInfo");
		m_lab_ItemInfo = m_go_ItemInfo.GetComponent<UILabel>();
		Bind(ref m_go_LvNum, "LG_Lbl_LvNum");
		m_lab_LvNum  = m_go_LvNum.GetComponent<UILabel>();
		Bind(ref m_go_ItemNum, "LG_Go_ItemNum");
		Bind(ref m_go_ItemNumLabel, "LG_Lbl_ItemNum");
		m_lab_ItemNumLabel = m_go_ItemNumLabel.GetComponent<UILabel>();
		Bind(ref m_go_ResType, "LG_Spr_ResType");
		m_spr_ResType = m_go_ResType.GetComponent<UISprite>();
		Bind(ref m_go_ResNum, "LG_Lbl_ResNum");
		m_lab_ResNum = m_go_ResNum.GetComponent<UILabel>();

		Bind(ref m_go_lv,"Lv");

		
		Bind(ref m_go_BuyBtn, "LG_Btn_BuyBtn");
		m_go_BuyBtn.GetComponent<NormalButton>().NormalButtonOnClick = BuyFun;
	}
	
	public void Init()
	{

		if(mydata != null)
		{
			m_lab_ItemName.text = mydata.strName;
			m_lab_ItemInfo.text = mydata.strDsrp;
			m_spr_ItemIcon.spriteName = mydata.iId.ToString();
			m_spr_ItemIcon.MakePixelPerfect();
			m_lab_LvNum.text = mydata.iLv.ToString();
			// Unlike Init(item), this writes the cost label only for a positive silver cost, so a
			// zero cost leaves the old text in place.
			if(mydata.iCost_silver > 0)
			{
				MoneyType = 0;
				m_lab_ResNum.text = mydata.iCost_silver.ToString();
			}
			Debug.Log("cost = "+mydata.iCost_silver);
			// Item id 417 hides its level row, clears the level text and forces the count to 0,
			// which also hides the count badge.
			if(mydata.iId != 417)
			{
				iItemNum = mydata.iNow;
				NGUITools.SetActive(m_go_lv, true);
			}
			else
			{
				iItemNum = 0;
				NGUITools.SetActive(m_go_lv, false);
				m_lab_LvNum.text = string.Empty;
			}
			
			// The count badge is shown only for a positive count, but its label is still written,
			// for example "0".
			if(iItemNum > 0)
			{
				NGUITools.SetActive(m_go_ItemNum, true);
			}
			else
			{
				NGUITools.SetActive(m_go_ItemNum, false);
			}
			
			SetItemNumLabel(iItemNum);
		}
	}
	
	/// <summary>
	/// Always writes the cost label, even for 0, and does not change MoneyType.
	/// </summary>
	public void Init(LGBuyItemData item)
	{
		mydata = item;
		m_lab_ItemName.text = mydata.strName;
		m_lab_ItemInfo.text = mydata.strDsrp;
		m_lab_ResNum.text = mydata.iCost_silver.ToString();
		m_spr_ItemIcon.spriteName = mydata.iId.ToString();
		m_spr_ItemIcon.MakePixelPerfect();

		m_lab_LvNum.text = mydata.iLv.ToString();
		if(mydata.iId != 417)
		{
			iItemNum = mydata.iNow;
			NGUITools.SetActive(m_go_lv, true);
		}
		else
		{
			iItemNum = 0;
			NGUITools.SetActive(m_go_lv, false);
			m_lab_LvNum.text = string.Empty;
		}
		
		if(iItemNum > 0)
		{
			NGUITools.SetActive(m_go_ItemNum, true);
		}
		else
		{
			NGUITools.SetActive(m_go_ItemNum, false);
		}
		
		SetItemNumLabel(iItemNum);
	}
	
	public void SetItemNumLabel(int num)
	{
		m_lab_ItemNumLabel.text = num.ToString();
	}
	
	public void BuyFun(GameObject go)
	{
		Debug.Log("Buy");
		// Passing this lets the handler read mydata and MoneyType; when no handler is set, the
		// click does nothing.
		if(buyItem != null)
		{
			buyItem(this);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
