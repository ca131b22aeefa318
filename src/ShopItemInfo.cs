/*
 * Represents one shop list entry. On awake it binds its child widgets by name and wires its
 * buttons. An Init overload fills the widgets from one of four item records, and each overload
 * also stores the item's category, id, name, payment kind and amount in public fields. Button
 * clicks pass this component to externally assigned callbacks, so receivers read those fields from
 * it. LGAwake must run before any Init or SetItemLv, because both write straight into the cached
 * components.
 */
using UnityEngine;

public class ShopItemInfo : LGBaseMonoBehaviour {

    private GameObject m_go_ItemName;
    private UILabel m_lab_ItemName;

    private GameObject m_go_ItemNamebg;
    private UILabel m_lab_ItemNamebg;

    private GameObject m_go_ItemIcon;
    private UISprite m_spr_ItemIcon;

    private GameObject m_go_ItemInfo;
    private UILabel m_lab_ItemInfo;


    private GameObject m_go_MoneyType;
    private UISprite m_spr_MoneyType;

    private GameObject m_go_ItemNeedMoneyObject;
    private GameObject m_go_ItemNeedMoney;
    private UILabel m_lab_ItemNeedMoney;

    private GameObject m_go_LvNum;
    private UILabel m_lab_LvNum;

    private GameObject m_go_LvInfo;
    private UILabel m_lab_LvInfo;

    private GameObject m_go_LvMax;

    private GameObject m_go_BuyBtn;
    public delegate void OnBuyBtnClick(ShopItemInfo info);
    /// <summary>
    /// Set by the owner. ClickFun calls it with this entry so the receiver can read id, pay_type,
    /// moneyNum and ios_productID; while it is null, a buy click does nothing.
    /// </summary>
    public OnBuyBtnClick click;

    private GameObject m_go_UpGradeBtn;
    public delegate void OnUpGradeBtnClick(ShopItemInfo info);
    /// <summary>
    /// Set by the owner and called by UpGradeBtnFun with this entry; while it is null, an upgrade
    /// click does nothing.
    /// </summary>
    public OnUpGradeBtnClick upgrade;

    public ShopMenuChange itemType;

    public int id;
    public int iLv;
    /// <summary>
    /// Level cap checked by SetItemLv: any level of 10 or more counts as maxed.
    /// </summary>
    private int iLvMax = 10;

    public int pay_type;    // 0 - 花游戏币 1-花钻石 2-花RMB
    /// <summary>
    /// Amount in the currency that pay_type selects; every Init writes it from the silver, emoney
    /// or rmb cost.
    /// </summary>
    public int moneyNum;

    public string str_itemName;

    /// <summary>
    /// Only Init(LGDiamond) writes this, so the other overloads leave whatever value it already
    /// held.
    /// </summary>
    public string ios_productID;

	// Use this for initialization
    void Start()
    {
        
	}

    protected override void LGAwake()
    {
        // These bindings read components from the bound objects without a null check, so the
        // prefab must contain each of these children.
        Bind(ref m_go_ItemName, "LG_Lbl_ItemName"); m_lab_ItemName = m_go_ItemName.GetComponent<UILabel>();
        Bind(ref m_go_ItemNamebg, "LG_Lbl_ItemNamebg"); m_lab_ItemNamebg = m_go_ItemNamebg.GetComponent<UILabel>();
        Bind(ref m_go_ItemIcon, "LG_Spr_Icon"); m_spr_ItemIcon = m_go_ItemIcon.GetComponent<UISprite>();
        Bind(ref m_go_ItemInfo, "LG_Lbl_ItemInfo"); m_lab_ItemInfo = m_go_ItemInfo.GetComponent<UILabel>();
        Bind(ref m_go_MoneyType, "LG_Spr_MoneyType"); m_spr_MoneyType = m_go_MoneyType.GetComponent<UISprite>();
        // Bound as a bare object with no component so SetItemLv can show or hide the whole price
        // group together with the upgrade button.
        Bind(ref m_go_ItemNeedMoneyObject, "LG_Go_ItemNeedMoney"); 
        Bind(ref m_go_ItemNeedMoney, "LG_Lbl_ItemNeedMoney"); m_lab_ItemNeedMoney = m_go_ItemNeedMoney.GetComponent<UILabel>();

        Bind(ref m_go_LvNum, "LG_Lbl_LvNum");

        // Level widgets exist only on some prefabs; when the level label is absent, the level info
        // label and max marker are not bound and stay null.
        if (m_go_LvNum != null)
        {
            m_lab_LvNum = m_go_LvNum.GetComponent<UILabel>();
            Bind(ref m_go_LvInfo, "LG_Lbl_LvInfo"); m_lab_LvInfo = m_go_LvInfo.GetComponent<UILabel>();
            Bind(ref m_go_LvMax, "LG_Spr_LvMax");
        }
        

        Bind(ref m_go_BuyBtn, "LG_Btn_BuyBtn");
        if (m_go_BuyBtn != null)
        {
            // Assigning the delegate replaces any handler already set on the button instead of
            // adding to it.
            m_go_BuyBtn.GetComponent<NormalButton>().NormalButtonOnClick = ClickFun;
        }

        Bind(ref m_go_UpGradeBtn, "LG_Btn_UpGradeBtn");
        if (m_go_UpGradeBtn != null)
        {
            m_go_UpGradeBtn.GetComponent<NormalButton>().NormalButtonOnClick = UpGradeBtnFun;
        }
    }


    void UpGradeBtnFun(GameObject go)
    {
        if (upgrade != null)
            upgrade(this);
    }

    /// <summary>
    /// 按钮点击响应
    /// </summary>
    /// <param name="go"></param>
    void ClickFun(GameObject go)
    {
        if (click != null)
            click(this);
    }          

    /// <summary>
    /// 不同物品设置 等级
    /// </summary>
    /// <param name="lv"></param>
    public void SetItemLv(int lv)
    {
        // 要是等级达到上限，则隐藏升级按钮和等级
        if (lv >= iLvMax)
        {
            NGUITools.SetActive(m_go_LvMax, true);
            NGUITools.SetActive(m_go_LvNum, false);
            NGUITools.SetActive(m_go_LvInfo, false);
            NGUITools.SetActive(m_go_UpGradeBtn, false);
            NGUITools.SetActive(m_go_ItemNeedMoneyObject, false);
        }
        else
        {
            NGUITools.SetActive(m_go_LvMax, false);
            NGUITools.SetActive(m_go_LvNum, true);
            NGUITools.SetActive(m_go_LvInfo, true);
            NGUITools.SetActive(m_go_UpGradeBtn, true);
            NGUITools.SetActive(m_go_ItemNeedMoneyObject, true);           
            // The level text is written only below the cap, so a maxed entry keeps its previous
            // number while that label is hidden.
            m_lab_LvNum.text = lv.ToString();
            // The caption comes from the language table through a fixed key, so it follows the
            // current language.
            m_lab_LvInfo.text = LanguageManager.GetInstance().Get(100005);
        }
    }

    /// <summary>
    /// 初始化-体力
    /// </summary>
    public void Init(LGAction action )
    {
        // Strength entries are priced in silver when iCost_silver > 0 and in diamonds otherwise;
        // for example, silver 0 and emoney 30 gives pay_type 1 and moneyNum 30.
        itemType = ShopMenuChange.Strength;
        id = action.iId;

        m_lab_ItemName.text =   action.strName;
        m_lab_ItemNamebg.text =  action.strName;
        m_lab_ItemInfo.text =   action.strDsrp;
        // The icon sprite is named by the item id as text, so the atlas needs a sprite for each
        // id.
        m_spr_ItemIcon.spriteName = action.iId.ToString();
        m_spr_ItemIcon.MakePixelPerfect();

        str_itemName = action.strName;
      

        if (action.iCost_silver > 0)
        {
            pay_type = 0;           
            moneyNum = action.iCost_silver;
            m_spr_MoneyType.spriteName = "main_res_money";
            m_spr_MoneyType.MakePixelPerfect();
            // Each currency icon gets its own scale after MakePixelPerfect: 0.7 for the coin and
            // 0.8 for the diamond.
            m_go_MoneyType.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
           
            m_lab_ItemNeedMoney.text = action.iCost_silver.ToString();
            
        }
        else
        {
            pay_type = 1;            
            moneyNum = action.iCost_emoney;
            m_spr_MoneyType.spriteName = "main_res_diamond";
            m_spr_MoneyType.MakePixelPerfect();
            m_go_MoneyType.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
			
			m_lab_ItemNeedMoney.text = action.iCost_emoney.ToString();
        }
    }

    /// <summary>
    /// 初始化-金钱
    /// </summary>
    public void Init(LGSilver money)
    {
        itemType = ShopMenuChange.Money;
        id = money.iId;

        m_lab_ItemName.text = money.strName;
         m_lab_ItemNamebg.text = money.strName;
        m_lab_ItemInfo.text = money.strDsrp;
        m_spr_ItemIcon.spriteName = money.iId.ToString();
        m_spr_ItemIcon.MakePixelPerfect();

        str_itemName = money.strName;

        // pay_type and moneyNum follow iCost_emoney, but the icon ends up as the rmb sprite at
        // scale 1 because the second spriteName assignment replaces the first.
        pay_type = 1;        
        moneyNum = money.iCost_emoney;
        m_spr_MoneyType.spriteName = "main_res_diamond";
        m_spr_MoneyType.MakePixelPerfect();
        m_lab_ItemNeedMoney.text = money.iCost_emoney.ToString();

        m_spr_MoneyType.spriteName = "shop_icon_rmb";
        m_spr_MoneyType.MakePixelPerfect();
        m_go_MoneyType.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        // The last two digits of the id select fixed price text. For example, id 102 gives 102 %
        // 100 = 2, so the label shows "6". Any other id keeps the iCost_emoney text, and moneyNum
        // is unchanged in every case.
        if (money.iId % 100 == 1) 
        {
            m_lab_ItemNeedMoney.text = "2"; 
        }
        else if (money.iId % 100 == 2) 
        { 
            m_lab_ItemNeedMoney.text = "6";
        }
        else if (money.iId % 100 == 3)
        {
            m_lab_ItemNeedMoney.text = "18"; 
        }
    }

    /// <summary>
    /// 初始化-道具
    /// </summary>
    public void Init(LGProp prop)
    {
        itemType = ShopMenuChange.Item;
        id = prop.iId;

        m_lab_ItemName.text = prop.strName;
        m_lab_ItemNamebg.text = prop.strName;
        m_lab_ItemInfo.text = prop.strDsrp;
        // The prop's level is stored and passed to SetItemLv before the price is filled, so the
        // level widgets and the upgrade button match the level.
        iLv = prop.iLv;

        str_itemName = prop.strName;        

        m_spr_ItemIcon.spriteName = prop.iId.ToString();
        m_spr_ItemIcon.MakePixelPerfect();
        // Only this overload resets the item icon's scale after MakePixelPerfect.
        m_go_ItemIcon.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);      

        SetItemLv(iLv);


        // Same silver-or-diamond rule as Init(LGAction): silver wins whenever its cost is
        // positive.
        if (prop.iCost_silver > 0)
        {
            pay_type = 0;           
            moneyNum = prop.iCost_silver;
            m_spr_MoneyType.spriteName = "main_res_money";
                       
            m_spr_MoneyType.MakePixelPerfect();
            m_go_MoneyType.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
            
            m_lab_ItemNeedMoney.text = prop.iCost_silver.ToString();
        }
        else
        {
            pay_type = 1;           
            moneyNum = prop.iCost_emoney;
            m_spr_MoneyType.spriteName = "main_res_diamond";
            m_spr_MoneyType.MakePixelPerfect();
            m_go_MoneyType.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);

            m_lab_ItemNeedMoney.text = prop.iCost_emoney.ToString();
        }        
    }

    /// <summary>
    /// 初始化-钻石
    /// </summary>
    public void Init(LGDiamond diamond)
    {
        itemType = ShopMenuChange.Diamond;
        id = diamond.iId;

        m_lab_ItemName.text = diamond.strName;
         m_lab_ItemNamebg.text =  diamond.strName;
        m_lab_ItemInfo.text = diamond.strDsrp;     
        m_spr_ItemIcon.spriteName = diamond.iId.ToString();
        m_spr_ItemIcon.MakePixelPerfect();
       

		str_itemName = diamond.strName; 
        
        // Diamond entries set pay_type 2 unconditionally and take the price from iCost_rmb.
        pay_type = 2;       
        moneyNum = diamond.iCost_rmb ;
        m_spr_MoneyType.spriteName = "shop_icon_rmb";
        m_spr_MoneyType.MakePixelPerfect();
        m_go_MoneyType.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
        m_lab_ItemNeedMoney.text =diamond.iCost_rmb.ToString();

        // Stored so a click receiver can find the store product for this entry.
        ios_productID = diamond.strPro_Id;
    }

    // Update is called once per frame
    void Update()
    {

    }

}
