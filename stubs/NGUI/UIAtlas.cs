// Stand-in for NGUI's UIAtlas (NGUI itself is not here).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sprite sheet, reduced to the names and sizes of its sprites (there is no art here, so an
/// atlas is usually empty).
/// </summary>
public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		foreach (UISpriteData sd in spriteList)
		{
			if (sd != null && sd.name == name) return sd;
		}
		return null;
	}
}
