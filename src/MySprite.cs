/*
 * Visuals of a selectable item: a background sprite (a child, or this object's own sprite), an
 * optional tag sprite and an optional label, switched between a normal and a clicked look. LGAwake
 * records the normal sprite names, depth and width from the scene. Each Set/No pair swaps to the
 * click names set in the inspector and back to those recorded values. The label variants also
 * change depth, width and text colour; the panel variants move this object's UIPanel relative to
 * another panel.
 */
using UnityEngine;

/// <summary>
/// 我的自定义UISprite，自己定制的UISprite背景可以移动，以及背景有大小时，是向左右两边扩展
/// </summary>
public class MySprite : LGBaseMonoBehaviour
{
    /************************************************
     * 人物,并不是本人的Label图片
     ************************************************/
    GameObject m_go_bgSprite = null;
    GameObject m_go_LabelSprite = null;

    UISprite spr_bg;
    UISprite spr_label;

    GameObject m_go_Label = null;
    UILabel lab_label;

    public int iMyNum = 0;          //自身编号,0是英雄界面的，1是可出征界面，2是已出征界面

    public string str_ClickbgSpriteName;
    public string str_mybgSpriteName;      //自身图片的名称,依然为背景的名称，通过spr_label来判断是否存在
    public string str_ClickLabelSpriteName;
    public string str_myLabelSpriteName;     //自身标签背景的名称

    public int i_ClickDepth = 0;
    public int i_myDepth = 0;       //自身的深度

    /// <summary>
    /// Normal width recorded in LGAwake. SetClickLabel with xNum widens from it, and NoClickLabel
    /// restores it.
    /// </summary>
    int width = 0;

	// Use this for initialization
	void Start ()
    {
    }

    protected override void LGAwake()
    {
        Bind(ref m_go_bgSprite, "LG_Spr_bgSprite");
        Bind(ref m_go_LabelSprite, "LG_Spr_LabelSprite");
        Bind(ref m_go_Label, "LG_Lbl_LabelSprite");

        //没有背景图片，说明是自己
        if (m_go_bgSprite == null)
        {
            // With no child background bound, this object's own UISprite is used as the
            // background.
            spr_bg = gameObject.GetComponent<UISprite>();
        }
        else
        {
            spr_bg = m_go_bgSprite.GetComponent<UISprite>();
        }

        if (m_go_LabelSprite != null)
        {
            spr_label = m_go_LabelSprite.GetComponent<UISprite>();
            
        }

        if (m_go_Label != null)
        {
            lab_label = m_go_Label.GetComponent<UILabel> ();
        }

        // These reads define the normal state and happen only once, so later changes made to the
        // sprites elsewhere are not picked up.
        if (spr_bg)
        {
            str_mybgSpriteName = spr_bg.spriteName;
            i_myDepth = spr_bg.depth;
            width = spr_bg.width;
        }

        if (spr_label)
        {
            str_myLabelSpriteName = spr_label.spriteName;
        }
    }

    /// <summary>
    /// 设置显示文字
    /// </summary>
    /// <param name="text"></param>
    public void SetLabelText(string text)
    {
        if (lab_label != null)
        {
            lab_label.text = text;
        }
    }

   

    /// <summary>
    /// Resizes both sprites to their atlas size, which replaces any width set by SetClickLabel.
    /// </summary>
    public void MakePixelPerfectMySprite()
    {
        if (spr_bg != null)
        {
            spr_bg.MakePixelPerfect();
        }
        if (spr_label != null)
        {
            spr_label.MakePixelPerfect();
        }
    }

    public void SetClickSprite()
    {
        if (spr_bg != null)
        {
            spr_bg.spriteName = str_ClickbgSpriteName;
        }
        if (spr_label != null)
        {
            spr_label.spriteName = str_ClickLabelSpriteName;
        }
    }

    public void NoClickSprite()
    {
        if (spr_bg != null)
        {
            spr_bg.spriteName = str_mybgSpriteName;
        }
        if (spr_label != null)
        {
            spr_label.spriteName = str_myLabelSpriteName;
        }
    }

    /// <summary>
    /// Requires spr_bg. Only sprite name and depth change, so the width stays as it is.
    /// </summary>
    public void SetClickLabel(Color color)
    {
        spr_bg.spriteName = str_ClickbgSpriteName;
        spr_bg.depth = i_ClickDepth;
        if (lab_label != null)
        {
            lab_label.color = color;
        }

    }

    public void SetClickLabel(Color color, int xNum)
    {
        spr_bg.spriteName = str_ClickbgSpriteName;
        // Width grows from the recorded normal width, e.g. 120 with xNum 20 gives 140, so repeated
        // calls do not add up.
        spr_bg.width = width + xNum;
        spr_bg.depth = i_ClickDepth;
        if (lab_label != null)
        {
            lab_label.color = color;
        }

    }

    public void NoClickLabel(Color color)
    {
        spr_bg.spriteName = str_mybgSpriteName;
        spr_bg.width = width;
        spr_bg.depth = i_myDepth;
        if (lab_label != null)
        {
            lab_label.color = color;
        }
    }

    /// <summary>
    /// 设置所有人物图片点击状态
    /// </summary>
    public void SetClickPanelSprite(UIPanel panel)
    {
        UIPanel my_panel = this.gameObject.GetComponent<UIPanel>();
        if (my_panel)
        {
            // One above the given panel so this item draws over it, e.g. panel depth 5 gives 6.
            // NoClickPanelSprite sets 4 instead.
            my_panel.depth = panel.depth + 1;
        }

        if (spr_bg != null)
        {
            spr_bg.spriteName = str_ClickbgSpriteName;
        }

        if (spr_label != null)
        {
            spr_label.spriteName = str_ClickLabelSpriteName;
        }

        
    }

    /// <summary>
    /// 设置所有人物图片不被选中状态
    /// </summary>
    public void NoClickPanelSprite(UIPanel panel)
    {
        UIPanel my_panel = this.gameObject.GetComponent<UIPanel>();
        if (my_panel)
        {
            my_panel.depth = panel.depth - 1;
        }

        if (spr_bg != null)
        {
            spr_bg.spriteName = str_mybgSpriteName;
        }

        if (spr_label != null)
        {
            spr_label.spriteName = str_myLabelSpriteName;
        }
        
    }

	// Update is called once per frame
	void Update ()
    {
	
	}
}
