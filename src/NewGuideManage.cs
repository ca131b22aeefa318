/*
 * Runs a single tutorial overlay built on NGUI. Each static Show overload forwards to the matching
 * Init on the one live instance. Init activates the overlay and picks a right-hand prompt box, a
 * left-hand portrait prompt, a tap arrow or one of four swipe arrows, then positions them and
 * stores a completion callback in action. Taps, swipe releases and prompt clicks run that
 * callback, or call Close when none is set. Close hides the parts and queues the close animation,
 * then deactivates the object a second later unless isNotClose is set. LGAwake must run first: it
 * sets instance, binds every child by name and registers the click, press and drag handlers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NewGuideManage : LGSocketMonoBehaviour
{

	/// <summary>
	/// 声明UI组件.
	/// </summary>
	#region
	private UIPlayAnimation playAnimation; 
	/// <summary>
	/// Set in LGAwake; every static Show and Close does nothing while it is null, so calls made
	/// before the overlay has woken are ignored.
	/// </summary>
	public static 	NewGuideManage instance;
	private GameObject m_go_PromptWin;//提示框bg
	private GameObject m_go_PromptInfo;//提示框info
	private UILabel m_lab_PromptInfo;//提示框info文字
	private GameObject m_go_LeftPromptWin;//左侧提示框bg
	private GameObject m_go_LeftPromptInfo;//左侧提示框info
	private UILabel m_lab_LeftPromptInfo;//左侧提示框info文字
	private GameObject m_go_ArowIcon;//最终指向点击的箭头

	/// <summary>
	/// 其他移动方向箭头
	/// </summary>
	private GameObject m_go_RightArowIcon;//右侧箭头
	private GameObject m_go_LeftArowIcon;//左侧箭头
	private GameObject m_go_DownArowIcon;//下方箭头
	private GameObject m_go_UpArowIcon;//上方箭头

	/// <summary>
	/// 箭头头顶文字label
	/// </summary>
	private GameObject m_go_ArowLabel;
	private UISprite m_spr_ArowLabel;

	/// <summary>
	/// 角色图标
	/// </summary>
	private GameObject m_go_RoleIcon;
	private UISprite m_spr_RoleIcon;

	/// <summary>
	/// 灰色的mask
	/// </summary>
	private GameObject m_go_Mask;

	/// <summary>
	/// 点击继续的UI
	/// </summary>
	private GameObject m_go_Continue;

	/// <summary>
	/// 胜利动画UI
	/// </summary>
	private GameObject m_go_Win;

	/// <summary>
	/// 跳过新手引导按钮
	/// </summary>
	private GameObject m_go_FinishBtn;

	#endregion

	#region 变量声明
	/// <summary>
	/// Written by each Init and read by ClickTagetFun, ClickMaskFun and the swipe release in
	/// PressMoveFun; Close sets it back to null.
	/// </summary>
	public System.Action action;//点击提示框关闭后的回调
	private int info_key_now;//当前引导步骤
	/// <summary>
	/// When true, a click on either prompt box only disables that box's collider; when false, the
	/// click runs action or falls back to Close.
	/// </summary>
	public bool isBgMask;//背景是否遮罩;点击后调用回调方法
	/// <summary>
	/// Read by Close: when true the overlay object stays active after Close, so a later call with
	/// it cleared is needed to hide it. The prompt-only and arrow-only Init overloads force it to
	/// false.
	/// </summary>
	public bool isNotClose;//是否保持遮罩 不关闭 如果是，则需要手动关闭
	/// <summary>
	/// Consumed by PauseGame, which Update calls once the show animation is no longer playing; it
	/// is reset there, so each request pauses the game once.
	/// </summary>
	public bool isPauseGame;//是否暂停游戏

	/// <summary>
	/// 长按的方向
	/// </summary>
	private NewGuideArowLabelType pressType;

	/// <summary>
	/// 提示框出现时，指向目标箭头停留在屏幕之外的坐标
	/// </summary>
	public Vector3 ArowLabelPositionStart = new Vector3(0,500f, 0);

	public Vector3 promptPosition1 = new Vector3(30f, -630f, 0f);

    /// <summary>
    /// Lets ShowPlay(true) start the show animation once per opening, however many Show calls
    /// follow; ShowPlay(false) re-arms it.
    /// </summary>
    private bool isPlayAnimation = true;

	#endregion

	private void Start()
	{
	}

	/// <summary>
	/// 外部调用的显示提示框 更多情况为右侧提示框
	/// </summary>
	/// <param name="info">提示信息</param>
	/// <param name="promptPosition">提示框坐标</param>
	/// <param name="arowPosition">指向点击目标箭头坐标</param>
	/// <param name="type">头顶文字类型</param>
	/// <param name="isMask">是否有mask</param>
	/// <param name="action">提示框关闭后的回调方法</param>
	public static void Show(string info,Vector3 promptPosition,Vector3 arowPosition,NewGuideArowLabelType type, bool isMask, bool isNoclose, System.Action action)
	{
		if (instance != null)
		{  
            // ShowPlay(true) has no effect if the show animation already ran since the last Close,
            // so consecutive guide steps do not replay it.
            instance.ShowPlay(true);
            instance.Init(info, promptPosition, arowPosition, type, isMask, isNoclose, action); 
		}
	}

	/// <summary>
	/// 外部调用的显示提示框 更多情况为左侧提示框
	/// </summary>
	/// <param name="info">提示信息</param>
	/// <param name="promptPosition">提示框坐标</param>
	/// <param name="roleId">左侧人物图标</param>
	/// <param name="type">头顶文字类型</param>
	/// <param name="isMask">是否有mask</param>
	/// <param name="action">提示框关闭后的回调方法</param>
	public static void Show(string info,Vector3 promptPosition,int roleId,NewGuideArowLabelType type, bool isMask, bool isNoclose, System.Action action)
	{
		if (instance != null)
		{   
            instance.ShowPlay(true);
            instance.Init(info, promptPosition, roleId, type, isMask, isNoclose, action); 
		}
	}

	/// <summary>
	/// 外部调用的显示提示框 更多情况为左侧提示框, 额外传入bool类型isEnbled 判断prompt是否可以被点击
	/// </summary>
	/// <param name="info">提示信息</param>
	/// <param name="promptPosition">提示框坐标</param>
	/// <param name="roleId">左侧人物图标</param>
	/// <param name="type">头顶文字类型</param>
	/// <param name="isMask">是否有mask</param>
	/// <param name="action">提示框关闭后的回调方法</param>
	public static void Show(string info,Vector3 promptPosition,int roleId,NewGuideArowLabelType type, bool isMask, bool isEnbled, bool isNoclose, System.Action action)
	{
		if (instance != null)
		{  
            instance.ShowPlay(true);
            instance.Init(info, promptPosition, roleId, type, isMask, isEnbled, isNoclose, action); 
		}
	}

	/// <summary>
	/// 外部调用的显示提示框 左侧人物提示框
	/// </summary>
	/// <param name="info">提示信息</param>
	/// <param name="promptPosition">提示框坐标</param>
	/// <param name="roleId">左侧人物图标</param>
	/// <param name="type">头顶文字类型</param>
	/// <param name="isMask">是否有mask</param>
	/// <param name="action">提示框关闭后的回调方法</param>
	public static void Show(string info,Vector3 promptPosition,Vector3 arowPosition,int roleId,NewGuideArowLabelType type, bool isMask, bool isNoclose, System.Action action)
	{
		if (instance != null)
		{   
            // In this overload Init runs before ShowPlay, so the overlay object is already active
            // when the show animation is requested.
            instance.Init(info, promptPosition, arowPosition, roleId, type, isMask, isNoclose, action); 
			instance.ShowPlay(true);
		}
	}

	/// <summary>
	/// 外部调用的显示提示框 右侧提示框
	/// </summary>
	/// <param name="info">提示信息</param>
	/// <param name="promptPosition">提示框坐标</param>
	/// <param name="type">头顶文字类型</param>
	/// <param name="isMask">是否有mask</param>
	/// <param name="action">提示框关闭后的回调方法</param>
	public static void Show(string info,Vector3 promptPosition,NewGuideArowLabelType type, bool isMask,System.Action action)
	{
		if (instance != null)
		{   
            instance.ShowPlay(true);
            instance.Init(info, promptPosition, type, isMask, action); 
		}
	}

	/// <summary>
	/// 天牌玩法箭头或手势指引
	/// </summary>
	/// <param name="arowPosition">点击目标按钮的坐标</param>
	/// <param name="type">头顶文字类型</param>
	/// <param name="isMask">是否有mask</param>
	/// <param name="action">提示框关闭后的回调方法</param>
	public static void Show(Vector3 arowPosition,NewGuideArowLabelType type, bool isMask, System.Action action)
	{
		if (instance != null)
		{   
            instance.ShowPlay(true);
            instance.Init(arowPosition, type, isMask, action); 
		}
	}

	/// <summary>
	/// 手势指引仅仅做点击 可以是抛出手势或者滑雷手势 
	/// </summary>
	/// <param name="arowPosition">手势坐标</param>
	/// <param name="isLoop">手势是否重复循环</param>
	/// <param name="action">回调</param>
	public static void Show(Vector3 arowPosition, bool isLoop, System.Action action)
	{
		if (instance != null)
		{   
			// No show animation is played and the overlay object, mask and prompts are left as
			// they are, so this only moves the main arrow of an overlay that is already open.
			instance.Init(arowPosition,isLoop,action); 
		}
	}

	/// <summary>
	/// 关闭提示界面
	/// </summary>
	public static void Close()
	{
		// Uses Unity's object truth test, which is also false for a destroyed instance, not only
		// for null.
		if(instance)
		{ 
			// With action cleared, any tap that still reaches ClickTagetFun falls through to Close
			// instead of re-running the previous step's callback.
			instance.action = null;
			// The right-hand prompt stops taking clicks at once, even though the close animation
			// is still to play.
			instance.m_go_PromptWin.collider.enabled = false;
			instance.m_spr_ArowLabel.spriteName = "nothing";
            instance.ShowPlay(false);
			NGUITools.SetActive(instance.m_go_DownArowIcon, false);
			NGUITools.SetActive(instance.m_go_LeftArowIcon, false);
			NGUITools.SetActive(instance.m_go_RightArowIcon, false);
			NGUITools.SetActive(instance.m_go_UpArowIcon, false);
			NGUITools.SetActive(instance.m_go_Mask, false);
			NGUITools.SetActive(instance.m_go_Win, false);
			NGUITools.SetActive(instance.m_go_FinishBtn, false);
			// With isNotClose set, only the children above are hidden and the overlay object
			// itself stays active.
			if(!instance.isNotClose)
			{
				// Called by name after one second, so the close animation queued by
				// ShowPlay(false) starts while the object is still active.
				instance.Invoke("SetClose", 1f);
			}
		}
	}

	/// <summary>
	/// 将自身gameobject隐藏 准备之后调用
	/// </summary>
	public void SetClose()
	{
		// Goes through the static instance, which is the same object this method is called on.
		NGUITools.SetActive(instance.gameObject, false);
	}

	/// <summary>
	/// 胜利界面出现
	/// </summary>
	public void ShowWin()
	{ 
		// Records the end time on GameManager before the win panel appears.
		GameManager.instance.game_EndTime = Time.time;
		NGUITools.SetActive(m_go_Win, true);
		// The panel starts at zero scale and TweenScale grows it to full size over 0.2 seconds.
		m_go_Win.transform.localScale = new Vector3(0f,0f,0f);
		TweenScale.Begin(m_go_Win, 0.2f, new Vector3(1f,1f,1f));
	}

	/// <summary>
	/// 游戏暂停与开始
	/// </summary>
	public void PauseGame()
	{
		// Only pauses when a step asked for it, and clears the request so Update does not pause
		// again every frame.
		if(isPauseGame)
		{
			GameManager.instance.Pause(true);
			isPauseGame = false;
		}
	}

	/// <summary>
	/// Right-hand prompt with a tap arrow over a grey mask. The prompt collider is on, the continue
	/// hint is off and the arrow label sits 200 units above the arrow. For example, arowPosition
	/// (100, -50, 0) puts the label at (100, 150, 0).
	/// </summary>
	public void Init(string info, Vector3 promptPosition, Vector3 arowPosition, NewGuideArowLabelType type, bool isMask, bool isNoclose, System.Action action)
	{ 
		NGUITools.SetActive(instance.gameObject, true);
		NGUITools.SetActive(m_go_Mask, true);

		m_lab_PromptInfo.text = info;
		NGUITools.SetActive(m_go_PromptWin, true);
		NGUITools.SetActive(m_go_LeftPromptWin, false);
		isBgMask = isMask;

		instance.m_go_PromptWin.collider.enabled = true;
		m_go_PromptWin.transform.localPosition = promptPosition;

		NGUITools.SetActive(m_go_Continue, false);
		NGUITools.SetActive(m_go_ArowIcon, true);
		m_go_ArowIcon.collider.enabled = true;
		m_go_ArowLabel.transform.localPosition = new Vector3(arowPosition.x, arowPosition.y + 200f, arowPosition.z);//新引导中文字在箭头之上
		// For the nothing type both branches set the same sprite name, since
		// GetNewGuideArowLabelTypeString also returns "nothing".
		if(type != NewGuideArowLabelType.nothing)
		{
			m_spr_ArowLabel.spriteName = GetNewGuideArowLabelTypeString(type);
		}
		else
		{
			m_spr_ArowLabel.spriteName = "nothing";
		}
		m_go_ArowIcon.transform.localPosition = arowPosition;
		isNotClose = isNoclose;
		this.action = action;

		// The skip button appears only when the stored step NowNewGuideKey is between 2 and 13
		// inclusive and the loaded scene is "UIScene". Steps 1 or 14, or a missing key (read as
		// 0), hide it.
		if (PlayerPrefs.GetInt ("NowNewGuideKey") >= 2 &&
		    PlayerPrefs.GetInt ("NowNewGuideKey") <= 13 &&
		    Application.loadedLevelName == "UIScene") {
				NGUITools.SetActive(m_go_FinishBtn, true);
		} else {
			NGUITools.SetActive(m_go_FinishBtn, false);
		}
	}

	/// <summary>
	/// 左侧人物提示框
	/// </summary>
	/// <param name="info">提示信息</param>
	/// <param name="promptPosition">提示框坐标</param>
	/// <param name="roleId">左侧头像id</param>
	/// <param name="type">头顶文字类型</param>
	/// <param name="isMask">是否有mask</param>
	/// <param name="action">提示框关闭后的回调方法</param>
	public void Init(string info,Vector3 promptPosition,int roleId,NewGuideArowLabelType type, bool isMask, bool isNoclose, System.Action action)
	{ 
		NGUITools.SetActive(instance.gameObject, true);
		// Left portrait prompts never show the grey mask.
		NGUITools.SetActive(m_go_Mask, false);

		m_lab_LeftPromptInfo.text = info;
		NGUITools.SetActive(m_go_PromptWin, false);
		NGUITools.SetActive(m_go_LeftPromptWin, true);
		isBgMask = isMask;

		// The left prompt's collider is off, so tapping it never reaches ClickMaskFun; this step
		// must be ended from elsewhere, for example through SetLeftMask or a later Show.
		instance.m_go_LeftPromptWin.collider.enabled = false;
		m_go_LeftPromptWin.transform.localPosition = promptPosition;

		// The portrait sprite is named by the decimal roleId, so roleId 3 selects sprite "3".
		// MakePixelPerfect then sizes the sprite to its native dimensions.
		m_spr_RoleIcon.spriteName = roleId.ToString();
		m_spr_RoleIcon.MakePixelPerfect();
		NGUITools.SetActive(m_go_Continue, false);
		// No arrow in this variant; the label sprite name is still set, but the label keeps its
		// last position.
		NGUITools.SetActive(m_go_ArowIcon, false);
		if(type != NewGuideArowLabelType.nothing)
		{
			m_spr_ArowLabel.spriteName = GetNewGuideArowLabelTypeString(type);
		}
		else
		{
			m_spr_ArowLabel.spriteName = "nothing";
		}
		isNotClose = isNoclose;
		this.action = action;

		if (PlayerPrefs.GetInt ("NowNewGuideKey") >= 2 &&
		    PlayerPrefs.GetInt ("NowNewGuideKey") <= 13 &&
		    Application.loadedLevelName == "UIScene") {
			NGUITools.SetActive(m_go_FinishBtn, true);
		} else {
			NGUITools.SetActive(m_go_FinishBtn, false);
		}
	}

	/// <summary>
	/// Left portrait prompt combined with a tap arrow. Only the arrow collider is enabled, so the
	/// step ends through ClickTagetFun.
	/// </summary>
	public void Init(string info,Vector3 promptPosition,Vector3 arowPosition,int roleId,NewGuideArowLabelType type, bool isMask, bool isNoclose, System.Action action)
	{ 
		NGUITools.SetActive(instance.gameObject, true);
		NGUITools.SetActive(m_go_Mask, false);

		m_lab_LeftPromptInfo.text = info;
		NGUITools.SetActive(m_go_PromptWin, false);
		NGUITools.SetActive(m_go_LeftPromptWin, true);
		isBgMask = isMask;

		instance.m_go_LeftPromptWin.collider.enabled = false;
		m_go_LeftPromptWin.transform.localPosition = promptPosition;

		m_spr_RoleIcon.spriteName = roleId.ToString();
		m_spr_RoleIcon.MakePixelPerfect();
		NGUITools.SetActive(m_go_Continue, false);
		NGUITools.SetActive(m_go_ArowIcon, true);
		m_go_ArowIcon.collider.enabled = true;
		// Same placement rule as the right-hand variant: the label is 200 units above the arrow.
		m_go_ArowLabel.transform.localPosition = new Vector3(arowPosition.x, arowPosition.y + 200f, arowPosition.z);//新引导中文字在箭头之上
		if(type != NewGuideArowLabelType.nothing)
		{
			m_spr_ArowLabel.spriteName = GetNewGuideArowLabelTypeString(type);
		}
		else
		{
			m_spr_ArowLabel.spriteName = "nothing";
		}
		m_go_ArowIcon.transform.localPosition = arowPosition;
		isNotClose = isNoclose;
		this.action = action;

		if (PlayerPrefs.GetInt ("NowNewGuideKey") >= 2 &&
		    PlayerPrefs.GetInt ("NowNewGuideKey") <= 13 &&
		    Application.loadedLevelName == "UIScene") {
			NGUITools.SetActive(m_go_FinishBtn, true);
		} else {
			NGUITools.SetActive(m_go_FinishBtn, false);
		}
	}

	/// <summary>
	/// 新增左侧人物提示框 额外添加bool类型isEnbled触发prompt的collider
	/// </summary>
	/// <param name="info">提示信息</param>
	/// <param name="promptPosition">提示框坐标</param>
	/// <param name="roleId">左侧头像id</param>
	/// <param name="type">头顶文字类型</param>
	/// <param name="isMask">是否有mask</param>
	/// <param name="action">提示框关闭后的回调方法</param>
	public void Init(string info,Vector3 promptPosition,int roleId,NewGuideArowLabelType type, bool isMask, bool isEnbled, bool isNoclose, System.Action action)
	{ 
		NGUITools.SetActive(instance.gameObject, true);
		NGUITools.SetActive(m_go_Mask, false);
		
		m_lab_LeftPromptInfo.text = info;
		NGUITools.SetActive(m_go_PromptWin, false);
		NGUITools.SetActive(m_go_LeftPromptWin, true);
		isBgMask = isMask;
		
		// isEnbled decides whether a tap on the left prompt reaches ClickMaskFun, which then still
		// depends on isBgMask.
		instance.m_go_LeftPromptWin.collider.enabled = isEnbled;
		m_go_LeftPromptWin.transform.localPosition = promptPosition;
		
		m_spr_RoleIcon.spriteName = roleId.ToString();
		m_spr_RoleIcon.MakePixelPerfect();
		NGUITools.SetActive(m_go_Continue, false);
		NGUITools.SetActive(m_go_ArowIcon, false);
		if(type != NewGuideArowLabelType.nothing)
		{
			m_spr_ArowLabel.spriteName = GetNewGuideArowLabelTypeString(type);
		}
		else
		{
			m_spr_ArowLabel.spriteName = "nothing";
		}
		isNotClose = isNoclose;
		this.action = action;
		
		if (PlayerPrefs.GetInt ("NowNewGuideKey") >= 2 &&
		    PlayerPrefs.GetInt ("NowNewGuideKey") <= 13 &&
		    Application.loadedLevelName == "UIScene") {
			NGUITools.SetActive(m_go_FinishBtn, true);
		} else {
			NGUITools.SetActive(m_go_FinishBtn, false);
		}
	}

	/// <summary>
	/// Right-hand prompt with no arrow: the continue hint is shown and the prompt collider is on.
	/// With isMask false, tapping the prompt runs action or closes.
	/// </summary>
	public void Init(string info,Vector3 promptPosition,NewGuideArowLabelType type, bool isMask,System.Action action)
	{ 
		NGUITools.SetActive(instance.gameObject, true);
		NGUITools.SetActive(m_go_Mask, false);
		
		m_lab_PromptInfo.text = info;
		NGUITools.SetActive(m_go_PromptWin, true);
		NGUITools.SetActive(m_go_LeftPromptWin, false);
		isBgMask = isMask;
		
		instance.m_go_PromptWin.collider.enabled = true;
		m_go_PromptWin.transform.localPosition = promptPosition;
		
		NGUITools.SetActive(m_go_Continue, true);
		NGUITools.SetActive(m_go_ArowIcon, false);
		// The unused label is parked at ArowLabelPositionStart, by default (0, 500, 0).
		m_go_ArowLabel.transform.localPosition = ArowLabelPositionStart;
		if(type != NewGuideArowLabelType.nothing)
		{
			m_spr_ArowLabel.spriteName = GetNewGuideArowLabelTypeString(type);
		}
		else
		{
			m_spr_ArowLabel.spriteName = "nothing";
		}
		// Always false here, so Close fully deactivates the overlay after this kind of step.
		isNotClose = false;
		this.action = action;

		if (PlayerPrefs.GetInt ("NowNewGuideKey") >= 2 &&
		    PlayerPrefs.GetInt ("NowNewGuideKey") <= 13 &&
		    Application.loadedLevelName == "UIScene") {
			NGUITools.SetActive(m_go_FinishBtn, true);
		} else {
			NGUITools.SetActive(m_go_FinishBtn, false);
		}
	}

	/// <summary>
	/// 天牌玩法箭头或手势指引
	/// </summary>
	/// <param name="arowPosition">点击目标按钮的坐标</param>
	/// <param name="type">头顶文字类型</param>
	/// <param name="isMask">是否有mask</param>
	/// <param name="action">提示框关闭后的回调方法</param>
	public void Init(Vector3 arowPosition,NewGuideArowLabelType type, bool isMask, System.Action action)
	{
		// Arrow-only step. Every arrow is hidden first so that only the one chosen by the switch
		// stays visible.
		NGUITools.SetActive(instance.gameObject, true);
		NGUITools.SetActive(m_go_Mask, true);
		NGUITools.SetActive(m_go_PromptWin, false);
		NGUITools.SetActive(m_go_LeftPromptWin, false);
		NGUITools.SetActive(m_go_ArowIcon, false);
		NGUITools.SetActive(m_go_DownArowIcon, false);
		NGUITools.SetActive(m_go_LeftArowIcon, false);
		NGUITools.SetActive(m_go_RightArowIcon, false);
		NGUITools.SetActive(m_go_UpArowIcon, false);
		// click_role and any type without its own case (including nothing) show the tap arrow at
		// arowPosition over the mask, with the label 200 above. The move types hide the mask and
		// enable the matching swipe arrow without moving it; only the label is placed.
		switch(type)
		{
		case NewGuideArowLabelType.click_role:
			NGUITools.SetActive(m_go_ArowIcon, true);
			m_go_ArowIcon.collider.enabled = true;
			// The mask's collider is turned on; no click handler is registered on the mask in this
			// class.
			m_go_Mask.collider.enabled = true;
			m_go_ArowIcon.transform.localPosition = arowPosition;
			m_go_ArowLabel.transform.localPosition = new Vector3(arowPosition.x, arowPosition.y + 200f, arowPosition.z);
			break;
		case NewGuideArowLabelType.move_down:
			NGUITools.SetActive(m_go_Mask, false);
			NGUITools.SetActive(m_go_DownArowIcon, true);
			m_go_DownArowIcon.collider.enabled = true;
			// Vertical swipes put the label 400 above arowPosition instead of 200; for example,
			// (0, -100, 0) gives a label at (0, 300, 0).
			m_go_ArowLabel.transform.localPosition = new Vector3(arowPosition.x, arowPosition.y + 400f, arowPosition.z);
			break;
		case NewGuideArowLabelType.move_left:
			NGUITools.SetActive(m_go_Mask, false);
			NGUITools.SetActive(m_go_LeftArowIcon, true);
			m_go_LeftArowIcon.collider.enabled = true;
			m_go_ArowLabel.transform.localPosition = new Vector3(arowPosition.x, arowPosition.y + 200f, arowPosition.z);
			break;
		case NewGuideArowLabelType.move_right:
			NGUITools.SetActive(m_go_Mask, false);
			NGUITools.SetActive(m_go_RightArowIcon, true);
			m_go_RightArowIcon.collider.enabled = true;
			m_go_ArowLabel.transform.localPosition = new Vector3(arowPosition.x, arowPosition.y + 200f, arowPosition.z);
			break;
		case NewGuideArowLabelType.move_up:
			NGUITools.SetActive(m_go_Mask, false);
			NGUITools.SetActive(m_go_UpArowIcon, true);
			m_go_UpArowIcon.collider.enabled = true;
			m_go_ArowLabel.transform.localPosition = new Vector3(arowPosition.x, arowPosition.y + 400f, arowPosition.z);
			break;
		default:
			NGUITools.SetActive(m_go_ArowIcon, true);
			m_go_ArowIcon.collider.enabled = true;
			m_go_Mask.collider.enabled = true;
			m_go_ArowIcon.transform.localPosition = arowPosition;
			m_go_ArowLabel.transform.localPosition = new Vector3(arowPosition.x, arowPosition.y + 200f, arowPosition.z);
			break;
		}
		// Clears the drag total so a swipe left over from an earlier step cannot count toward this
		// one.
		vect2 = new Vector2(0f,0f);
		if(type != NewGuideArowLabelType.nothing)
		{
			m_spr_ArowLabel.spriteName = GetNewGuideArowLabelTypeString(type);
		}
		else
		{
			m_spr_ArowLabel.spriteName = "nothing";
		}
		// Resizes the label sprite to the native size of whichever sprite was just chosen.
		m_spr_ArowLabel.MakePixelPerfect();
		isNotClose = false;
		this.action = action;

		if (PlayerPrefs.GetInt ("NowNewGuideKey") >= 2 &&
		    PlayerPrefs.GetInt ("NowNewGuideKey") <= 13 &&
		    Application.loadedLevelName == "UIScene") {
			NGUITools.SetActive (m_go_FinishBtn, true);
		} else {
			NGUITools.SetActive (m_go_FinishBtn, false);
		}
	}

	/// <summary>
	/// 手势指引仅仅做点击 可以是抛出手势或者滑雷手势
	/// </summary>
	/// <param name="arowPosition">手势坐标</param>
	/// <param name="isLoop">手势是否重复循环</param>
	/// <param name="action">回调</param>
	public void Init(Vector3 arowPosition, bool isLoop, System.Action action)
	{
		// The arrow collider is re-enabled, so a tap runs the new action through ClickTagetFun.
		NGUITools.SetActive(m_go_ArowIcon, true);
		m_go_ArowIcon.collider.enabled = true;
		this.action = action;
		if(isLoop)
		{

		}
		else//非循环手势 先生成手势 之后手势终点坐标为目标位置
		{
			// Tweens the arrow from wherever it currently is to arowPosition over 0.2 seconds.
			TweenPosition.Begin(m_go_ArowIcon, 0.2f, arowPosition);
		}
	}

	/// <summary>
	/// 左侧人物提示框mask颜色关闭或开启
	/// </summary>
	/// <param name="isMask">是否mask</param>
	public void SetLeftMask(bool isMask)
	{
		// Enables or disables the left prompt's collider, and with it whether tapping that prompt
		// reaches ClickMaskFun.
		instance.m_go_LeftPromptWin.collider.enabled = isMask;
	}

	/// <summary>
	/// 设置mask 有时会在点击遮罩无法进行之后的效果
	/// </summary>
	public void SetMask()
	{
		// After this, prompt clicks no longer trigger action, and the grey mask is shown.
		isBgMask = true;
		NGUITools.SetActive(m_go_Mask, true);
	}

	/// <summary>
	/// 关闭箭头的mask
	/// </summary>
	public void CloseArowMask()
	{
		// Turns off all four swipe arrows' colliders, so no further press or drag events arrive
		// until an arrow-only Init re-enables one.
		instance.m_go_DownArowIcon.collider.enabled = false;
		instance.m_go_LeftArowIcon.collider.enabled = false;
		instance.m_go_RightArowIcon.collider.enabled = false;
		instance.m_go_UpArowIcon.collider.enabled = false;
	}

	#region 点击方法
	/// <summary>
	/// The tapped object's collider is disabled before the callback, so a quick second tap cannot
	/// fire the same step twice. Without a callback the tap simply closes the overlay.
	/// </summary>
	private void ClickTagetFun(GameObject go)
	{
		go.collider.enabled = false;
		if(action != null)
		{ 
			action();
		}
		else
		{
			Close();
		}
	}

	/// <summary>
	/// The collider is disabled even when isBgMask blocks the callback, so a masked prompt ignores
	/// further taps until an Init re-enables it.
	/// </summary>
	private void ClickMaskFun(GameObject go)
	{
		go.collider.enabled = false;
		if(!isBgMask)
		{
			if(action != null)
			{ 
				action();
			}
			else
			{
				Close();
			}
		}
	}

	/// <summary>
	/// 直接跳过新手引导按钮的点击方法
	/// </summary>
	/// <param name="go">Go.</param>
	private void FinishGuideFun(GameObject go)
	{
		// The waiting view stays up until one of the reply handlers below closes it.
		LoadWaitingView.Show ();

		var dataParam = new Dictionary<string,object>();
		// Sends the skip request with an empty parameter dictionary; the reply is handled by
		// OnFinishNowNewGuideHandler.
		SendMessage("user.tutorialHandler.avoid", dataParam, OnFinishNowNewGuideHandler);
	}

	/// <summary>
	/// Runs on the server reply to the skip request. The follow-up step query is sent only when
	/// "msg" equals localized text 100024; on any other reply the waiting view closes and the
	/// overlay is not closed.
	/// </summary>
	private void OnFinishNowNewGuideHandler(Dictionary<string,object> msg)
	{
		string msgStr = DictionaryUnity.GetSafeStringValue (msg, "msg");
		// A plain string equality check against the text for the current language.
		if (msgStr == LanguageManager.GetInstance ().Get (100024))
		{
			var dataParam = new Dictionary<string,object>();
			SendMessage("user.tutorialHandler.getStep", dataParam, OnGetNowNewGuideHandler);
		}
		else
		{
			LoadWaitingView.Close ();
		}
	}

	private void OnGetNowNewGuideHandler(Dictionary<string,object> msg)
	{
		// The "result" dictionary of the reply is wrapped into a new LGNewGuideData held in
		// CommonData.newGuideKey.
		Dictionary<string,object> resultData = DictionaryUnity.GetSafeDictionaryValue (msg, "result");
		CommonData.newGuideKey = new LGNewGuideData (resultData);

		if (CommonData.newGuideKey != null) 
		{
			// The stored step is capped at NewGuideMaxKey. With a maximum of 20, a server step of
			// 25 stores 20 and a step of 7 stores 7.
			if(CommonData.newGuideKey.iStep >= PlayerPrefs.GetInt ("NewGuideMaxKey")) 
			{
				Debug.Log("finish newguide!!");
				PlayerPrefs.SetInt ("NowNewGuideKey", PlayerPrefs.GetInt ("NewGuideMaxKey"));
			} 
			else 
			{
				Debug.Log("CommonData.newGuideKey.iStep = " + CommonData.newGuideKey.iStep);
				PlayerPrefs.SetInt ("NowNewGuideKey", CommonData.newGuideKey.iStep);
			}
		}
		LoadWaitingView.Close ();

		// isNotClose is cleared before Close, so after a skip the overlay object is always
		// deactivated a second later.
		instance.isNotClose = false;
		Close();
	}

	/// <summary>
	/// 滑动与抛出方法
	/// </summary>
	/// <param name="go">Go.</param>
	private void PressMoveFun(GameObject go,bool isPressed)
	{
		// On press the drag total is reset and the direction is taken from the pressed arrow's
		// name. On release the drag total decides whether the swipe matched that arrow.
		if(isPressed)
		{
			vect2 = Vector2.zero;
			// These names are the child names bound in LGAwake, so renaming a child breaks both
			// the binding and this check.
			if(go.name == "LG_Go_LeftArowIcon")
			{
				//长按方向
				pressType = NewGuideArowLabelType.move_left;
			}
			if(go.name == "LG_Go_RightArowIcon")
			{
				//长按方向
				pressType = NewGuideArowLabelType.move_right;
			}
			if(go.name == "LG_Go_UpArowIcon")
			{
				//长按方向
				pressType = NewGuideArowLabelType.move_up;
			}
			if(go.name == "LG_Go_DownArowIcon")
			{
				//长按方向
				pressType = NewGuideArowLabelType.move_down;
			}
		}
		else
		{
			if(go.name == "LG_Go_LeftArowIcon")
			{
				// A left swipe succeeds when the summed x movement is at least 1 unit to the left.
				// For example, drags of -0.6 and -0.7 give -1.3, which passes. The other three
				// directions need strictly more than 1 unit.
				if(vect2.x < 0f && Mathf.Abs(vect2.x) >= 1f)
				{ 
					//滑动成功回调
					go.collider.enabled = false;
					// Unlike a tap, a successful swipe with no callback does not fall back to
					// Close.
					if(action != null)
					{ 
						action();
					}
				}
			}
			if(go.name == "LG_Go_RightArowIcon")
			{
				if(vect2.x > 0f && Mathf.Abs(vect2.x) > 1f)
				{ 
					//滑动成功回调
					go.collider.enabled = false;
					if(action != null)
					{ 
						action();
					}
				}
			}
			if(go.name == "LG_Go_UpArowIcon")
			{
				if(vect2.y > 0f && Mathf.Abs(vect2.y) > 1f)
				{ 
					//滑动成功回调
					go.collider.enabled = false;
					if(action != null)
					{ 
						action();
					}
				}
			}
			if(go.name == "LG_Go_DownArowIcon")
			{
				if(vect2.y < 0f && Mathf.Abs(vect2.y) > 1f)
				{ 
					//滑动成功回调
					go.collider.enabled = false;
					if(action != null)
					{ 
						action();
					}
				}
			}
		}
	}

	/// <summary>
	/// Sums the drag deltas since the press, so the release check sees the whole swipe.
	/// </summary>
	private void DragFun(GameObject go,Vector2 delta)
	{
		vect2 += delta;
	}
	#endregion

    /// <summary>
    /// true plays the show animation only on the first call since the last close. false queues the
    /// close animation to start once the current ones complete and re-arms the show.
    /// </summary>
    private void ShowPlay(bool flag)
    {
        if (flag)
        {
            if (isPlayAnimation)
            {
                animation.Play("NewGuideShowAnimation");
                isPlayAnimation = false;
            }
        }
        else
        {
            animation.PlayQueued("NewGuideCloseAnimation", QueueMode.CompleteOthers);
            isPlayAnimation = true;
        }
    }
	/// <summary>
	/// 获取新引导字段
	/// </summary>
	/// <returns>The new guide arow label type string.</returns>
	/// <param name="type">Type.</param>
	public string GetNewGuideArowLabelTypeString(NewGuideArowLabelType type)
	{
		// Maps a guide type to the sprite name of its label; any value without its own case also
		// gets "nothing".
		switch(type)
		{
		case NewGuideArowLabelType.click_role:
			return "newGuide_label_clickrole";
		case NewGuideArowLabelType.move_left:
			return "newGuide_label_moveleft";
		case NewGuideArowLabelType.move_right:
			return "newGuide_label_moveright";
		case NewGuideArowLabelType.move_up:
			return "newGuide_label_moveup";
		case NewGuideArowLabelType.move_down:
			return "newGuide_label_movedown";
		case NewGuideArowLabelType.nothing:
			return "nothing";
		default:
			return "nothing";
		}
	}

	#region unity自带方法
	// Use this for initialization
	protected override void LGAwake () 
	{
		// The base wake runs first, then the static instance is published for the Show and Close
		// calls.
		base.LGAwake ();

		instance = this;
		playAnimation = gameObject.GetComponent<UIPlayAnimation> ();
		//获取组件
		Bind(ref m_go_PromptWin, "LG_Go_PromptWin");
		// Both prompt boxes share ClickMaskFun, so each is gated by isBgMask and by its own
		// collider state.
		UIEventListener.Get(m_go_PromptWin).onClick = ClickMaskFun;
	
		Bind(ref m_go_LeftPromptWin, "LG_Go_LeftPromptWin");
		UIEventListener.Get(m_go_LeftPromptWin).onClick = ClickMaskFun;

		Bind(ref m_go_ArowIcon, "LG_Go_ArowIcon");
		// Only the main arrow reacts to plain taps; the four swipe arrows below get press and drag
		// handlers instead.
		UIEventListener.Get(m_go_ArowIcon).onClick = ClickTagetFun;

		Bind(ref m_go_RightArowIcon, "LG_Go_RightArowIcon");
		Bind(ref m_go_LeftArowIcon, "LG_Go_LeftArowIcon");
		Bind(ref m_go_UpArowIcon, "LG_Go_UpArowIcon");
		Bind(ref m_go_DownArowIcon, "LG_Go_DownArowIcon");

		// Press marks the start and end of a swipe, while drag adds up its movement into vect2.
		UIEventListener.Get(m_go_RightArowIcon).onPress = PressMoveFun;
		UIEventListener.Get(m_go_LeftArowIcon).onPress = PressMoveFun;
		UIEventListener.Get(m_go_UpArowIcon).onPress = PressMoveFun;
		UIEventListener.Get(m_go_DownArowIcon).onPress = PressMoveFun;
		UIEventListener.Get(m_go_RightArowIcon).onDrag = DragFun;
		UIEventListener.Get(m_go_LeftArowIcon).onDrag = DragFun;
		UIEventListener.Get(m_go_UpArowIcon).onDrag = DragFun;
		UIEventListener.Get(m_go_DownArowIcon).onDrag = DragFun;

		Bind(ref m_go_LeftPromptInfo, "LG_Lbl_LeftPromptInfo");
		m_lab_LeftPromptInfo = m_go_LeftPromptInfo.GetComponent<UILabel>();

		Bind(ref m_go_PromptInfo, "LG_Lbl_PromptInfo");
		m_lab_PromptInfo = m_go_PromptInfo.GetComponent<UILabel>();

		Bind(ref m_go_ArowLabel, "LG_Spr_ArowLabel");
		m_spr_ArowLabel = m_go_ArowLabel.GetComponent<UISprite>();

		Bind(ref m_go_RoleIcon, "LG_Spr_RoleIcon");
		m_spr_RoleIcon = m_go_RoleIcon.GetComponent<UISprite>();

		Bind(ref m_go_Mask, "LG_Go_Mask");
		// The mask starts hidden; the masked Init overloads show it again.
		NGUITools.SetActive(m_go_Mask, false);

		Bind(ref m_go_Continue, "LG_Go_Continue");
		Bind(ref m_go_Win, "LG_Go_Win");

		Bind(ref m_go_FinishBtn, "LG_Btn_FinishBtn");
		UIEventListener.Get(m_go_FinishBtn).onClick = FinishGuideFun;
		//默认相关界面关闭
		NGUITools.SetActive(m_go_FinishBtn, false);
		// The whole overlay starts inactive, so Update does not run until an Init activates it.
		NGUITools.SetActive(gameObject, false);
		NGUITools.SetActive(m_go_DownArowIcon, false);
		NGUITools.SetActive(m_go_LeftArowIcon, false);
		NGUITools.SetActive(m_go_RightArowIcon, false);
		NGUITools.SetActive(m_go_UpArowIcon, false);
		NGUITools.SetActive(m_go_Win, false);
	}

	/// <summary>
	/// Drag total shared by DragFun, PressMoveFun and the arrow-only Init; it is reset on each
	/// press and on each arrow-only step.
	/// </summary>
	Vector2 vect2 = new Vector2(0f,0f);

	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update () 
	{
		// While the show animation plays nothing happens; once it stops, any pending pause request
		// is applied.
		if(!animation.IsPlaying("NewGuideShowAnimation"))
		{
			PauseGame();
		}
	}
	#endregion
}
