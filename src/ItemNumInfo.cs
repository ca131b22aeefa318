/*
 * A reward slot showing an icon and a count. LGAwake binds the sprite and the label, and the three
 * setters differ only in where the icon name comes from and whether an x is put before the number.
 */
using UnityEngine;

/// <summary>
/// 奖励格子：道具图标和数量
/// </summary>
public class ItemNumInfo : LGBaseMonoBehaviour
{
    private GameObject m_go_Icon;
    private UISprite m_spr_Icon;
    private GameObject m_go_Num;
    private UILabel m_lab_Num;

    protected override void LGAwake()
    {
        Bind(ref m_go_Icon, "LG_Spr_Icon");
        m_spr_Icon = m_go_Icon.GetComponent<UISprite>();
        Bind(ref m_go_Num, "LG_Lbl_Num");
        m_lab_Num = m_go_Num.GetComponent<UILabel>();
    }

    // 图标为道具id，数量前加x
    public void SetInfoYouX(int id, int num)
    {
        // The item id doubles as the sprite name, e.g. id 1001 and count 3 show sprite "1001" with
        // "x3".
        m_spr_Icon.spriteName = id.ToString();
        m_lab_Num.text = "x" + num;
    }

    // 图标为spriteName，只显示数量
    public void SetInfo(int num, string spriteName)
    {
        m_spr_Icon.spriteName = spriteName;
        m_lab_Num.text = num.ToString();
    }

    // 图标为道具id，只显示数量
    public void SetInfo(int id, int num)
    {
        SetInfo(num, id.ToString());
    }
}
