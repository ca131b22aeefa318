// Stand-in for NGUI's UICamera, reduced to the touches the start and the tests give (NGUI itself is not here).
using UnityEngine;

/// <summary>
/// Sends an object the messages NGUI's camera sends for a touch on it.
/// </summary>
public static class UICamera
{
	/// <summary>
	/// A tap: press, release, click. An object whose collider is switched off takes none (false).
	/// </summary>
	public static bool Click(GameObject go)
	{
		if (go.collider != null && !go.collider.enabled)
			return false;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}

	/// <summary>
	/// A press, a drag by delta, a release. A drag is not a click, so no OnClick follows.
	/// </summary>
	public static bool Drag(GameObject go, Vector2 delta)
	{
		if (go.collider != null && !go.collider.enabled)
			return false;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		return true;
	}
}
