/*
 * Holds the runner's state and timed power-ups. Each power-up method sets a remaining time and
 * turns on its flag, range object or speed. Update counts every running timer down by
 * Time.deltaTime and undoes the effect on the frame the timer crosses zero. The speed timers and
 * HideCar restore m_runSpeed, the inspector value captured in Awake. Reset clears all timers and
 * flags for a new run.
 */
using UnityEngine;

/// <summary>
/// 跑酷中的角色：状态和技能（磁铁、冲刺、无敌、双倍、二段跳、飞行……），每个技能的时间到了自己结束
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static PlayerController instance;
    public static PlayerController m_instance;

    public CharacterController m_characterController;      //角色控制器
    public CharacterState characterState = CharacterState.Normal;
    public PositionAtRoad m_positionStand = PositionAtRoad.Middle;     //所在的路

    public float gameingSpeed = 10;         //当前跑动速度
    public float timeSprint;                //冲刺剩余时间
    public float timeNoDie;                 //无敌剩余时间
    public float timeStartSprint;           //汽车冲刺剩余时间
    public float SuperManTime;              //飞行剩余时间
    public float GoldMicroPhoneTime;        //金话筒剩余时间

    public bool isSlide;                    //滑铲中
    public bool isFlyAway;                  //飞行中，碰到的障碍被撞飞
    public bool isTwinkle;                  //受伤后闪烁无敌
    public bool isMultiply;                 //双倍中
    public bool isDestroyObject;            //销毁范围内的障碍
    public bool isWater;                    //在水道中
    public bool isCloseUpShot;              //近景镜头

    public GameObject magnetRange;          //磁铁范围
    public GameObject destroyRange;         //受伤后销毁障碍的范围
    public GameObject RainBowTrigger;       //彩虹路吸取范围
    public GameObject itemCreateOrDeleteRange;  //道具激活和回收的范围
    public GameObject bullet;               //子弹
    public GameObject AirBlower;            //吹风机
    public GameObject ReLiveTrigger;        //复活点触发
    public GameObject WaterTrigger;         //水道触发
    public GameObject Protect;              //汽车护盾
    public GameObject RunEffect;            //跑动的烟尘

    private float m_runSpeed;               //正常跑动速度
    private float m_timeMagnet;
    private float m_timeMultiply;
    private float m_timeJumpDouble;
    private float m_timeAddSpeed;
    private float m_timeTwinkle;
    private float m_timeSpecialSkills;
    private float m_timeRainBow;

    void Awake()
    {
        instance = this;
        // Both statics are set here and point to the same component.
        m_instance = this;
        m_characterController = GetComponent<CharacterController>();
        // The base speed is read from the inspector before any power-up changes gameingSpeed.
        m_runSpeed = gameingSpeed;
    }

    /// <summary>
    /// 新的一局：回到起点，清掉所有技能
    /// </summary>
    public void Reset(Vector3 position)
    {
        transform.position = position;
        // Zeroing the timers keeps Update from firing their end actions, so the flags, ranges and
        // speed they would restore are reset directly below.
        timeSprint = timeNoDie = timeStartSprint = SuperManTime = GoldMicroPhoneTime = 0;
        m_timeMagnet = m_timeMultiply = m_timeJumpDouble = m_timeAddSpeed = m_timeTwinkle = m_timeSpecialSkills = m_timeRainBow = 0;
        isSlide = isFlyAway = isTwinkle = isMultiply = isDestroyObject = isWater = false;
        gameingSpeed = m_runSpeed;
        characterState = CharacterState.Normal;
        // Cleared here as well, since the zeroed rainbow timer can no longer clear it.
        CommonData.m_isInRainbowRoad = false;
        NGUITools.SetActive(magnetRange, false);
        NGUITools.SetActive(destroyRange, false);
        NGUITools.SetActive(RainBowTrigger, false);
        NGUITools.SetActive(Protect, false);
        if (PlayerAnimationManager.instance != null)
            PlayerAnimationManager.instance.animationState = PlayerAnimationManager.instance.Run;
    }

    void Update()
    {
        float dt = Time.deltaTime;
        // Counts only while positive, and the end action runs once: 0.05 left with dt 0.1 gives
        // -0.05, the magnet ends, and next frame the check fails.
        if (m_timeMagnet > 0 && (m_timeMagnet -= dt) <= 0)
        {
            NGUITools.SetActive(magnetRange, false);
            // Goes back to Normal only if the state is still Magnet, so a state set later is not
            // overwritten.
            if (characterState == CharacterState.Magnet)
                characterState = CharacterState.Normal;
        }
        // Either speed timer ending restores m_runSpeed, even while the other is still running.
        if (timeSprint > 0 && (timeSprint -= dt) <= 0)
            gameingSpeed = m_runSpeed;
        if (m_timeAddSpeed > 0 && (m_timeAddSpeed -= dt) <= 0)
            gameingSpeed = m_runSpeed;
        // Has no end action; the value drops to zero or below and stops counting.
        if (timeNoDie > 0)
            timeNoDie -= dt;
        if (m_timeMultiply > 0 && (m_timeMultiply -= dt) <= 0)
        {
            isMultiply = false;
            // Multiply does not set multiplyValue itself; the expiry puts it back to 1.
            GameManager.instance.multiplyValue = 1;
        }
        if (m_timeJumpDouble > 0)
            m_timeJumpDouble -= dt;
        if (SuperManTime > 0 && (SuperManTime -= dt) <= 0)
        {
            isFlyAway = false;
            if (characterState == CharacterState.ShowSuperMan)
                characterState = CharacterState.Normal;
        }
        // The timer counts down while positive whatever the state; the state reverts only if it is
        // still GoldMicroPhone.
        if (GoldMicroPhoneTime > 0 && (GoldMicroPhoneTime -= dt) <= 0 && characterState == CharacterState.GoldMicroPhone)
            characterState = CharacterState.Normal;
        if (m_timeTwinkle > 0 && (m_timeTwinkle -= dt) <= 0)
            isTwinkle = false;
        if (m_timeSpecialSkills > 0 && (m_timeSpecialSkills -= dt) <= 0)
        {
            isDestroyObject = false;
            NGUITools.SetActive(destroyRange, false);
        }
        if (m_timeRainBow > 0 && (m_timeRainBow -= dt) <= 0)
        {
            CommonData.m_isInRainbowRoad = false;
            NGUITools.SetActive(RainBowTrigger, false);
        }
        // HideCar also zeroes the timer, so it runs once.
        if (timeStartSprint > 0 && (timeStartSprint -= dt) <= 0 && characterState == CharacterState.Car)
            HideCar();
    }

    /// <summary>
    /// 磁铁：吸取范围内的金币、星星和音符
    /// </summary>
    public void Magnet(float time)
    {
        // Calling again replaces the remaining time instead of adding to it: 3 s left and
        // Magnet(5) leaves 5 s.
        m_timeMagnet = time;
        NGUITools.SetActive(magnetRange, true);
        // Changes state only from Normal, so an active ShowSuperMan or Car state keeps its place.
        if (characterState == CharacterState.Normal)
            characterState = CharacterState.Magnet;
    }

    /// <summary>
    /// 冲刺：加速，碰到的障碍被撞飞
    /// </summary>
    public void Sprint(float speed, float time)
    {
        timeSprint = time;
        // Applied at once and undone by Update when timeSprint runs out.
        gameingSpeed = speed;
    }

    /// <summary>
    /// 无敌：碰到的障碍被撞飞
    /// </summary>
    public void NoDie(float time)
    {
        timeNoDie = time;
    }

    /// <summary>
    /// 双倍：金币和音符乘以GameManager.multiplyValue
    /// </summary>
    public void Multiply(float time)
    {
        m_timeMultiply = time;
        isMultiply = true;
    }

    /// <summary>
    /// 二段跳
    /// </summary>
    public void JumpDouble(float time)
    {
        m_timeJumpDouble = time;
    }

    /// <summary>
    /// 弹跳：高跳
    /// </summary>
    public void HeightJump(float height)
    {
        PlayerAnimationManager.instance.animationState = PlayerAnimationManager.instance.HeightJump;
    }

    /// <summary>
    /// 加速带
    /// </summary>
    public void AddSpeed(float speed, float time)
    {
        m_timeAddSpeed = time;
        gameingSpeed = speed;
    }

    /// <summary>
    /// 滑道：滑铲加速
    /// </summary>
    public void DownLoop(float speed, float time)
    {
        AddSpeed(speed, time);
        // No timer clears isSlide; it stays true until Reset.
        isSlide = true;
        PlayerAnimationManager.instance.animationState = PlayerAnimationManager.instance.Downloop;
    }

    /// <summary>
    /// 飞行：超人飞，碰到的障碍被撞飞
    /// </summary>
    public void FlyAway(float time)
    {
        SuperManTime = time;
        isFlyAway = true;
        // Set whatever the current state is; a magnet that expires later leaves ShowSuperMan alone
        // because of its own state check.
        characterState = CharacterState.ShowSuperMan;
    }

    /// <summary>
    /// 受伤后闪烁无敌
    /// </summary>
    public void Twinkle(float time)
    {
        m_timeTwinkle = time;
        isTwinkle = true;
    }

    /// <summary>
    /// 彩虹路：吸取范围内的金币和道具，道具停下
    /// </summary>
    public void RainBow(float time)
    {
        m_timeRainBow = time;
        // Shared through CommonData and cleared when m_timeRainBow expires or by Reset.
        CommonData.m_isInRainbowRoad = true;
        NGUITools.SetActive(RainBowTrigger, true);
    }

    /// <summary>
    /// 打开销毁范围一段时间
    /// </summary>
    public void SetSpecialSkills(float time)
    {
        m_timeSpecialSkills = time;
        // Opens only the range; it and isDestroyObject are both switched off when
        // m_timeSpecialSkills expires.
        NGUITools.SetActive(destroyRange, true);
    }

    /// <summary>
    /// 受伤后销毁前方的障碍
    /// </summary>
    public void TwinkleDestroyObject()
    {
        // Unless a SetSpecialSkills timer is running, this flag stays set until Reset.
        isDestroyObject = true;
    }

    /// <summary>
    /// 下车
    /// </summary>
    public void HideCar()
    {
        // Zeroed so Update does not call HideCar again for the same ride.
        timeStartSprint = 0;
        NGUITools.SetActive(Protect, false);
        if (characterState == CharacterState.Car)
            characterState = CharacterState.Normal;
        gameingSpeed = m_runSpeed;
    }

    /// <summary>
    /// 跑动时的烟尘
    /// </summary>
    public void ShowRunEffect()
    {
        // Dust shows only while the controller is on the ground.
        NGUITools.SetActive(RunEffect, m_characterController.isGrounded);
    }
}
