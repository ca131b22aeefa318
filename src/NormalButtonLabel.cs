/*
 * Press effect that swaps only the background sprite, without resizing it, and moves the tag
 * sprite and the text label 4 units down on press and 4 back up on release. Start fills a missing
 * unpressed background name from the sprite and installs the click and press handlers, replacing
 * any already there. Clicks are forwarded to NormalButtonOnClick.
 */
using UnityEngine;

/// <summary>
/// 我的常用按钮按下弹起效果
/// </summary>
public class NormalButtonLabel : MonoBehaviour 
{
    public UISprite spr_bg;                                 //按钮背景图片
    public UISprite spr_label;                              //按钮标签背景图片
    public UILabel lab_label;

    public string str_OnPressBackgroundSpriteName;          //按下的背景图片,可以为空，就只做移动动画
    public string str_OnUnpressBackgroundSpriteName;        //未按下的背景图片

    public delegate void NormalButtonOnClickDelegate(GameObject target);
    public NormalButtonOnClickDelegate NormalButtonOnClick;

    

	// Use this for initialization
	void Start () 
    {
        //未赋值，但是精灵赋值了，将未赋值的设定为精灵的名字
        if (str_OnUnpressBackgroundSpriteName == null && spr_bg != null)
        {
            str_OnUnpressBackgroundSpriteName = spr_bg.spriteName;
        }

        //添加监听事件
        UIEventListener.Get(gameObject).onClick = new UIEventListener.VoidDelegate(ButtonOnClickHandler);
        // Assignment replaces any press delegate already on this object's listener.
        UIEventListener.Get(gameObject).onPress = new UIEventListener.BoolDelegate(ButtonOnPressHandler);

	}

    void Update()
    {
        
    }

    /// <summary>
    /// 该点击只能监听到手指弹起时才调用
    /// </summary>
    /// <param name="target"></param>
    void ButtonOnClickHandler(GameObject target)
    {
        // With no subscriber the click is ignored.
        if (NormalButtonOnClick != null)
        {
            NormalButtonOnClick(target);
        }
    }

    /// <summary>
    /// isPressed如果按下,则为真.否则为假
    /// </summary>
    /// <param name="target"></param>
    /// <param name="isPressed"></param>
    void ButtonOnPressHandler(GameObject target, bool isPressed)
    {
        if (isPressed)
        {
            if (spr_bg != null && str_OnPressBackgroundSpriteName != null)
            {
                spr_bg.spriteName = str_OnPressBackgroundSpriteName;
            }

            if (spr_label != null)
            {
                // The move is relative, so the position returns only when each press is matched by
                // a release: y 10 becomes 6 on press and 10 again on release.
                spr_label.transform.localPosition = new Vector3(spr_label.transform.localPosition.x, spr_label.transform.localPosition.y - 4, spr_label.transform.localPosition.z); ;
            }
            if (lab_label != null)
            {
                lab_label.transform.localPosition = new Vector3(lab_label.transform.localPosition.x, lab_label.transform.localPosition.y - 4, lab_label.transform.localPosition.z); ;
            }
        }
        else
        {
            // Release restores the unpressed background and shifts both elements back up by the
            // same 4 units.
            if (spr_bg != null && str_OnUnpressBackgroundSpriteName != null)
            {
                spr_bg.spriteName = str_OnUnpressBackgroundSpriteName;
            }

            if (spr_label != null)
            {
                spr_label.transform.localPosition = new Vector3(spr_label.transform.localPosition.x, spr_label.transform.localPosition.y + 4, spr_label.transform.localPosition.z); ;
            }
            if (lab_label != null)
            {
                lab_label.transform.localPosition = new Vector3(lab_label.transform.localPosition.x, lab_label.transform.localPosition.y + 4, lab_label.transform.localPosition.z); ;
            }
        }
    }
}
