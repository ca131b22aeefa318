/*
 * Runs the player's legacy Animation component as a per-frame state machine. Start makes Relax1
 * the current state, and Update calls whichever method the animationState delegate holds. Each
 * state method plays a clip and then picks the next state. It moves on once the clip's
 * normalizedTime passes a threshold, once the CharacterController reports grounded, or by
 * forwarding to the matching method for PlayerController.instance.characterState (Normal, Car,
 * Magnet, ShowSuperMan, GoldMicroPhone). Outside code starts a move by assigning animationState,
 * and the methods also set PlayerController's isSlide flag and AudioController's run-audio flags
 * along the way.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAnimationManager : MonoBehaviour {

	private PlayerController controller;
	/// <summary>
	/// Assigned in Start, so it stays null until this component has started.
	/// </summary>
	public static PlayerAnimationManager instance;

	/// <summary>
	/// Pairs a clip with a playback speed multiplier. Methods look clips up by name, so every set
	/// that a reachable state uses needs a clip assigned. speedAnimation only takes effect in the
	/// methods that read it, such as Run, TurnLeft and WithGirlIn.
	/// </summary>
	[System.Serializable]
	public class AnimationSet {
		public AnimationClip animation = null;
		public float speedAnimation = 1f;
	}

	public AnimationSet run,
						turnLeft,
						turnRight,
						jumpUp,
						jumpUp2,
						jumpLoop,
						jumpDown,
						roll,
						dead,
						slide,
						downloop,
						hit,
						relax1,
						relax2,
						relax3,
						relax4,
						relax5,
						citie_run,
						citie_jump_up,
						citie_jump_loop,
						citie_jump_down,
						citie_jump_left,
						citie_jump_right,
						citie_down,
						citie_down_loop,
						citie_hit,
						run_car,
						run_car_left,
						run_car_right,
						run_car_up,
						run_car_loop,
						run_car_down,
						run_car_int,
						relive,

						zr_supermanUp,
						zr_supermanLoop,
						zr_supermanRight,
						zr_supermanLeft,
						goldMicroPhone,
						skillJumpLoop,
						heightJump,
						withGirlIn,
						withGirlRun,
						rideYak;

	/// <summary>
	/// Car-mode clip variants indexed by car type: iType 1 uses index 0, iType 2 or any close-up
	/// shot uses index 1, iType 3 uses index 2 and iType 4 uses index 3. Each list needs four
	/// entries to serve all four types.
	/// </summary>
	public List<AnimationSet> car_int = new List<AnimationSet>();
	public List<AnimationSet> car_run = new List<AnimationSet>();
	public List<AnimationSet> car_left = new List<AnimationSet>();
	public List<AnimationSet> car_right = new List<AnimationSet>();
	public List<AnimationSet> car_up = new List<AnimationSet>();
	public List<AnimationSet> car_loop = new List<AnimationSet>();
	public List<AnimationSet> car_down = new List<AnimationSet>();

	/// <summary>
	/// Holds the playback speed computed this frame; Run, JumpDown and CitieRun overwrite it each
	/// time they run.
	/// </summary>
	private float speed_Run = 0;
	/// <summary>
	/// gameingSpeed captured once in Start, used as the baseline that later speeds are divided by.
	/// </summary>
	private float default_Speed_Run = 0;

	public delegate void AnimationHandle();
	/// <summary>
	/// Current state. Update invokes it once per frame, and state methods replace it to move on.
	/// </summary>
	public AnimationHandle animationState;

	void Start(){
		instance = this;
		// Needs a parent object carrying PlayerController; isSlide and m_characterController are
		// reached through this reference.
		controller = transform.parent.GetComponent< PlayerController >();

		// Read through PlayerController.instance, so that static must already be set when this
		// Start runs.
		default_Speed_Run = PlayerController.instance.gameingSpeed;
		animationState = Relax1;
	}

	void Update(){
		if(animationState != null)
		{
			animationState();
		}
	}

	public void ZR_supermanUp(){
		animation.Play(zr_supermanUp.animation.name);
		// normalizedTime runs from 0 to 1 over one pass of the clip, so 0.9 hands over while the
		// last tenth is still playing.
		if(animation[zr_supermanUp.animation.name].normalizedTime > 0.9f) 
		{
			animationState = ZR_supermanLoop;
		}else
		{
			animationState = ZR_supermanUp;
		}
		// Both flags are cleared on every frame of each superman state, so neither run sound stays
		// flagged.
		AudioController.instance.m_isPlayRunAudioClip = false;
		AudioController.instance.m_isPlayCarRunAudioClip = false;
	}

	/// <summary>
	/// Reassigns itself, so it repeats until something else changes animationState.
	/// </summary>
	public void ZR_supermanLoop(){
		animation.Play(zr_supermanLoop.animation.name);
		animationState = ZR_supermanLoop;
		AudioController.instance.m_isPlayRunAudioClip = false;
		AudioController.instance.m_isPlayCarRunAudioClip = false;
	}

	/// <summary>
	/// Same shape as ZR_supermanUp: after 90% of the right-lean clip it returns to ZR_supermanLoop.
	/// TurnRight reaches it in ShowSuperMan.
	/// </summary>
	public void ZR_supermanRight(){
		animation.Play(zr_supermanRight.animation.name);
		if(animation[zr_supermanRight.animation.name].normalizedTime > 0.9f) 
		{
			animationState = ZR_supermanLoop;
		}
		else
		{
			animationState = ZR_supermanRight;
		}	
		AudioController.instance.m_isPlayRunAudioClip = false;
		AudioController.instance.m_isPlayCarRunAudioClip = false;

	}

	/// <summary>
	/// Left-lean mirror of ZR_supermanRight, reached from TurnLeft in ShowSuperMan.
	/// </summary>
	public void ZR_supermanLeft(){
		animation.Play(zr_supermanLeft.animation.name);
		if(animation[zr_supermanLeft.animation.name].normalizedTime > 0.9f) 
		{
			animationState = ZR_supermanLoop;
		}
		else
		{
			animationState = ZR_supermanLeft;
		}	
		AudioController.instance.m_isPlayRunAudioClip = false;
		AudioController.instance.m_isPlayCarRunAudioClip = false;
	}

	/// <summary>
	/// Loops its clip while characterState is GoldMicroPhone. Once the state changes it hands over
	/// to Run, which then forwards by the new characterState. The run-audio flag is set true on
	/// both paths.
	/// </summary>
	public void ShowGoldMicroPhone(){
		if(PlayerController.instance.characterState == CharacterState.GoldMicroPhone)
		{
			animation.Play(goldMicroPhone.animation.name);
			animationState = ShowGoldMicroPhone;

		}else
		{
			animationState = Run;
		}
		AudioController.instance.m_isPlayRunAudioClip = true;

		
	}

	/// <summary>
	/// Central dispatcher. In Normal it plays the run clip and keeps itself as the state, and in
	/// the other listed modes it forwards to that mode's equivalent. An unlisted characterState
	/// leaves animationState unchanged.
	/// </summary>
	public void Run(){

		if( PlayerController.instance.characterState == CharacterState.Normal)
		{

			animation.Play(run.animation.name);
			animationState = Run;
			
			// Scales clip speed with game speed relative to the Start baseline. Example: a
			// baseline of 10, a current speed of 15 and a speedAnimation of 1 give 1.5. A current
			// speed of 30 gives 3, which the next line caps to 2.
			speed_Run = PlayerController.instance.gameingSpeed/default_Speed_Run*run.speedAnimation;
			if(speed_Run > 2f) speed_Run = 2f;
			animation[run.animation.name].speed = speed_Run;
			
			PlayerController.instance.ShowRunEffect();

			AudioController.instance.m_isPlayCarRunAudioClip = false;
			AudioController.instance.m_isPlayRunAudioClip = true;

			// Reaching the run state ends any slide flagged by Slide or Downloop.
			controller.isSlide = false;


		}else if(PlayerController.instance.characterState == CharacterState.Car){
			// Switches to car audio and calls playCarRun on this forwarding frame; RoleCarRun
			// itself does not touch audio.
			animationState = RoleCarRun;
			AudioController.instance.m_isPlayRunAudioClip = false;
			AudioController.instance.m_isPlayCarRunAudioClip = true;
			AudioController.instance.playCarRun();

		}else if(PlayerController.instance.characterState == CharacterState.Magnet){
			animationState = CitieRun;
		}else if(PlayerController.instance.characterState == CharacterState.ShowSuperMan){
			// Called directly rather than assigned, so the superman rise starts on this same
			// frame.
			ZR_supermanUp();
		}else if(PlayerController.instance.characterState == CharacterState.GoldMicroPhone){
			ShowGoldMicroPhone();
		}
		
	}

	/// <summary>
	/// In Normal the jump-up clip plays, but animationState is not reassigned until 90% of the
	/// clip. The method therefore keeps running only while the delegate already points to it; past
	/// 90% it moves to JumpLoop. Other modes forward to their own jump state.
	/// </summary>
	public void Jump(){
		if( PlayerController.instance.characterState == CharacterState.Normal)
		{
			animation.Play(jumpUp.animation.name);
			if(animation[jumpUp.animation.name].normalizedTime > 0.9f)
			{
				animationState = JumpLoop;
			}
	
		}else if(PlayerController.instance.characterState == CharacterState.Car){
			animationState = RoleCarJump;

		}else if(PlayerController.instance.characterState == CharacterState.Magnet){
			animationState = CitieJump;
		}else if(PlayerController.instance.characterState == CharacterState.GoldMicroPhone){
			animationState = SkillJumpLoop;
		}

	}

	/// <summary>
	/// Like Jump, but a finished second-jump clip returns straight to Run rather than going through
	/// JumpLoop.
	/// </summary>
	public void Jump2(){
		if( PlayerController.instance.characterState == CharacterState.Normal)
		{
			animation.Play(jumpUp2.animation.name);
			if(animation[jumpUp2.animation.name].normalizedTime > 0.9f)
			{
				animationState = Run;
			}
			
		}else if(PlayerController.instance.characterState == CharacterState.Car){
			animationState = RoleCarJump;
			
		}else if(PlayerController.instance.characterState == CharacterState.Magnet){
			animationState = CitieJump;
		}else if(PlayerController.instance.characterState == CharacterState.GoldMicroPhone){
			animationState = SkillJumpLoop;
		}

		
	}

	public void HeightJump(){
		if( PlayerController.instance.characterState == CharacterState.Normal)
		{
			animation.Play(heightJump.animation.name);
			// Forces double speed every frame, ignoring heightJump.speedAnimation; the hand-over
			// waits for 95% of the clip.
			animation[heightJump.animation.name].speed = 2f;
			if(animation[heightJump.animation.name].normalizedTime > 0.95f) 
			{
				animationState = JumpLoop;
			}
			
		}else if(PlayerController.instance.characterState == CharacterState.Car){
			animationState = RoleCarJump;
			
		}else if(PlayerController.instance.characterState == CharacterState.Magnet){
			animationState = CitieJump;
		}
		else if(PlayerController.instance.characterState == CharacterState.GoldMicroPhone){
			animationState = SkillJumpLoop;
		}
	}

	/// <summary>
	/// Airborne state for GoldMicroPhone: it cross-fades to the loop clip and returns to
	/// ShowGoldMicroPhone on landing. Grounding comes from the first CharacterController found
	/// under the controller's object. Other modes forward to their own jump loop.
	/// </summary>
	public void SkillJumpLoop(){
		if(PlayerController.instance.characterState == CharacterState.GoldMicroPhone)
		{
			animation.CrossFade(skillJumpLoop.animation.name);
			if(controller.GetComponentInChildren<CharacterController>().isGrounded) 
			{
				animationState = ShowGoldMicroPhone;
			}
		}else if(PlayerController.instance.characterState == CharacterState.Normal){
			animationState = JumpLoop;
		}else if(PlayerController.instance.characterState == CharacterState.Car){
			animationState = RoleCarJumpLoop;
			
		}else if(PlayerController.instance.characterState == CharacterState.Magnet){
			animationState = CitieJumpLoop;
		}
	}

	/// <summary>
	/// Cross-fades so the switch from a jump or turn clip blends, and stays here until grounded,
	/// then moves to Run.
	/// </summary>
	public void JumpLoop(){
		if( PlayerController.instance.characterState == CharacterState.Normal)
		{
			animation.CrossFade(jumpLoop.animation.name);
			if(controller.GetComponentInChildren<CharacterController>().isGrounded) 
			{
				animationState = Run;
			}
			
		}else if(PlayerController.instance.characterState == CharacterState.Car){
			animationState = RoleCarJumpLoop;
			
		}else if(PlayerController.instance.characterState == CharacterState.Magnet){
			animationState = CitieJumpLoop;
		}else if(PlayerController.instance.characterState == CharacterState.GoldMicroPhone){
			animationState = SkillJumpLoop;
		}
	}

	/// <summary>
	/// Speed scales with game speed like Run, but here the ratio is not capped at 2. Car mode has
	/// no branch, so animationState is left as it was.
	/// </summary>
	public void JumpDown(){
		if( PlayerController.instance.characterState == CharacterState.Normal)
		{
			animation.Play(jumpDown.animation.name);
			animationState = JumpDown;

			speed_Run = PlayerController.instance.gameingSpeed/default_Speed_Run*jumpDown.speedAnimation;
			animation[jumpDown.animation.name].speed = speed_Run;
			if(animation[jumpDown.animation.name].normalizedTime > 0.9f) 
			{
				animationState = Run;
			}
		}else if(PlayerController.instance.characterState == CharacterState.Magnet){
			animationState = CitieSlide;
		}else if(PlayerController.instance.characterState == CharacterState.GoldMicroPhone){
			animationState = ShowGoldMicroPhone;
		}
	}

	
	/// <summary>
	/// Before 90% of the clip, animationState is untouched. After it, the grounded check picks Run
	/// or JumpLoop, so a turn made in the air resumes falling. Clip speed comes from
	/// turnLeft.speedAnimation, not from game speed.
	/// </summary>
	public void TurnLeft(){
		if( PlayerController.instance.characterState == CharacterState.Normal)
		{
			animation.Play(turnLeft.animation.name);
			animation[turnLeft.animation.name].speed = turnLeft.speedAnimation;
			if(animation[turnLeft.animation.name].normalizedTime > 0.9f) 
			{
				if(controller.m_characterController.isGrounded)
				{
					animationState = Run;
				}
				else
				{
					animationState = JumpLoop;
				}
			}
		}else if(PlayerController.instance.characterState == CharacterState.Car){
			animationState = RoleCarTurnLeft;
			
		}else if(PlayerController.instance.characterState == CharacterState.Magnet){
			animationState = CitieTurnLeft;
		}
		else if(PlayerController.instance.characterState == CharacterState.ShowSuperMan){
			animationState = ZR_supermanLeft;
		}else if(PlayerController.instance.characterState == CharacterState.GoldMicroPhone){
			animationState = SkillJumpLoop;
		}
	}
	/// <summary>
	/// Mirror of TurnLeft, using the right-turn clip and ZR_supermanRight.
	/// </summary>
	public void TurnRight(){

		if( PlayerController.instance.characterState == CharacterState.Normal)
		{
			animation.Play(turnRight.animation.name);
			animation[turnRight.animation.name].speed = turnRight.speedAnimation;
			if(animation[turnRight.animation.name].normalizedTime > 0.9f) 
			{
				if(controller.m_characterController.isGrounded)
				{
					animationState = Run;
				}
				else
				{
					animationState = JumpLoop;
				}
			}

		}else if(PlayerController.instance.characterState == CharacterState.Car){
			animationState = RoleCarTurnRight;
			
		}else if(PlayerController.instance.characterState == CharacterState.Magnet){
			animationState = CitieTurnRight;
		}
		else if(PlayerController.instance.characterState == CharacterState.ShowSuperMan){
			animationState = ZR_supermanRight;
		}else if(PlayerController.instance.characterState == CharacterState.GoldMicroPhone){
			animationState = SkillJumpLoop;
		}
	}
	
	/// <summary>
	/// Plays in every characterState. The Run or JumpLoop it hands to then forwards to the current
	/// mode's equivalent.
	/// </summary>
	public void Roll(){
		
		animation.Play(roll.animation.name);
		if(animation[roll.animation.name].normalizedTime > 0.9f) 
		{
			if(controller.m_characterController.isGrounded)
			{
				animationState = Run;
			}
			else
			{
				animationState = JumpLoop;
			}
		}
	}

	/// <summary>
	/// isSlide stays true while the clip is below 90% and is cleared on handing over to Run. The
	/// method does not reassign itself, so it repeats only while animationState already points
	/// here.
	/// </summary>
	public void Slide(){

		if( PlayerController.instance.characterState == CharacterState.Normal)
		{
			animation.Play(slide.animation.name);
			if(animation[slide.animation.name].normalizedTime > 0.9f)
			{
				controller.isSlide = false;
				
				animationState = Run;
			}else
			{
				controller.isSlide = true;
			}	
		}else if(PlayerController.instance.characterState == CharacterState.Magnet){
			animationState = CitieSlide;
		}
	}
	/// <summary>
	/// Same isSlide handling as Slide, but it reassigns itself, so it repeats even when reached
	/// through a direct call.
	/// </summary>
	public void Downloop(){
		if( PlayerController.instance.characterState == CharacterState.Normal)
		{
			animation.Play(downloop.animation.name);
			if(animation[downloop.animation.name].normalizedTime > 0.9f)
			{
				controller.isSlide = false;
				
				animationState = Run;
			}else
			{
				controller.isSlide = true;
				animationState = Downloop;
			}	
		}else if(PlayerController.instance.characterState == CharacterState.Magnet){
			animationState = CitieDownLoop;
		}
	}

	/// <summary>
	/// Returns to Run after 90% whatever the mode; Run then picks the mode-specific run.
	/// </summary>
	public void Hit(){
		animation.Play(hit.animation.name);
		if(animation[hit.animation.name].normalizedTime >  0.9f) 
		{
			animationState = Run;

		}else
		{
			animationState = Hit;
		}
	}

	/// <summary>
	/// Self-looping; it persists until outside code changes animationState.
	/// </summary>
	public void ReLiveEven(){
		animation.Play(relive.animation.name);
		animationState = ReLiveEven;
	}

	/// <summary>
	/// Initial state set by Start. Each RelaxN reassigns itself and loops until outside code picks
	/// another state.
	/// </summary>
	public void Relax1(){
		animation.Play(relax1.animation.name);
		animationState = Relax1;
	}
	public void Relax2(){
		animation.Play(relax2.animation.name);
		animationState = Relax2;
	}
	public void Relax3(){
		animation.Play(relax3.animation.name);
		animationState = Relax3;
	}
	public void Relax4(){
		animation.Play(relax4.animation.name);
		animationState = Relax4;
	}
	public void Relax5(){
		animation.Play(relax5.animation.name);
		animationState = Relax5;
	}

	/// <summary>
	/// Magnet-mode counterpart of Run: speed uses the same ratio without the cap. Other modes
	/// forward, with ShowSuperMan going straight to ZR_supermanLoop.
	/// </summary>
	public void CitieRun(){

		if( PlayerController.instance.characterState == CharacterState.Magnet)
		{

			animation.Play(citie_run.animation.name);
			animationState = CitieRun;
			
			speed_Run = PlayerController.instance.gameingSpeed/default_Speed_Run*citie_run.speedAnimation;
			animation[citie_run.animation.name].speed = speed_Run;
			
			PlayerController.instance.ShowRunEffect();

		}else if( PlayerController.instance.characterState == CharacterState.Normal)
		{
			animationState = Run;
		}else if( PlayerController.instance.characterState == CharacterState.Car){
			animationState = RoleCarRun;
		}else if(PlayerController.instance.characterState == CharacterState.ShowSuperMan){
			animationState = ZR_supermanLoop;
		}else if(PlayerController.instance.characterState == CharacterState.GoldMicroPhone){
			animationState = ShowGoldMicroPhone;
		}
		
	}
	
	/// <summary>
	/// No characterState check here; after 90% of the jump-up clip it moves to CitieJumpLoop.
	/// </summary>
	public void CitieJump(){
		animation.Play(citie_jump_up.animation.name);
		
		if(animation[citie_jump_up.animation.name].normalizedTime > 0.9f)
		{
			animationState = CitieJumpLoop;
		}
		
	}
	
	/// <summary>
	/// On landing it goes to Run, which in Magnet forwards again to CitieRun.
	/// </summary>
	public void CitieJumpLoop(){
		if( PlayerController.instance.characterState == CharacterState.Magnet)
		{
			animation.CrossFade(citie_jump_loop.animation.name);
			if(controller.GetComponentInChildren<CharacterController>().isGrounded) 
			{
				animationState = Run;
			}
			
		}else if(PlayerController.instance.characterState == CharacterState.Normal){
			animationState = JumpLoop;
		}else if(PlayerController.instance.characterState == CharacterState.Car){
			animationState = RoleCarJumpLoop;
		}
	}

	
	
	/// <summary>
	/// Falls back to the Normal-mode Run or JumpLoop, which forward to CitieRun or CitieJumpLoop
	/// while characterState is Magnet.
	/// </summary>
	public void CitieTurnLeft(){
		animation.Play(citie_jump_left.animation.name);
		animation[citie_jump_left.animation.name].speed = citie_jump_left.speedAnimation;
		if(animation[citie_jump_left.animation.name].normalizedTime > 0.9f) 
		{
			if(controller.m_characterController.isGrounded)
			{
				animationState = Run;
			}
			else
			{
				animationState = JumpLoop;
			}
		}
	}
	public void CitieTurnRight(){
		animation.Play(citie_jump_right.animation.name);
		animation[citie_jump_right.animation.name].speed = citie_jump_right.speedAnimation;
		if(animation[citie_jump_right.animation.name].normalizedTime > 0.9f) 
		{
			if(controller.m_characterController.isGrounded)
			{
				animationState = Run;
			}
			else
			{
				animationState = JumpLoop;
			}
		}
	}
	
	
	/// <summary>
	/// Same isSlide handling as Slide, with the magnet crouch clip.
	/// </summary>
	public void CitieSlide(){
		animation.Play(citie_down.animation.name);
		if(animation[citie_down.animation.name].normalizedTime > 0.9f)
		{
			controller.isSlide = false;
			animationState = Run;
		}else
		{
			controller.isSlide = true;
		}
	}
	public void CitieDownLoop(){
		animation.Play(citie_down_loop.animation.name);
		if(animation[citie_down_loop.animation.name].normalizedTime > 0.9f)
		{
			controller.isSlide = false;
			animationState = Run;
		}else
		{
			controller.isSlide = true;
		}
	}
	
	/// <summary>
	/// Returns to CitieRun rather than Run after 90% of the clip.
	/// </summary>
	public void CitieHit(){
		animation.Play(citie_hit.animation.name);
		if(animation[citie_hit.animation.name].normalizedTime >  0.9f) 
		{
			animationState = CitieRun;
			
		}else
		{
			animationState = CitieHit;
		}
	}

	/// <summary>
	/// Car-mode run: picks the clip by CommonData.now_car.iType and keeps itself as the state. With
	/// no current car nothing is played or reassigned.
	/// </summary>
	public void RoleCarRun(){

		if( PlayerController.instance.characterState == CharacterState.Car)
		{
			if(CommonData.now_car!=null)
			{
				// The close-up flag overrides iType 1, 3 and 4 because the iType 2 test also
				// accepts it; for example, an iType 3 car in close-up uses index 1. An iType
				// outside 1 to 4 plays nothing but still keeps RoleCarRun.
				if(CommonData.now_car.iType == 1&&!PlayerController.instance.isCloseUpShot)
				{
					animation.Play(car_run[0].animation.name);
				}
				else if(CommonData.now_car.iType == 2||PlayerController.instance.isCloseUpShot)
				{
					animation.Play(car_run[1].animation.name);
				}
				else if(CommonData.now_car.iType == 3)
				{
					animation.Play(car_run[2].animation.name);
					
				}else if(CommonData.now_car.iType == 4)
				{
					animation.Play(car_run[3].animation.name);
				}
				animationState = RoleCarRun;
				PlayerController.instance.ShowRunEffect();
			}
			
			
		}else if(PlayerController.instance.characterState == CharacterState.Normal)
		{
			animationState = Run;
		}
		else if(PlayerController.instance.characterState == CharacterState.Magnet)
		{
			animationState = CitieRun;
		}
	}
	
	/// <summary>
	/// Hands back to RoleCarRun once past 87% of the clip, and both the grounded and the airborne
	/// branch choose RoleCarRun. No characterState check is made, and with no current car nothing
	/// happens.
	/// </summary>
	public void RoleCarTurnLeft(){

		if(CommonData.now_car!=null)
		{
			if(CommonData.now_car.iType == 1&&!PlayerController.instance.isCloseUpShot)
			{
				animation.Play(car_left[0].animation.name);
				if(animation[car_left[0].animation.name].normalizedTime > 0.87f) 
				{
					if(controller.m_characterController.isGrounded)
					{
						animationState = RoleCarRun;
					}
					else
					{
						animationState = RoleCarRun;
					}
				}
			}else if(CommonData.now_car.iType == 2||PlayerController.instance.isCloseUpShot)
			{
				animation.Play(car_left[1].animation.name);
				if(animation[car_left[1].animation.name].normalizedTime > 0.87f) 
				{
					if(controller.m_characterController.isGrounded)
					{
						animationState = RoleCarRun;
					}
					else
					{
						animationState = RoleCarRun;
					}
				}
			}else if(CommonData.now_car.iType == 3)
			{
				animation.Play(car_left[2].animation.name);
				if(animation[car_left[2].animation.name].normalizedTime > 0.87f) 
				{
					if(controller.m_characterController.isGrounded)
					{
						animationState = RoleCarRun;
					}
					else
					{
						animationState = RoleCarRun;
					}
				}
				
			}else if(CommonData.now_car.iType == 4)
			{
				animation.Play(car_left[3].animation.name);
				if(animation[car_left[3].animation.name].normalizedTime > 0.87f) 
				{
					if(controller.m_characterController.isGrounded)
					{
						animationState = RoleCarRun;
					}
					else
					{
						animationState = RoleCarRun;
					}
				}
			}
		}
		
		
	}
	/// <summary>
	/// Mirror of RoleCarTurnLeft, using the car_right clips.
	/// </summary>
	public void RoleCarTurnRight(){

		if(CommonData.now_car!=null)
		{
			if(CommonData.now_car.iType == 1&&!PlayerController.instance.isCloseUpShot)
			{
				animation.Play(car_right[0].animation.name);
				if(animation[car_right[0].animation.name].normalizedTime > 0.87f) 
				{
					if(controller.m_characterController.isGrounded)
					{
						animationState = RoleCarRun;
					}
					else
					{
						animationState = RoleCarRun;
					}
				}
			}else if(CommonData.now_car.iType == 2||PlayerController.instance.isCloseUpShot)
			{
				animation.Play(car_right[1].animation.name);
				if(animation[car_right[1].animation.name].normalizedTime > 0.87f) 
				{
					if(controller.m_characterController.isGrounded)
					{
						animationState = RoleCarRun;
					}
					else
					{
						animationState = RoleCarRun;
					}
				}
			}else if(CommonData.now_car.iType == 3)
			{
				animation.Play(car_right[2].animation.name);
				if(animation[car_right[2].animation.name].normalizedTime > 0.87f) 
				{
					if(controller.m_characterController.isGrounded)
					{
						animationState = RoleCarRun;
					}
					else
					{
						animationState = RoleCarRun;
					}
				}
				
			}else if(CommonData.now_car.iType == 4)
			{
				animation.Play(car_right[3].animation.name);
				if(animation[car_right[3].animation.name].normalizedTime > 0.87f) 
				{
					if(controller.m_characterController.isGrounded)
					{
						animationState = RoleCarRun;
					}
					else
					{
						animationState = RoleCarRun;
					}
				}
			}
		}
		
		
		
		
	}
	
	/// <summary>
	/// Same clip selection as RoleCarRun. The iType 2 or close-up variant hands over at 20% of its
	/// clip, the others at 90%.
	/// </summary>
	public void RoleCarJump(){

		if(CommonData.now_car!=null)
		{
			if(CommonData.now_car.iType == 1&&!PlayerController.instance.isCloseUpShot)
			{
				animation.Play(car_up[0].animation.name);
				if(animation[car_up[0].animation.name].normalizedTime > 0.9f)
				{
					animationState = RoleCarRun;
				}
			}else if(CommonData.now_car.iType == 2||PlayerController.instance.isCloseUpShot)
			{
				animation.Play(car_up[1].animation.name);
				if(animation[car_up[1].animation.name].normalizedTime > 0.2f)
				{
					animationState = RoleCarRun;
				}
			}else if(CommonData.now_car.iType == 3)
			{
				animation.Play(car_up[2].animation.name);
				if(animation[car_up[2].animation.name].normalizedTime > 0.9f)
				{
					animationState = RoleCarRun;
				}
				
			}else if(CommonData.now_car.iType == 4)
			{
				animation.Play(car_up[3].animation.name);
				if(animation[car_up[3].animation.name].normalizedTime > 0.9f)
				{
					animationState = RoleCarRun;
				}
			}
		}
		
		
	}
	
	/// <summary>
	/// In Car mode it returns to RoleCarRun after 90% of the loop clip; in Normal or Magnet it
	/// forwards to that mode's jump loop.
	/// </summary>
	public void RoleCarJumpLoop(){

		if( PlayerController.instance.characterState == CharacterState.Car)
		{
			if(CommonData.now_car!=null)
			{
				if(CommonData.now_car.iType == 1&&!PlayerController.instance.isCloseUpShot)
				{
					animation.Play(car_loop[0].animation.name);
					if(animation[car_loop[0].animation.name].normalizedTime > 0.9f)
					{
						animationState = RoleCarRun;
					}
				}else if(CommonData.now_car.iType == 2||PlayerController.instance.isCloseUpShot)
				{
					animation.Play(car_loop[1].animation.name);
					if(animation[car_loop[1].animation.name].normalizedTime > 0.9f)
					{
						animationState = RoleCarRun;
					}
				}else if(CommonData.now_car.iType == 3)
				{
					animation.Play(car_loop[2].animation.name);
					if(animation[car_loop[2].animation.name].normalizedTime > 0.9f)
					{
						animationState = RoleCarRun;
					}
					
				}else if(CommonData.now_car.iType == 4)
				{
					animation.Play(car_loop[3].animation.name);
					if(animation[car_loop[3].animation.name].normalizedTime > 0.9f)
					{
						animationState = RoleCarRun;
					}
				}
			}
			
		}else if(PlayerController.instance.characterState == CharacterState.Normal)
		{
			animationState = JumpLoop;
			
		}
		else if(PlayerController.instance.characterState == CharacterState.Magnet)
		{
			animationState = CitieJumpLoop; 
		}
		
	}
	
	/// <summary>
	/// Plays the car crouch clip and returns to RoleCarRun on the first grounded frame; the
	/// grounding check runs even when no car is set.
	/// </summary>
	public void RoleCarDown(){

		if(CommonData.now_car!=null)
		{
			if(CommonData.now_car.iType == 1&&!PlayerController.instance.isCloseUpShot)
			{
				animation.Play(car_down[0].animation.name);
			}else if(CommonData.now_car.iType == 2||PlayerController.instance.isCloseUpShot)
			{
				animation.Play(car_down[1].animation.name);
			}else if(CommonData.now_car.iType == 3)
			{
				animation.Play(car_down[2].animation.name);
				
			}else if(CommonData.now_car.iType == 4)
			{
				animation.Play(car_down[3].animation.name);
			}
		}
		if(controller.GetComponentInChildren<CharacterController>().isGrounded) 
		{
			animationState = RoleCarRun;
		}
		
	}
	/// <summary>
	/// Car entry clip. The iType 2 or close-up variant waits for 98% before moving to RoleCarRun,
	/// the others for 90%.
	/// </summary>
	public void RoleCarInt(){

		if(CommonData.now_car!=null)
		{
			if(CommonData.now_car.iType == 1&&!PlayerController.instance.isCloseUpShot)
			{
				animation.Play(car_int[0].animation.name);
				if(animation[car_int[0].animation.name].normalizedTime > 0.9f)
				{
					animationState = RoleCarRun;
				}
				
			}else if(CommonData.now_car.iType == 2||PlayerController.instance.isCloseUpShot)
			{
				animation.Play(car_int[1].animation.name);
				if(animation[car_int[1].animation.name].normalizedTime > 0.98f)
				{
					animationState = RoleCarRun;
				}
				
			}else if(CommonData.now_car.iType == 3)
			{
				animation.Play(car_int[2].animation.name);
				if(animation[car_int[2].animation.name].normalizedTime > 0.9f)
				{
					animationState = RoleCarRun;
				}
				
			}else if(CommonData.now_car.iType == 4)
			{
				animation.Play(car_int[3].animation.name);
				if(animation[car_int[3].animation.name].normalizedTime > 0.9f)
				{
					animationState = RoleCarRun;
				}
			}
		}
	}
	/// <summary>
	/// Leaves animationState as it is, so whichever state the delegate holds still runs on later
	/// frames.
	/// </summary>
	public void Dead(){
		animation.Play(dead.animation.name);	
	}

	/// <summary>
	/// Acts only in Car mode; otherwise nothing is played and animationState stays as it was. After
	/// 90% of the clip it moves to WithGirlRun.
	/// </summary>
	public void WithGirlIn(){
		if(PlayerController.instance.characterState == CharacterState.Car)
		{
			animation.Play(withGirlIn.animation.name);
			animation[withGirlIn.animation.name].speed = withGirlIn.speedAnimation;
			if(animation[withGirlIn.animation.name].normalizedTime > 0.9f)
			{
				animationState = WithGirlRun;
			}else
			{
				animationState = WithGirlIn;
			}
			
		}
	}

	/// <summary>
	/// Loops while in Car mode; this method sets no exit to any other state.
	/// </summary>
	public void WithGirlRun(){
		if(PlayerController.instance.characterState == CharacterState.Car)
		{
			animation.Play(withGirlRun.animation.name);
			animationState = WithGirlRun;
		}
	}
}
