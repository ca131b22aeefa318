/*
 * Plays the game's background music and sound effects from one persistent object that is reached
 * through a lazily created singleton. Clips are loaded with Resources.Load the first time each is
 * requested and then cached in fields. Looped music and the running, car and bullet loops each get
 * their own AudioSource, while short effects share one source through PlayOneShot. Two public
 * switches gate playback, and several effect methods drop repeats that arrive within a short
 * interval of the last call.
 */
using UnityEngine;

public class AudioController : LGBaseMonoBehaviour
{
	/// <summary>
	/// Set by LGAwake or by the instance getter; the getter only searches the scene while this is
	/// null.
	/// </summary>
	private static AudioController m_instance;

	/// <summary>
	/// Read by the music methods: when false they still assign and loop the clip but stop the
	/// source instead of playing it.
	/// </summary>
	public bool m_backgroundMusicSwitch = true;

	/// <summary>
	/// Gates every effect and loop; several effect methods respond to false by stopping everything
	/// on the shared effect source.
	/// </summary>
	public bool m_soundEffectSwitch = true;

	/// <summary>
	/// The five sources are created and assigned in LGAwake, which replaces anything set in the
	/// Inspector; this one carries only background music.
	/// </summary>
	public AudioSource m_audioSource;

	public AudioSource m_effectAudioSource;

	public AudioSource m_RoleAudioSource;

	public AudioSource m_CarAudioSource;

	public AudioSource m_CarBulletSource;

	/// <summary>
	/// Must be true for PlayRun to start the looping run clip on m_RoleAudioSource.
	/// </summary>
	public bool m_isPlayRunAudioClip;

	/// <summary>
	/// Chooses whether playCarRun plays or stops m_CarAudioSource once the switch is on.
	/// </summary>
	public bool m_isPlayCarRunAudioClip;

	public bool m_isplayCarBulletClip;

	/// <summary>
	/// Clip fields stay null until the matching Play method first runs and caches the loaded clip.
	/// </summary>
	private AudioClip m_startBackgroundMusic;

	private AudioClip m_menuBackgroundMusic;

	private AudioClip m_GameBackgroundMusic;

	private AudioClip m_openView;

	private AudioClip m_death;

	private AudioClip m_resultView;

	private AudioClip m_hit;

	/// <summary>
	/// Each LastTime field holds the Time.time of an earlier call and drives that effect's repeat
	/// filter.
	/// </summary>
	private float m_hitLastTime;

	private AudioClip m_getCoin;

	private float m_getCoinLastTime;

	private AudioClip m_getCoinMagnet;

	private float m_getCoinMagnetLastTime;

	private AudioClip m_jump;

	private float m_jumpLastTime;

	private AudioClip m_moveSide;

	private float m_moveSideLastTime;

	private AudioClip m_resurrection;

	private AudioClip m_timeOver;

	private AudioClip m_difficultyUp;

	private AudioClip m_getItem;

	private float m_getItemLastTime;

	private AudioClip m_getScoreItem;

	private float m_getScoreItemLastTime;

	private AudioClip m_recovery;

	private AudioClip m_addSpeed;

	private AudioClip m_openRewardBox;

	private AudioClip m_pause;

	private AudioClip m_countdown;

	private AudioClip m_down;

	private AudioClip m_run;

	private AudioClip m_startmusic;

	private AudioClip m_car;

	private AudioClip m_camel;

	private AudioClip m_moveCar;

	private float m_moveCarLastTime;

	private AudioClip m_CarRun;
	private int m_CarRunType;	// the car type m_CarRun was loaded for

	private AudioClip m_upgrade;

	private AudioClip m_CarGetOn;

	private AudioClip m_CarGetOff;

	private AudioClip m_AddSpeedClip;

	private AudioClip m_Bullet;

	private AudioClip m_Carjump;

	private AudioClip m_ProtectBreak;

	private AudioClip m_JumpHeight;

	private AudioClip m_JumpDown;

	private AudioClip m_leftFeet;

	private float m_leftFeetLastTime;

	private AudioClip m_rightFeet;

	private float m_rightFeetLastTime;

	/// <summary>
	/// Returns the existing controller, or else finds or creates a GameObject named "_Helper" and
	/// adds the component to it, so callers never need to place one in the scene.
	/// </summary>
	public static AudioController instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject helper = GameObject.Find("_Helper");
				if (helper == null)
				{
					helper = new GameObject();
					helper.name = "_Helper";
					m_instance = helper.AddComponent<AudioController>();
				}
				else
				{
					// A "_Helper" object may already exist without this component, so the
					// controller is added only when GetComponent finds none.
					m_instance = helper.GetComponent<AudioController>();
					if (m_instance == null)
					{
						m_instance = helper.AddComponent<AudioController>();
					}
				}
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Registers this component as the singleton and gives it five separate AudioSources, so the
	/// music, effect and looping sounds never take over each other's clip.
	/// </summary>
	protected override void LGAwake()
	{
		m_instance = this;
		// Keeps the object, and so all five sources and the cached clips, alive across scene
		// loads.
		Object.DontDestroyOnLoad(base.gameObject);
		m_audioSource = base.gameObject.AddComponent<AudioSource>();
		m_effectAudioSource = base.gameObject.AddComponent<AudioSource>();
		m_RoleAudioSource = base.gameObject.AddComponent<AudioSource>();
		m_CarAudioSource = base.gameObject.AddComponent<AudioSource>();
		m_CarBulletSource = base.gameObject.AddComponent<AudioSource>();
		base.LGAwake();
	}

	/// <summary>
	/// Starts the looping start-screen track; the menu and game variants below differ only in the
	/// clip, and all three share m_audioSource, so each replaces whatever track was set before.
	/// </summary>
	public void PlayStartBackgroundMusic()
	{
		if (m_startBackgroundMusic == null)
		{
			m_startBackgroundMusic = Resources.Load("Audio/background1") as AudioClip;
		}
		m_audioSource.clip = m_startBackgroundMusic;
		m_audioSource.loop = true;
		if (m_backgroundMusicSwitch)
		{
			m_audioSource.Play();
		}
		else
		{
			m_audioSource.Stop();
		}
	}

	public void PlayMenuBackgroundMusic()
	{
		if (m_menuBackgroundMusic == null)
		{
			m_menuBackgroundMusic = Resources.Load("Audio/background2") as AudioClip;
		}
		m_audioSource.clip = m_menuBackgroundMusic;
		m_audioSource.loop = true;
		if (m_backgroundMusicSwitch)
		{
			m_audioSource.Play();
		}
		else
		{
			m_audioSource.Stop();
		}
	}

	public void PlayGameBackgroundMusic()
	{
		if (m_GameBackgroundMusic == null)
		{
			m_GameBackgroundMusic = Resources.Load("Audio/background3") as AudioClip;
		}
		m_audioSource.clip = m_GameBackgroundMusic;
		m_audioSource.loop = true;
		if (m_backgroundMusicSwitch)
		{
			m_audioSource.Play();
		}
		else
		{
			m_audioSource.Stop();
		}
	}

	/// <summary>
	/// Stops the music source only if it is playing, leaving its clip assigned for a later Play.
	/// </summary>
	public void StopBackgroundMusic()
	{
		if (m_audioSource.isPlaying)
		{
			m_audioSource.Stop();
		}
	}

	/// <summary>
	/// PlayOneShot lets overlapping effects share one source; when the switch is off, Stop cuts
	/// every one-shot still sounding on it.
	/// </summary>
	public void PlayOpenView()
	{
		if (m_soundEffectSwitch)
		{
			if (m_openView == null)
			{
				m_openView = Resources.Load("Audio/openView") as AudioClip;
			}
			m_effectAudioSource.PlayOneShot(m_openView);
		}
		else
		{
			m_effectAudioSource.Stop();
		}
	}

	public void PlayDeath()
	{
		if (m_soundEffectSwitch)
		{
			if (m_death == null)
			{
				m_death = Resources.Load("Audio/death") as AudioClip;
			}
			m_effectAudioSource.PlayOneShot(m_death);
		}
		else
		{
			m_effectAudioSource.Stop();
		}
	}

	public void PlayResultView()
	{
		if (m_soundEffectSwitch)
		{
			if (m_resultView == null)
			{
				m_resultView = Resources.Load("Audio/result") as AudioClip;
			}
			m_effectAudioSource.PlayOneShot(m_resultView);
		}
		else
		{
			m_effectAudioSource.Stop();
		}
	}

	/// <summary>
	/// The timestamp is refreshed on every call, even a dropped one, so a burst of calls stays
	/// silent until a gap of more than 0.05 s. With calls at 1.00, 1.03 and 1.06 s, only 1.00
	/// plays, because each later gap is 0.03 s.
	/// </summary>
	public void PlayHit()
	{
		if (m_soundEffectSwitch)
		{
			if (m_hit == null)
			{
				m_hit = Resources.Load("Audio/hit") as AudioClip;
			}
			if (Time.time - m_hitLastTime > 0.05f)
			{
				m_effectAudioSource.PlayOneShot(m_hit);
			}
			m_hitLastTime = Time.time;
		}
		else
		{
			m_effectAudioSource.Stop();
		}
	}

	/// <summary>
	/// Unlike PlayHit, the timestamp moves only when the clip plays. With calls at 1.00, 1.03 and
	/// 1.06 s, 1.00 and 1.06 play, because 1.06 is 0.06 s after the last played call.
	/// </summary>
	public void PlayGetCoin()
	{
		if (m_soundEffectSwitch)
		{
			if (m_getCoin == null)
			{
				m_getCoin = Resources.Load("Audio/getCoin") as AudioClip;
			}
			if (Time.time - m_getCoinLastTime > 0.05f)
			{
				m_effectAudioSource.PlayOneShot(m_getCoin);
				m_getCoinLastTime = Time.time;
			}
		}
		else
		{
			m_effectAudioSource.Stop();
		}
	}

	public void PlayGetCoinMagnet()
	{
		if (m_soundEffectSwitch)
		{
			if (m_getCoinMagnet == null)
			{
				m_getCoinMagnet = Resources.Load("Audio/getCoinMagnet") as AudioClip;
			}
			// The magnet pickup uses a longer 0.5 s interval, so rapid collection plays this clip
			// at most about twice a second.
			if (Time.time - m_getCoinMagnetLastTime > 0.5f)
			{
				m_effectAudioSource.PlayOneShot(m_getCoinMagnet);
				m_getCoinMagnetLastTime = Time.time;
			}
		}
		else
		{
			m_effectAudioSource.Stop();
		}
	}

	public void PlayJump()
	{
		if (m_soundEffectSwitch)
		{
			if (m_jump == null)
			{
				m_jump = Resources.Load("Audio/jump") as AudioClip;
			}
			if (Time.time - m_jumpLastTime > 0.05f)
			{
				m_effectAudioSource.PlayOneShot(m_jump);
			}
			m_jumpLastTime = Time.time;
		}
		else
		{
			m_effectAudioSource.Stop();
		}
	}

	public void PlayMoveSide()
	{
		if (m_soundEffectSwitch)
		{
			if (m_moveSide == null)
			{
				m_moveSide = Resources.Load("Audio/moveSide") as AudioClip;
			}
			if (Time.time - m_moveSideLastTime > 0.05f)
			{
				m_effectAudioSource.PlayOneShot(m_moveSide);
			}
			m_moveSideLastTime = Time.time;
		}
		else
		{
			m_effectAudioSource.Stop();
		}
	}

	public void PlayResurrection()
	{
		if (m_soundEffectSwitch)
		{
			if (m_resurrection == null)
			{
				m_resurrection = Resources.Load("Audio/resurrection") as AudioClip;
			}
			m_effectAudioSource.PlayOneShot(m_resurrection);
		}
		else
		{
			m_effectAudioSource.Stop();
		}
	}

	public void PlayTimeOver()
	{
		if (m_soundEffectSwitch)
		{
			if (m_timeOver == null)
			{
				m_timeOver = Resources.Load("Audio/timeOver") as AudioClip;
			}
			m_effectAudioSource.PlayOneShot(m_timeOver);
		}
		else
		{
			m_effectAudioSource.Stop();
		}
	}

	/// <summary>
	/// This group loads the clip even when effects are off, and when off it simply plays nothing
	/// instead of stopping the effect source.
	/// </summary>
	public void PlayDifficultyUp()
	{
		if (m_difficultyUp == null)
		{
			m_difficultyUp = Resources.Load("Audio/difficultyUp") as AudioClip;
		}
		if (m_soundEffectSwitch)
		{
			m_effectAudioSource.PlayOneShot(m_difficultyUp);
		}
	}

	public void PlayGetItem()
	{
		if (m_getItem == null)
		{
			m_getItem = Resources.Load("Audio/getItem") as AudioClip;
		}
		// Both the switch and the 0.05 s gap must hold, and the timestamp updates only on a played
		// call.
		if (m_soundEffectSwitch && Time.time - m_getItemLastTime > 0.05f)
		{
			m_effectAudioSource.PlayOneShot(m_getItem);
			m_getItemLastTime = Time.time;
		}
	}

	public void PlayGetScoreItem()
	{
		if (m_getScoreItem == null)
		{
			m_getScoreItem = Resources.Load("Audio/getScoreItem") as AudioClip;
		}
		if (m_soundEffectSwitch && Time.time - m_getScoreItemLastTime > 0.05f)
		{
			m_effectAudioSource.PlayOneShot(m_getScoreItem);
			m_getScoreItemLastTime = Time.time;
		}
	}

	public void PlayRecovery()
	{
		if (m_recovery == null)
		{
			m_recovery = Resources.Load("Audio/recovery") as AudioClip;
		}
		if (m_soundEffectSwitch)
		{
			m_effectAudioSource.PlayOneShot(m_recovery);
		}
	}

	public void PlayAddSpeed()
	{
		if (m_addSpeed == null)
		{
			m_addSpeed = Resources.Load("Audio/AddSpeed") as AudioClip;
		}
		if (m_soundEffectSwitch)
		{
			m_effectAudioSource.PlayOneShot(m_addSpeed);
		}
	}

	public void PlayOpenRewardBox()
	{
		if (m_openRewardBox == null)
		{
			m_openRewardBox = Resources.Load("Audio/recovery") as AudioClip;
		}
		if (m_soundEffectSwitch)
		{
			m_effectAudioSource.PlayOneShot(m_openRewardBox);
		}
	}

	public void PlayPause()
	{
		if (m_pause == null)
		{
			m_pause = Resources.Load("Audio/pause") as AudioClip;
		}
		if (m_soundEffectSwitch)
		{
			m_effectAudioSource.PlayOneShot(m_pause);
		}
	}

	public void PlayCountDown()
	{
		if (m_countdown == null)
		{
			m_countdown = Resources.Load("Audio/countdown") as AudioClip;
		}
		if (m_soundEffectSwitch)
		{
			m_effectAudioSource.PlayOneShot(m_countdown);
		}
	}

	public void PlayDown()
	{
		if (m_down == null)
		{
			m_down = Resources.Load("Audio/down") as AudioClip;
		}
		if (m_soundEffectSwitch)
		{
			m_effectAudioSource.PlayOneShot(m_down);
		}
	}

	/// <summary>
	/// Loops the run clip on the role source, not as a one-shot.
	/// </summary>
	public void PlayRun()
	{
		if (m_run == null)
		{
			m_run = Resources.Load("Audio/run") as AudioClip;
		}
		// Returns when effects are off, the run flag is false, or the player's character
		// controller is not grounded; in those cases the role source keeps whatever state it
		// already had.
		if (!m_soundEffectSwitch || !m_isPlayRunAudioClip || !PlayerController.instance.m_characterController.isGrounded)
		{
			return;
		}
		m_RoleAudioSource.loop = true;
		m_RoleAudioSource.clip = m_run;
		if (m_isPlayRunAudioClip)
		{
			m_RoleAudioSource.Play();
		}
		else
		{
			m_RoleAudioSource.Stop();
		}
	}

	public void PlayStart()
	{
		if (m_startmusic == null)
		{
			m_startmusic = Resources.Load("Audio/StartMusic") as AudioClip;
		}
		if (m_soundEffectSwitch)
		{
			m_effectAudioSource.PlayOneShot(m_startmusic);
		}
	}

	public void PlayCar()
	{
		if (m_car == null)
		{
			m_car = Resources.Load("Audio/car") as AudioClip;
		}
		if (m_soundEffectSwitch)
		{
			m_effectAudioSource.PlayOneShot(m_car);
		}
	}

	public void PlayCamel()
	{
		if (m_camel == null)
		{
			m_camel = Resources.Load("Audio/camel") as AudioClip;
		}
		if (m_soundEffectSwitch)
		{
			m_effectAudioSource.PlayOneShot(m_camel);
		}
	}

	public void PlayMoveCar()
	{
		if (m_soundEffectSwitch)
		{
			if (m_moveCar == null)
			{
				m_moveCar = Resources.Load("Audio/carMoveLR") as AudioClip;
			}
			if (Time.time - m_moveCarLastTime > 0.05f)
			{
				m_effectAudioSource.PlayOneShot(m_moveCar);
			}
			m_moveCarLastTime = Time.time;
		}
		else
		{
			m_effectAudioSource.Stop();
		}
	}

	/// <summary>
	/// Loops the running sound for the current car on its own source, picking the clip by
	/// CommonData.now_car.iType.
	/// </summary>
	public void playCarRun()
	{
		// The clip is reloaded only when none is cached or the car type differs from the type it
		// was loaded for, so repeated calls for the same car skip Resources.Load.
		if (m_CarRun == null || m_CarRunType != CommonData.now_car.iType)
		{
			m_CarRunType = CommonData.now_car.iType;
			if (CommonData.now_car.iType == 1)
			{
				m_CarRun = Resources.Load("Audio/carRun") as AudioClip;
			}
			else if (CommonData.now_car.iType == 2)
			{
				m_CarRun = Resources.Load("Audio/carRun2") as AudioClip;
			}
			else if (CommonData.now_car.iType == 3)
			{
				// Types 3 and 4 both use the Bullet clip. For any type outside 1 to 4, the type is
				// recorded but the previous clip, or null, stays in place.
				m_CarRun = Resources.Load("Audio/Bullet") as AudioClip;
			}
			else if (CommonData.now_car.iType == 4)
			{
				m_CarRun = Resources.Load("Audio/Bullet") as AudioClip;
			}
		}
		// The clip and loop are set even with effects off; the source is started or stopped only
		// when the switch is on.
		m_CarAudioSource.clip = m_CarRun;
		m_CarAudioSource.loop = true;
		if (m_soundEffectSwitch)
		{
			if (m_isPlayCarRunAudioClip)
			{
				m_CarAudioSource.Play();
			}
			else
			{
				m_CarAudioSource.Stop();
			}
		}
	}

	public void PlayUpgrade()
	{
		if (m_upgrade == null)
		{
			m_upgrade = Resources.Load("Audio/upgrade") as AudioClip;
		}
		if (m_soundEffectSwitch)
		{
			m_effectAudioSource.PlayOneShot(m_upgrade);
		}
	}

	/// <summary>
	/// Reapplies the music switch by restarting the start-screen track, or stopping it when music
	/// is off.
	/// </summary>
	public void ResetAllMusic()
	{
		PlayStartBackgroundMusic();
	}

	/// <summary>
	/// Reapplies the effect switch by playing the open-view clip, or stopping the effect source
	/// when effects are off.
	/// </summary>
	public void ResetAllSound()
	{
		PlayOpenView();
	}

	public void CarGetOn()
	{
		if (m_CarGetOn == null)
		{
			m_CarGetOn = Resources.Load("Audio/CarGetOn") as AudioClip;
		}
		if (m_soundEffectSwitch)
		{
			m_effectAudioSource.PlayOneShot(m_CarGetOn);
		}
	}

	public void CarGetOff()
	{
		if (m_CarGetOff == null)
		{
			m_CarGetOff = Resources.Load("Audio/CarGetOff") as AudioClip;
		}
		if (m_soundEffectSwitch)
		{
			m_effectAudioSource.PlayOneShot(m_CarGetOff);
		}
	}

	public void AddSpeedClip()
	{
		if (m_AddSpeedClip == null)
		{
			m_AddSpeedClip = Resources.Load("Audio/AddSpeedClip") as AudioClip;
		}
		if (m_soundEffectSwitch)
		{
			m_effectAudioSource.PlayOneShot(m_AddSpeedClip);
		}
	}

	/// <summary>
	/// Loops the Bullet clip on the dedicated bullet source, which keeps it separate from the car
	/// loop and the one-shot effects.
	/// </summary>
	public void PlayBulletClip()
	{
		if (m_Bullet == null)
		{
			m_Bullet = Resources.Load("Audio/Bullet") as AudioClip;
		}
		m_CarBulletSource.clip = m_Bullet;
		m_CarBulletSource.loop = true;
		if (m_soundEffectSwitch)
		{
			m_CarBulletSource.Play();
			Debug.Log("卡车发射子弹");
		}
	}

	public void PlayCarjump()
	{
		if (m_Carjump == null)
		{
			m_Carjump = Resources.Load("Audio/Carjump") as AudioClip;
		}
		if (m_soundEffectSwitch)
		{
			m_effectAudioSource.PlayOneShot(m_Carjump);
		}
	}

	public void PlayProtectBreak()
	{
		if (m_ProtectBreak == null)
		{
			m_ProtectBreak = Resources.Load("Audio/ProtectBreak") as AudioClip;
		}
		if (m_soundEffectSwitch)
		{
			m_effectAudioSource.PlayOneShot(m_ProtectBreak);
		}
	}

	public void PlayJumpHeight()
	{
		if (m_JumpHeight == null)
		{
			m_JumpHeight = Resources.Load("Audio/JumpHeight") as AudioClip;
		}
		if (m_soundEffectSwitch)
		{
			m_effectAudioSource.PlayOneShot(m_JumpHeight);
		}
	}

	public void PlayJumpDown()
	{
		if (m_JumpDown == null)
		{
			m_JumpDown = Resources.Load("Audio/JumpDown") as AudioClip;
		}
		if (m_soundEffectSwitch)
		{
			m_effectAudioSource.PlayOneShot(m_JumpDown);
		}
	}

	/// <summary>
	/// Restores game audio: the game track, then the loop that matches the current car while the
	/// player is in the Car state.
	/// </summary>
	public void OpenAllAudioAtGame()
	{
		PlayGameBackgroundMusic();
		// now_car is checked for null before iType is read. Type 1 gets the car run loop, type 2
		// the bullet loop, and any other type gets no loop here.
		if (CommonData.now_car != null && PlayerController.instance.characterState == CharacterState.Car)
		{
			if (CommonData.now_car.iType == 1)
			{
				playCarRun();
			}
			else if (CommonData.now_car.iType == 2)
			{
				PlayBulletClip();
			}
		}
	}

	/// <summary>
	/// Silences game audio. Music always stops, but the four effect and loop sources stop only
	/// while effects are on.
	/// </summary>
	public void CloseAllAudioAtGame()
	{
		m_audioSource.Stop();
		if (m_soundEffectSwitch)
		{
			m_CarBulletSource.Stop();
			m_CarAudioSource.Stop();
			m_RoleAudioSource.Stop();
			m_effectAudioSource.Stop();
		}
	}

	/// <summary>
	/// Footsteps use the PlayHit pattern, where every call resets the timestamp, so steps less than
	/// 0.05 s apart are dropped.
	/// </summary>
	public void PlayLeftFeet()
	{
		if (m_soundEffectSwitch)
		{
			if (m_leftFeet == null)
			{
				m_leftFeet = Resources.Load("Audio/LeftFeet") as AudioClip;
			}
			if (Time.time - m_leftFeetLastTime > 0.05f)
			{
				m_effectAudioSource.PlayOneShot(m_leftFeet);
			}
			m_leftFeetLastTime = Time.time;
		}
		else
		{
			m_effectAudioSource.Stop();
		}
	}

	public void PlayRightFeet()
	{
		if (m_soundEffectSwitch)
		{
			if (m_rightFeet == null)
			{
				m_rightFeet = Resources.Load("Audio/RightFeet") as AudioClip;
			}
			if (Time.time - m_rightFeetLastTime > 0.05f)
			{
				m_effectAudioSource.PlayOneShot(m_rightFeet);
			}
			m_rightFeetLastTime = Time.time;
		}
		else
		{
			m_effectAudioSource.Stop();
		}
	}
}
