/*
 * A page indicator: LGAwake fetches the icon sprite, and SetPageIcon or Init switch it between a
 * normal and a current-page sprite name, resizing it with MakePixelPerfect.
 */
using UnityEngine;

/// <summary>
/// 界面下方翻页部分
/// </summary>
public class PageItemInfo : LGBaseMonoBehaviour
{
    private GameObject m_go_PageIcon = null;
    private UISprite m_spr_RageIcon = null;
    
    public int iPageNum;

    string str_normal = "main_page_normal";
    string str_change = "main_page_chage";

	// Use this for initialization
	void Start () 
    {
	
	}

    protected override void LGAwake()
    {
       Bind(ref m_go_PageIcon, "LG_Spr_PageIcon");
       m_spr_RageIcon = m_go_PageIcon.GetComponent<UISprite>();
    }

    public void SetPageIcon(bool isChenge)
    {
        if (isChenge)
        {
            m_spr_RageIcon.spriteName = str_change;
        }
        else
        {
            m_spr_RageIcon.spriteName = str_normal;
        }
        m_spr_RageIcon.MakePixelPerfect();
    }

    public void Init(int page , bool isChenge)
    {
        // Also stores the page number. Both Init and SetPageIcon need LGAwake to have fetched
        // m_spr_RageIcon first.
        iPageNum = page;
        if (isChenge)
        {
            m_spr_RageIcon.spriteName = str_change;
        }
        else
        {
            m_spr_RageIcon.spriteName = str_normal;
        }
        m_spr_RageIcon.MakePixelPerfect();
    }

	// Update is called once per frame
	void Update ()
    {
	
	}
}
