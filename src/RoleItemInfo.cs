/*
 * Drives one role slot that shows either a 3D model or a 2D icon for a character, with a lock
 * overlay and an optional not-open marker. LGAwake binds the overlay widgets, and Set3DModel
 * attaches a model and its RoleAnimationManager and turns it to the start pose. Init takes the
 * character data, stores it for later SetLock calls, and sets the lock, icon, model and marker
 * widgets for the locked or unlocked case. RoleLeftFun and RoleRightFun start a short spin that
 * Update applies frame by frame.
 */
using UnityEngine;

public class RoleItemInfo : LGSocketMonoBehaviour 
{
	//3D模型
	public GameObject m_go_3D;
	//锁
	private GameObject m_go_Lock;
	//锁的底
	private GameObject m_go_LockSprite;
	//图片
	private GameObject m_go_RoleIcon;
	private UISprite m_spr_RoleIcon;
	//锁头
	private GameObject m_go_LockIcon;
	private UISprite m_spr_LockIcon;
	//未开放
	private GameObject m_go_NoOpen;

	public int id;
	public int type;
	//如果是锁住的
	public bool isLock;
	private RoleAnimationManager m_animationManager;
	
	//role数据
	private LGCharacterInfo myinfo;
	
	//角色旋转
	private float to_rotation = 0;
	/// <summary>
	/// Spin state: rotation_time is the Time.time the spin began, and to_rotation is the number of
	/// degrees turned per frame.
	/// </summary>
	private bool isPlayRotation = false;
	private float rotation_time = 0;
	private Quaternion start_rotation;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Awake function from Unity's MonoBehavior
	protected override void LGAwake()
	{	//锁
		Bind(ref m_go_Lock, "LG_Go_Lock");
		//锁的底
		Bind(ref m_go_LockSprite, "LG_Go_LockSprite");
		//图片
		Bind(ref m_go_RoleIcon, "LG_Spr_RoleIcon");
		m_spr_RoleIcon = m_go_RoleIcon.GetComponent<UISprite>();
		//锁头
		Bind(ref m_go_LockIcon, "LG_Spr_LockIcon");
		m_spr_LockIcon = m_go_LockIcon.GetComponent<UISprite>();
		//未开放
		Bind(ref m_go_NoOpen, "LG_Spr_NoOpen");
	}
	
	public void Set3DModel(GameObject model)
	{
		m_go_3D = model;
		m_animationManager = model != null ? model.GetComponent<RoleAnimationManager>() : null;
		if(m_go_3D != null)
		{
			start_rotation = Quaternion.Euler(new Vector3(0,-180,0));
			ResetRotation();
		}
	}
	
	public void RoleRightFun()
	{
		rotation_time = Time.time;
		to_rotation = -3;
		isPlayRotation = true;
	}
	
	public void RoleLeftFun()
	{
		rotation_time = Time.time;
		to_rotation = 3;
		isPlayRotation = true;
	}
	
	private void PlayRotation()
	{
		// The spin lasts 0.2 seconds but turns 3 degrees per frame, so the total angle depends on
		// frame rate: about 12 frames at 60 fps give 36 degrees.
		if(Time.time < rotation_time + 0.2f)
		{
			m_go_3D.transform.Rotate(0,to_rotation,0);
		}
		else
		{
			isPlayRotation = false;
		}
	}
	
	/// <summary>
	/// This needs a model, and with m_go_3D null it throws. Init and Set3DModel check for a model
	/// before calling it.
	/// </summary>
	public void ResetRotation()
	{
		m_go_3D.transform.rotation = start_rotation;
	}

	public void ResetModel()
	{
		NGUITools.SetActive(m_go_Lock,true);
		NGUITools.SetActive(m_go_LockSprite,true);
		
		if(m_go_3D!=null)
		{
			NGUITools.SetActive(m_go_3D,true);
			NGUITools.SetActive(m_go_LockIcon,false);
			m_animationManager.Play(true);
		}
		else
		{
			NGUITools.SetActive(m_go_LockIcon,true);
		}
	}
	
	public void Init(LGCharacterInfo info)
	{
		isLock = info.isLock;
		id = info.iId;
		//检查前预赋值
		myinfo = info;
		type = info.iType;
		
		if(m_go_3D!=null)
		{
			ResetRotation();
		}
        NGUITools.SetActive(m_go_NoOpen, false);
		
		
		if(isLock)
		{
			NGUITools.SetActive(m_go_Lock,true);
			NGUITools.SetActive(m_go_LockSprite,true);
			
			//如果是3D、锁上
			if(m_go_3D!=null)
			{
				NGUITools.SetActive(m_go_3D,true);
				NGUITools.SetActive(m_go_LockIcon,false);
				m_animationManager.Play(true);
			}
			else
			{
				NGUITools.SetActive(m_go_LockIcon,true);
			}
			
			//锁住的角色
			if(info.iType == 1 || info.iType == 5 || info.iType == 6)
			{
				NGUITools.SetActive(m_go_NoOpen,false);
			}
			else
			{
				NGUITools.SetActive(m_go_NoOpen,true);
			}
			
			// For example, type 3 gives the sprite name role_03_lock.
			m_spr_LockIcon.spriteName = "role_0" + info.iType.ToString() + "_lock";
		}
		else
		{
			//没有3D图片的
			if(m_go_3D == null)
			{
				NGUITools.SetActive(m_go_RoleIcon,true);
				
				//播放资源id获得对应sprite的name
				m_spr_RoleIcon.spriteName = "role_0" + info.iType.ToString();
				m_spr_RoleIcon.MakePixelPerfect();
			}
			else
			{
				NGUITools.SetActive(m_go_RoleIcon,false);
				NGUITools.SetActive(m_go_3D,true);
				m_animationManager.Play(false);
			}
			
			NGUITools.SetActive(m_go_Lock,false);
		}
		
	}
	
	/// <summary>
	/// Repeats the lock handling of Init without the not-open marker, using the type stored by
	/// Init.
	/// </summary>
	public void SetLock(bool flag)
	{
		isLock = flag;
		
		if(isLock)
		{
			NGUITools.SetActive(m_go_Lock,true);
			NGUITools.SetActive(m_go_LockSprite,true);
			
			//如果是3D、锁上
			if(m_go_3D!=null)
			{
				NGUITools.SetActive(m_go_3D,true);
				NGUITools.SetActive(m_go_LockIcon,false);
				//模型动画
				m_animationManager.Play(true);
			}
			else
			{
				NGUITools.SetActive(m_go_LockIcon,true);
			}
			
			m_spr_LockIcon.spriteName = "role_0" + myinfo.iType.ToString() + "_lock";
		}
		else
		{
			//没有3D图片的
			if(m_go_3D == null)
			{
				NGUITools.SetActive(m_go_RoleIcon,true);
				m_spr_RoleIcon.spriteName = "role_0" + myinfo.iType.ToString();
				m_spr_RoleIcon.MakePixelPerfect();
				NGUITools.SetActive(m_go_3D,false);
			}
			else
			{
				NGUITools.SetActive(m_go_RoleIcon, false);
				NGUITools.SetActive(m_go_3D, true);
				m_animationManager.Play(false);
			}
			NGUITools.SetActive(m_go_Lock, false);
		}
	}

    public void StopAnimation()
    {
        // Null-checked because a slot may have no model, or a model without a
        // RoleAnimationManager.
        if (m_animationManager != null)
        {
            m_animationManager.Stop();
        }
    }

    public void PlayAnimation()
    {
        if (m_animationManager != null)
        {
            m_animationManager.Play();
        }
    }
	
	// Update is called once per frame
	void Update () 
	{
		if(isPlayRotation)
		{
			PlayRotation();
		}
	}
}
