// Stand-in for NGUI's UISprite (NGUI itself is not here).
using UnityEngine;

/// <summary>
/// An image widget: keeps which sprite of which atlas it shows and how much of it is filled.
/// </summary>
public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	public float fillAmount = 1f;

	/// <summary>
	/// Takes the size of the current sprite when the atlas knows it; otherwise the size is kept.
	/// </summary>
	public override void MakePixelPerfect()
	{
		if (atlas == null) return;
		UISpriteData sd = atlas.GetSprite(spriteName);
		if (sd == null) return;
		width = sd.width;
		height = sd.height;
	}
}
