/*
 * Holds one announcement row: LGAwake finds its title and content labels, and init writes the
 * given strings into them.
 */
using UnityEngine;

public class AnnounceItemInfo : LGBaseMonoBehaviour
{
	#region 内部变量
	private GameObject m_go_InfoLabel = null;
	private GameObject m_go_Title = null;
	private UILabel m_lab_Title = null;
	private UILabel m_lab_InfoLabel = null;
	#endregion

	#region 属性变量
	#endregion

	#region 内部方法
	#endregion

	#region 重写方法
	void Start()
	{
	}
	
	protected override void LGAwake()
	{
		Bind(ref m_go_Title, "LG_Lbl_Title");
		Bind(ref m_go_InfoLabel, "LG_Lbl_Content");

		m_lab_InfoLabel = m_go_InfoLabel.GetComponent<UILabel>();
		m_lab_Title = m_go_Title.GetComponent<UILabel>();
	}
	#endregion

	#region 外部方法
	/// <summary>
	/// LGAwake must have run first, since this writes through the labels bound there.
	/// </summary>
	public void init(string title, string content)
	{
		m_lab_InfoLabel.text = content;
		m_lab_Title.text = title;
	}
	#endregion

	#region Unity运行函数
	void Update()
	{

	}
	#endregion
}
