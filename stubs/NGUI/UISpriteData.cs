// Stand-in for NGUI's UISpriteData, one sprite of an atlas (NGUI itself is not here).

/// <summary>
/// A named sprite of an atlas and its size in pixels.
/// </summary>
public class UISpriteData
{
	public string name;
	public int width;
	public int height;
}
