// Stand-in for NGUI's UIScrollView (NGUI itself is not here).
using UnityEngine;

/// <summary>
/// A scrolled list. It starts at rest with its content at the top; ResetPosition scrolls back
/// there, i.e. puts the view back where it started.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	private bool mHasStart;
	private Vector3 mStartPosition;

	void Awake()
	{
		RememberStart();
	}

	void RememberStart()
	{
		if (mHasStart) return;
		mStartPosition = transform.localPosition;
		mHasStart = true;
	}

	public void ResetPosition()
	{
		RememberStart();
		transform.localPosition = mStartPosition;
	}
}
