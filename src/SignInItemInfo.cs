/*
 * Shows one day cell of the sign-in calendar: myState picks the background and the finished mark,
 * and day picks the icon and reward text from localized entries. The owner must set both fields
 * and then call Init, which LGAwake's bound references must already be in place for.
 */
using UnityEngine;

public class SignInItemInfo : LGBaseMonoBehaviour
{
    private GameObject m_go_bgSprite;
    private UISprite m_spr_bgSprite;
    private GameObject m_go_Finish;
    private GameObject m_go_RewardNum;
    private UILabel m_lab_RewardNum;
    private GameObject m_go_ResIcon;
    private UISprite m_spr_ResIcon;
    private GameObject m_go_ItemIcon;
    private UISprite m_spr_ItemIcon;

    /// <summary>
    /// Set by the owner before Init: Finish, Normal or Change.
    /// </summary>
    public ItemState myState;
    public int day;
    // Use this for initialization
    void Start()
    {

    }
    protected override void LGAwake()
    {
        Bind(ref m_go_bgSprite, "LG_Spr_bgSprite");
        m_spr_bgSprite = m_go_bgSprite.GetComponent<UISprite>();
        Bind(ref m_go_Finish, "LG_Spr_Finish");
        Bind(ref m_go_RewardNum, "LG_Lbl_RewardNum");
        m_lab_RewardNum = m_go_RewardNum.GetComponent<UILabel>();

        Bind(ref m_go_ResIcon, "LG_Go_ResIcon");
        m_spr_ResIcon = m_go_ResIcon.GetComponent<UISprite>();
        Bind(ref m_go_ItemIcon, "LG_Go_ItemIcon");
        m_spr_ItemIcon = m_go_ItemIcon.GetComponent<UISprite>();
    }
    /// <summary>
    /// Finish and Change both show the finished mark, and Change alone uses the second background.
    /// Day 3 reads entry 103003 for the icon sprite name and 103013 for the reward label.
    /// </summary>
    public void Init()
    {
        switch (myState)
        {
            case ItemState.Finish:
                NGUITools.SetActive(m_go_Finish, true);
                m_spr_bgSprite.spriteName = "signin_bg_01";
                break;
            case ItemState.Normal:
                NGUITools.SetActive(m_go_Finish, false);
                m_spr_bgSprite.spriteName = "signin_bg_01";
                break;
            case ItemState.Change:
                NGUITools.SetActive(m_go_Finish, true);
                m_spr_bgSprite.spriteName = "signin_bg_02";
                break;
            default:
                break;

        }
        // The item icon is always shown and the resource icon always hidden. The icon is made
        // pixel-perfect first and then scaled to 0.8, because MakePixelPerfect would undo an
        // earlier scale.
        NGUITools.SetActive(m_go_ItemIcon, true);
        NGUITools.SetActive(m_go_ResIcon, false);
        //ItemIcon
        m_spr_ItemIcon.spriteName = LanguageManager.GetInstance().Get(103000+day);
        m_spr_ItemIcon.MakePixelPerfect();
        m_go_ItemIcon.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        m_lab_RewardNum.text = LanguageManager.GetInstance().Get(103010 + day);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
