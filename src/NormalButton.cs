/*
 * Press effect for an NGUI button: while pressed, the background and tag sprites switch to their
 * pressed names; on release, they switch back. Each swap is followed by MakePixelPerfect so the
 * widget takes the new sprite's size. Start fills missing unpressed names from the sprites'
 * current names and installs the click and press handlers. Clicks are forwarded to
 * NormalButtonOnClick.
 */
using UnityEngine;

/// <summary>
/// 我的常用按钮按下弹起效果
/// </summary>
public class NormalButton : MonoBehaviour 
{
    public UISprite spr_bg;                                 //按钮背景图片
    public UISprite spr_label;                              //按钮标签背景图片

    public string str_OnPressBackgroundSpriteName;          //按下的背景图片,可以为空
    public string str_OnUnpressBackgroundSpriteName;        //未按下的背景图片

    public string str_OnPressLabelSpriteName;               //按下的标签背景图片，可以为空
    public string str_OnUnpressLabelSpriteName;             //未按下的标签背景图片

    public delegate void NormalButtonOnClickDelegate(GameObject target);
    public NormalButtonOnClickDelegate NormalButtonOnClick;

	// Use this for initialization
	void Start () 
    {
        //未赋值，但是精灵赋值了，将未赋值的设定为精灵的名字
        if (str_OnUnpressBackgroundSpriteName == null && spr_bg != null)
        {
            // Only null counts as unset; a field holding an empty string is kept as it is.
            str_OnUnpressBackgroundSpriteName = spr_bg.spriteName;
        }

        if (str_OnUnpressLabelSpriteName == null && spr_label != null)
        {
            str_OnUnpressLabelSpriteName = spr_label.spriteName;
        }

        //添加监听事件
        UIEventListener.Get(gameObject).onClick = new UIEventListener.VoidDelegate(ButtonOnClickHandler);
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
            // A null pressed name leaves that sprite unchanged on press, while the release still
            // applies the unpressed name.
            if (spr_bg != null && str_OnPressBackgroundSpriteName != null)
            {
                spr_bg.spriteName = str_OnPressBackgroundSpriteName;
                spr_bg.MakePixelPerfect();
            }

            if (spr_label != null && str_OnPressLabelSpriteName != null)
            {
                spr_label.spriteName = str_OnPressLabelSpriteName;
                spr_label.MakePixelPerfect();
            }
        }
        else
        {
            if (spr_bg != null && str_OnUnpressBackgroundSpriteName != null)
            {
                spr_bg.spriteName = str_OnUnpressBackgroundSpriteName;
                spr_bg.MakePixelPerfect();
            }

            if (spr_label != null && str_OnUnpressLabelSpriteName != null)
            {
                spr_label.spriteName = str_OnUnpressLabelSpriteName;
                spr_label.MakePixelPerfect();
            }
        }
    }

    /// <summary>
    /// 状态重置
    /// </summary>
    public void Reset()
    {
        // Puts the unpressed look back without a press event. Unity also calls a method named
        // Reset in the editor when the component is added or reset.
        if (spr_bg != null && str_OnUnpressBackgroundSpriteName != null)
        {
            spr_bg.spriteName = str_OnUnpressBackgroundSpriteName;
            spr_bg.MakePixelPerfect();
        }

        if (spr_label != null && str_OnUnpressLabelSpriteName  != null)
        {
            spr_label.spriteName = str_OnUnpressLabelSpriteName;
            spr_label.MakePixelPerfect();
        }
    }
}
