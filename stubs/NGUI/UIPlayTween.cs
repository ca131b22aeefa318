// Stand-in for NGUI's UIPlayTween (NGUI itself is not here).
using UnityEngine;

/// <summary>
/// Plays the tweens of one group on a target object (this object when none is set), and on its
/// active children too when includeChildren is set.
/// </summary>
public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup = 0;
	public bool includeChildren = false;

	public void Play(bool forward)
	{
		GameObject go = (tweenTarget == null) ? gameObject : tweenTarget;
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
		foreach (UITweener tw in tweens)
		{
			if (tw.tweenGroup == tweenGroup) tw.Play(forward);
		}
	}
}
