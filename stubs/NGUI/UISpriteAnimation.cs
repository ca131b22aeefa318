// Stand-in for NGUI's UISpriteAnimation (NGUI itself is not here).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flips the sprite on the same object through the atlas sprites whose names start with
/// namePrefix (in name order), framesPerSecond frames a second. Without loop it stops after the
/// last frame, and isPlaying turns false. With fewer than two frames (no art here) nothing moves.
/// </summary>
public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;

	private bool mActive = true;
	private int mIndex;
	private float mDelta;
	private UISprite mSprite;
	private List<string> mFrames;

	public bool isPlaying
	{
		get { return mActive; }
	}

	void Update()
	{
		if (mFrames == null) RebuildFrames();
		if (!mActive || mFrames.Count < 2 || framesPerSecond <= 0) return;

		mDelta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		while (mActive && mDelta >= rate)
		{
			mDelta -= rate;
			if (++mIndex >= mFrames.Count)
			{
				mIndex = 0;
				mActive = loop;
			}
			if (mActive) mSprite.spriteName = mFrames[mIndex];
		}
	}

	void RebuildFrames()
	{
		mSprite = GetComponent<UISprite>();
		mFrames = new List<string>();
		if (mSprite == null || mSprite.atlas == null) return;
		foreach (UISpriteData sd in mSprite.atlas.spriteList)
		{
			if (sd != null && sd.name != null && sd.name.StartsWith(namePrefix ?? "")) mFrames.Add(sd.name);
		}
		mFrames.Sort(string.CompareOrdinal);
	}

	/// <summary>
	/// Plays again from the first frame.
	/// </summary>
	public void ResetToBeginning()
	{
		RebuildFrames();
		mActive = true;
		mIndex = 0;
		mDelta = 0f;
		if (mFrames.Count > 0) mSprite.spriteName = mFrames[0];
	}
}
