/*
 * Plays a character's clips through the legacy Animation component as a small state machine: a
 * delegate holds the current state and Update calls it every frame while playing. Idle loops the
 * idle clip. After four seconds in idle, a random entry of specialAnimation plays until about 95%
 * done, and then idle resumes with its timer restarted. Play(true) keeps the character in idle.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleAnimationManager : MonoBehaviour 
{
	public delegate void AnimationHandle();
	
	[System.Serializable]
	public class AnimationSet
	{
		public AnimationClip animation = null;
		public float speedAnimation = 1;
	}
	
	public AnimationSet idle;
	public List<AnimationSet> specialAnimation = null;
	/// <summary>
	/// The current state, which Update runs once per frame; the code switches states by assigning
	/// Idle or RandomSpaceAnimation here.
	/// </summary>
	public AnimationHandle animationState = null;
	
	PlayerController controller = null;
	
	float m_lastIdleTime = 0;
	float m_nextSpecialTime = 0;
	
	AnimationSet randomAnim = null;
	
	bool isPlay = true;
	private bool isLock = false;
	
	void Start()
	{
		animationState = Idle;
		m_lastIdleTime = Time.time;
		m_nextSpecialTime = 4;
		Play();
	}
	
	void Update()
	{
		if (isPlay)
		{
			// 执行当前动画状态
			if (animationState != null)
			{
				animationState();
			}
			
			// Delegates compare by target and method, so a fresh Idle delegate equals the stored
			// one; if idle began at time 10, the check passes once Time.time exceeds 14.
			if (animationState == new AnimationHandle(Idle) && Time.time > m_lastIdleTime + m_nextSpecialTime)
			{
			    
				m_nextSpecialTime = 4;
				
				// 随机特殊动画
				if(isLock)
				{
					animationState = Idle;
				}
				else
				{
					if (specialAnimation.Count > 0)
	                {
    					randomAnim = specialAnimation[Random.Range(0, specialAnimation.Count)];
    					animationState = new AnimationHandle(RandomSpaceAnimation);
	                }
	                else
	                {
	                	animationState = new AnimationHandle(Idle);
	                }
				}
			}
		}
	}
	
	public void Idle()
	{
		IdleTime();
	}
	
	// 待机
	public void IdleTime()
	{
		animation.Play(idle.animation.name);
	}
	// 空闲动画
	public void RandomSpaceAnimation()
	{
		animation.Play(randomAnim.animation.name);
		
		if (animation[randomAnim.animation.name].normalizedTime > 0.95f)
		{
			// 静帧
			animationState = new AnimationHandle(Idle);
			m_lastIdleTime = Time.time;
		}
	}
	
	// 动画播放
	public void Play()
	{
		isPlay = true;
	}
	
	public void Play(bool block)
	{
		isPlay = true;
		isLock = block;
	}
	// 动画停止
	public void Stop()
	{
		isPlay = false;
	}

}
