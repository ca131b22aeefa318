// Stand-in for NGUI's UILabel (NGUI itself is not here).
using UnityEngine;

/// <summary>
/// A text widget: keeps its text and colours.
/// </summary>
public class UILabel : UIWidget
{
	public string text = "";
	public Color effectColor = Color.black;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f, 1f);
}
