/*
 * Fills one task or achievement row. LGAwake binds the name, icon, progress and reward widgets,
 * and routes the two buttons' clicks to the gototask and finish delegates, passing this row to
 * them. Either Init overload keeps its data and shows progress as now against aim. Once the aim is
 * met it shows the finish button and hides the go-to button. It lists every positive reward slot
 * and chooses an icon whose id lands in iId. Init uses the components bound in LGAwake, so it must
 * run after it.
 */
using UnityEngine;

public class RewardItemInfo : LGBaseMonoBehaviour {

    private GameObject m_go_ItemName;
    private UILabel m_lab_ItemName;

    private GameObject m_go_ItemIcon;
    private UISprite m_spr_ItemIcon;

    private GameObject m_go_ItemInfo;
    private UILabel m_lab_ItemInfo;

    private GameObject m_go_RewardNum;
    private UILabel m_lab_RewardNum;


    private GameObject m_go_GotoBtn;
    private GameObject m_go_FinishBtn;

    /// <summary>
    /// Callers assign gototask and finish; while either is null, its button click does nothing.
    /// </summary>
    public delegate void OnGotoBtnClick(RewardItemInfo info);
    public delegate void OnFinishBtnClick(RewardItemInfo info);

    public OnGotoBtnClick gototask;
    public OnFinishBtnClick finish;

    public LGTaskItemInfoData itemData;
    public LGAchieveItemInfoData achieveItemData;
    /// <summary>
    /// Set by Init's icon choice; if none of slots 0, 1, 2 or 4 is positive, it keeps its previous
    /// value.
    /// </summary>
    public int iId;
    /// <summary>
    /// Holds only the last reward piece formatted by Init, not the whole reward text.
    /// </summary>
    public string str_reward;

    // Use this for initialization
    void Start()
    {

    }

    protected override void LGAwake()
    {
        Bind(ref m_go_ItemName, "LG_Lbl_ItemName");
        m_lab_ItemName = m_go_ItemName.GetComponent<UILabel>();

        Bind(ref m_go_ItemIcon, "LG_Spr_Icon");
        m_spr_ItemIcon = m_go_ItemIcon.GetComponent<UISprite>();

        Bind(ref m_go_ItemInfo, "LG_Lbl_ItemInfo");
        m_lab_ItemInfo = m_go_ItemInfo.GetComponent<UILabel>();

        Bind(ref m_go_RewardNum, "LG_Lbl_ItemRewardNum");
        m_lab_RewardNum = m_go_RewardNum.GetComponent<UILabel>();

        Bind(ref m_go_GotoBtn, "LG_Btn_GotoBtn");
        // The null checks let a row work without one of the buttons.
        if (m_go_GotoBtn != null)
        {
            m_go_GotoBtn.GetComponent<NormalButton>().NormalButtonOnClick = GotoFun;
        }
        Bind(ref m_go_FinishBtn, "LG_Btn_FinishBtn");
        if (m_go_FinishBtn != null)
        {
            m_go_FinishBtn.GetComponent<NormalButton>().NormalButtonOnClick = FinishFun;
        }
    }

    void GotoFun(GameObject go)
    {
        if (gototask != null)
        {
            gototask(this);
        }
    }

    void FinishFun(GameObject go)
    {
        if (finish != null)
        {
            finish(this);
        }
    }

    /// <summary>
    /// Builds the row from a task; the achievement overload below repeats these steps.
    /// </summary>
    public void Init(LGTaskItemInfoData data)
    {
        itemData = data;
        m_lab_ItemName.text = data.strTitle;

        string str_schedule = LanguageManager.GetInstance().Get(100102);
        // Key 100102 is a pattern taking iNow then iAim, e.g. 3 and 10 fill its two placeholders.
        str_schedule = string.Format(str_schedule, data.iNow.ToString(), data.iAim.ToString());
        m_lab_ItemInfo.text = str_schedule;
        // Meeting the aim exactly counts as done. The else branch hides only the finish button and
        // leaves the go-to button in whatever state it was.
        if (data.iNow >= data.iAim)
        {
            NGUITools.SetActive(m_go_GotoBtn, false);
            NGUITools.SetActive(m_go_FinishBtn, true);
        }
        else
        {
            NGUITools.SetActive(m_go_FinishBtn, false);
        }

        // str_schedule is reused to collect reward pieces, joined in slot order with no separator.
        str_schedule = "";
        // Slots 0 to 4 are always indexed, so listRewards needs at least five entries, and six
        // when slot 4 is positive.
        if (data.listRewards[0] > 0)
        {
            str_reward = string.Format(LanguageManager.GetInstance().Get(100103), data.listRewards[0].ToString());
            str_schedule += str_reward;
        }
        if (data.listRewards[1] > 0)
        {
            str_reward = string.Format(LanguageManager.GetInstance().Get(100104), data.listRewards[1].ToString());
            str_schedule += str_reward;
        }
        if (data.listRewards[2] > 0)
        {
            str_reward = string.Format(LanguageManager.GetInstance().Get(100105), data.listRewards[2].ToString());
            str_schedule += str_reward;
        }
        if (data.listRewards[3] > 0)
        {
            str_reward = string.Format(LanguageManager.GetInstance().Get(100106), data.listRewards[3].ToString());
            str_schedule += str_reward;
        }
        if (data.listRewards[4] > 0)
        {
            // Slot 4 is the item id, named by language key 300000 + id, and slot 5 its count.
            str_reward = string.Format("{0} x{1}", LanguageManager.GetInstance().Get(300000 + data.listRewards[4]), data.listRewards[5]);
            str_schedule += str_reward;
        }
        m_lab_RewardNum.text = str_schedule;

        // Icon priority is slot 2, then slot 4's item id, then slot 1, then slot 0; slot 3 never
        // picks an icon. With slots 0 and 4 positive, the icon comes from slot 4.
        if (data.listRewards[2] > 0)
        {
            m_spr_ItemIcon.spriteName = 301.ToString();
            iId = 301;
        }
        else if (data.listRewards[4] > 0)
        {
            m_spr_ItemIcon.spriteName = data.listRewards[4].ToString();
            iId = data.listRewards[4];
        }
        else if (data.listRewards[1] > 0)
        {
            m_spr_ItemIcon.spriteName = 201.ToString();
            iId = 201;
        }
        else if (data.listRewards[0] > 0)
        {
            m_spr_ItemIcon.spriteName = 100.ToString();
            iId = 100;
        }


        // Resizes the sprite to match the newly set sprite name.
        m_spr_ItemIcon.MakePixelPerfect();

    }


    /// <summary>
    /// Mirrors the task overload but reads strName and stores into achieveItemData. itemData keeps
    /// whatever an earlier task Init set.
    /// </summary>
    public void Init(LGAchieveItemInfoData data)
    {
        achieveItemData = data;
        m_lab_ItemName.text = data.strName;

        string str_schedule = LanguageManager.GetInstance().Get(100102);
        str_schedule = string.Format(str_schedule, data.iNow.ToString(), data.iAim.ToString());
        m_lab_ItemInfo.text = str_schedule;
        // As above, reaching the aim exactly shows the finish button.
        if (data.iNow >= data.iAim)
        {
            NGUITools.SetActive(m_go_GotoBtn, false);
            NGUITools.SetActive(m_go_FinishBtn, true);
        }
        else
        {
            NGUITools.SetActive(m_go_FinishBtn, false);
        }

        // Slots are read by the same indexes as the task overload, so the same length rules hold.
        str_schedule = "";
        if (data.listRewards[0] > 0)
        {
            str_reward = string.Format(LanguageManager.GetInstance().Get(100103), data.listRewards[0].ToString());
            str_schedule += str_reward;
        }
        if (data.listRewards[1] > 0)
        {
            str_reward = string.Format(LanguageManager.GetInstance().Get(100104), data.listRewards[1].ToString());
            str_schedule += str_reward;
        }
        if (data.listRewards[2] > 0)
        {
            str_reward = string.Format(LanguageManager.GetInstance().Get(100105), data.listRewards[2].ToString());
            str_schedule += str_reward;
        }
        if (data.listRewards[3] > 0)
        {
            str_reward = string.Format(LanguageManager.GetInstance().Get(100106), data.listRewards[3].ToString());
            str_schedule += str_reward;
        }
        if (data.listRewards[4] > 0)
        {
            // As in the task overload, slot 4 names the item and slot 5 gives its count.
            str_reward = string.Format("{0} x{1}", LanguageManager.GetInstance().Get(300000 + data.listRewards[4]), data.listRewards[5]);
            str_schedule += str_reward;
        }
        m_lab_RewardNum.text = str_schedule;

        // Same icon priority as the task overload: slot 2, then 4, then 1, then 0.
        if (data.listRewards[2] > 0)
        {
            m_spr_ItemIcon.spriteName = 301.ToString();
            iId = 301;
        }
        else if (data.listRewards[4] > 0)
        {
            m_spr_ItemIcon.spriteName = data.listRewards[4].ToString();
            iId = data.listRewards[4];
        }
        else if (data.listRewards[1] > 0)
        {
            m_spr_ItemIcon.spriteName = 201.ToString();
            iId = 201;
        }
        else if (data.listRewards[0] > 0)
        {
            m_spr_ItemIcon.spriteName = 100.ToString();
            iId = 100;
        }


        m_spr_ItemIcon.MakePixelPerfect();

    }

    // Update is called once per frame
    void Update()
    {

    }
}
