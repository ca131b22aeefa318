// Stand-in for NGUI's UIWidget, the base of labels and sprites (NGUI itself is not here).
using UnityEngine;

/// <summary>
/// A widget keeps its drawing state; nothing is drawn here.
/// </summary>
public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	/// <summary>
	/// Sizes the widget to its content. The base widget has no content of its own to size to.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
	}
}
