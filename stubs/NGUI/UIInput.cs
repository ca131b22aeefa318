// Stand-in for NGUI's UIInput (NGUI itself is not here).
using UnityEngine;

/// <summary>
/// A text field. Its label shows the typed value, or the label's own starting text (the hint)
/// while the value is empty.
/// </summary>
public class UIInput : MonoBehaviour
{
	public UILabel label;

	private string mValue = "";
	private string mDefaultText;
	private bool mHasDefault;

	public string value
	{
		get { return mValue; }
		set
		{
			Init();
			mValue = value ?? "";
			if (label != null) label.text = mValue.Length > 0 ? mValue : mDefaultText;
		}
	}

	void Start()
	{
		Init();
	}

	void Init()
	{
		if (mHasDefault || label == null) return;
		mDefaultText = label.text;
		mHasDefault = true;
	}
}
