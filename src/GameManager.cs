/*
 * Runs one play session. Reset takes the role, player level, task and start-item data from
 * CommonData to set max health and the score and coin rates, then moves the player back to the
 * start and unpauses. Each frame, Update advances distance and score from PlayerController's
 * speed, adds newly collected coins, notes and streak bonus, and recomputes the bonus amounts.
 * Death, revive and the end sprint go through IsDead, DelayReLive, ReLive and ReRush.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 跑酷的游戏状态：速度、距离、金币、分数和加成、血量、复活、本局任务
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public float speed;                     //当前速度（死亡时为0）
    public float distance;                  //跑过的距离
    public float coin;                      //金币
    public float star;                      //星星（冲刺值）
    public float TotalScore;                //得分
    public float coinScore = 10;            //每个金币的得分
    public float distanceScore = 1;         //每米的得分
    public int coinScoreBonus;              //连续吃金币的奖励分
    public int RainbowScore;                //音符得分
    public int BeerScore;                   //啤酒
    public int MoneyBoxNum;                 //宝箱
    /// <summary>
    /// Counted in metres, not seconds: Update subtracts each unpaused frame's movement, and Reset
    /// sets it back to 0.
    /// </summary>
    public float MoneyBoxTime;              //宝箱和啤酒出现的冷却（米）
    public int DogBone;                     //饼干
    public float multiplyValue = 1;         //双倍的倍数

    public float iLife;                     //血量
    public int CarLife;                     //汽车的血量
    public GameObject TempRolePos;          //复活点
    public bool isSkillRelive;              //技能复活

    public float MagnetAddNum = 10;         //磁铁时间
    public float AddSpeedSprintAddNum = 5;  //冲刺时间
    public float FlyAwayAddNum = 8;         //无敌和飞行时间
    public float DoubleScoceAddNum = 10;    //双倍时间
    public float AddHPAddNum = 50;          //开局道具加血

    /// <summary>
    /// Recomputed from scratch every frame, so it never compounds; it is kept apart from
    /// TotalScore.
    /// </summary>
    public float AddTotalScore;             //加成的得分
    public float Addcoin;                   //加成的金币
    public float PlayerLvAddScoreNum;       //玩家等级的得分加成
    public float RoleLvAddScoreNum;         //角色的得分加成
    public float f_ChangeItemAddScore;      //开局道具的得分加成
    public float TaskCountAddScoreNum;      //任务完成数的加成
    public float PlayerLvAddCoinNum;        //玩家等级的金币加成
    public float RoleLvAddCoinNum;          //角色的金币加成
    public float f_ChangeItemAddCoin;       //开局道具的金币加成
    public float f_ChangeItemDamageReduction;   //开局道具的减伤

    public float game_StartTime;            //游戏开始时间
    public float game_EndTime;              //游戏结束时间

    public int iGlassCount;                 //本局收集的物品
    public int iJacketCount;
    public int iDrinkCount;
    public int iSpongeCount;
    public int iBadgeCount;
    public int iMikeCount;

    public List<LGTaskItemInfoData> m_taskList = new List<LGTaskItemInfoData>();   //本局的任务

    public bool m_EndRushtrue;              //本局有终点冲刺
    public bool m_haveEndRush;              //终点冲刺还没用过
    public bool m_EndRushing;               //正在终点冲刺

    private float m_maxLife;                //血量上限
    /// <summary>
    /// These hold last frame's totals so that Update adds only the change; Reset zeroes them along
    /// with the counters, so a new run adds nothing on its first frame.
    /// </summary>
    private float m_lastCoin;
    private int m_lastRainbowScore;
    private int m_lastScoreBonus;
    private bool m_isPause;
    private bool m_isDead;
    private Vector3 m_startPosition;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Recorded once before the first Reset, so every run restarts from the scene's original
        // spot.
        m_startPosition = PlayerController.instance.transform.position;
        Reset();
    }

    /// <summary>
    /// 开始新的一局
    /// </summary>
    public void Reset()
    {
        // Drops a pending ShowResurrection or ReLive from the last run so that it cannot fire into
        // the new one.
        CancelInvoke();
        distance = coin = star = TotalScore = AddTotalScore = Addcoin = MoneyBoxTime = 0;
        coinScoreBonus = RainbowScore = BeerScore = MoneyBoxNum = DogBone = CarLife = 0;
        iGlassCount = iJacketCount = iDrinkCount = iSpongeCount = iBadgeCount = iMikeCount = 0;
        m_lastCoin = m_lastRainbowScore = m_lastScoreBonus = 0;
        multiplyValue = 1;
        TempRolePos = null;
        m_isDead = false;
        m_EndRushing = false;

        LGRoleInfoData role = CommonData.m_CurrentRunningRole;
        // A missing role or an iHp that is not positive falls back to 100, and the role bonuses
        // are percentages, so an iScore_add of 15 becomes 0.15.
        m_maxLife = role != null && role.iHp > 0 ? role.iHp : 100;
        RoleLvAddScoreNum = role != null && role.iScore_add > 0 ? role.iScore_add / 100f : 0;
        RoleLvAddCoinNum = role != null && role.iSilver_add > 0 ? role.iSilver_add / 100f : 0;
        // Player level counts as a percent for both score and coin, e.g. level 20 gives 0.2 each.
        PlayerLvAddScoreNum = PlayerLvAddCoinNum = CommonData.m_PlayerInfo != null ? CommonData.m_PlayerInfo.iLv / 100f : 0;
        // Only the part of the multiplier above 1 is kept: 1.3 gives 0.3, and 0 gives 0.
        TaskCountAddScoreNum = CommonData.f_TaskAddNum > 0 ? CommonData.f_TaskAddNum - 1 : 0;

        // 开局随机加成（1金币 2血量 3分数 4减伤），只用于这一局
        f_ChangeItemAddCoin = CommonData.buyChangeItemAddNum == 1 ? CommonData.f_ItemAddNum : 0;
        // The percentage is applied before the flat start item: iHp 100 with 0.2 gives 120, and
        // AddHP then adds 50 for 170.
        if (CommonData.buyChangeItemAddNum == 2)
            m_maxLife += m_maxLife * CommonData.f_ItemAddNum;
        f_ChangeItemAddScore = CommonData.buyChangeItemAddNum == 3 ? CommonData.f_ItemAddNum : 0;
        f_ChangeItemDamageReduction = CommonData.buyChangeItemAddNum == 4 ? CommonData.f_ItemAddNum : 0;
        // Only the type is cleared; at 0 all four bonuses are off at the next Reset, whatever
        // f_ItemAddNum still holds.
        CommonData.buyChangeItemAddNum = 0;
        // 开局道具：加血，终点冲刺（开局冲刺在回到起点之后）
        if (CommonData.m_selectBuffItemList.Contains(BuffItemType.AddHP))
            m_maxLife += AddHPAddNum;
        m_EndRushtrue = m_haveEndRush = CommonData.m_selectBuffItemList.Contains(BuffItemType.EndSprint);
        iLife = m_maxLife;

        m_taskList = CommonData.m_TaskList != null ? CommonData.m_TaskList.listTaskItems : new List<LGTaskItemInfoData>();

        PlayerController.instance.Reset(m_startPosition);
        if (CommonData.m_selectBuffItemList.Contains(BuffItemType.StartSprint))
        {
            PlayerController.instance.Sprint(23, AddSpeedSprintAddNum);
            // The duration is set before the open flag so that ItemSkillManage shows a full sprint
            // bar for the sprint's length on its next Update.
            ItemSkillManage.instance.m_AddSpeedCoolTime = AddSpeedSprintAddNum;
            ItemSkillManage.instance.m_isOpenAddSpeed = true;
        }
        ShowHp();
        Pause(false);
        game_StartTime = Time.time;
    }

    void Update()
    {
        // 终点冲刺跑完，这局结束
        if (m_EndRushing && PlayerController.instance.timeSprint <= 0)
        {
            // ReRush(false) clears m_EndRushing so the result screen opens only once, and m_isDead
            // then holds speed at 0.
            ReRush(false);
            m_isDead = true;
            game_EndTime = Time.time;
            PlayGameUIManage.instance.ShowResultsUIFun();
        }
        // Speed is forced to 0 while dead; the camera and the car frenzy read this value.
        speed = m_isDead ? 0 : PlayerController.instance.gameingSpeed;
        if (!m_isPause)
        {
            // Example: speed 20 over a 0.05 s frame moves 1 m and adds 1 point at distanceScore 1.
            float move = speed * Time.deltaTime;
            distance += move;
            TotalScore += move * distanceScore;
            MoneyBoxTime -= move;
        }
        // 金币、音符和连吃奖励计入得分
        TotalScore += (coin - m_lastCoin) * coinScore + (RainbowScore - m_lastRainbowScore) + (coinScoreBonus - m_lastScoreBonus);
        // e.g. coins going from 5 to 7 since the last frame add 20 at coinScore 10; notes and
        // streak bonus add one point each.
        m_lastCoin = coin;
        m_lastRainbowScore = RainbowScore;
        m_lastScoreBonus = coinScoreBonus;

        // Example: TotalScore 1000 with rates 0.2, 0.15, 0 and 0.3 gives an AddTotalScore of 650.
        AddTotalScore = TotalScore * (PlayerLvAddScoreNum + RoleLvAddScoreNum + f_ChangeItemAddScore + TaskCountAddScoreNum);
        Addcoin = coin * (PlayerLvAddCoinNum + RoleLvAddCoinNum + f_ChangeItemAddCoin + TaskCountAddScoreNum);
    }

    /// <summary>
    /// 暂停或继续
    /// </summary>
    public void Pause(bool isPause)
    {
        m_isPause = isPause;
        Time.timeScale = isPause ? 0 : 1;
    }

    /// <summary>
    /// 扣血
    /// </summary>
    public void LossHp(float decrease)
    {
        iLife -= decrease;
        ShowHp();
    }

    /// <summary>
    /// 吃到血瓶，回复五分之一的血量
    /// </summary>
    public void ReBlood()
    {
        // Heals a fifth of the maximum and caps at the maximum: a max of 150 heals 30.
        iLife = Mathf.Min(iLife + m_maxLife / 5, m_maxLife);
        ShowHp();
    }

    /// <summary>
    /// 血量为0：停下，播放死亡动画，打开复活界面
    /// </summary>
    public void IsDead()
    {
        m_isDead = true;
        speed = 0;
        game_EndTime = Time.time;
        PlayerAnimationManager.instance.animationState = PlayerAnimationManager.instance.Dead;
        Invoke("ShowResurrection", 1f);
    }

    void ShowResurrection()
    {
        PlayGameUIManage.instance.ShowResurrectionUIFun();
    }

    /// <summary>
    /// 回到复活点（没有复活点时原地复活）
    /// </summary>
    public void ReLivePos()
    {
        if (TempRolePos != null)
        {
            Vector3 pos = TempRolePos.transform.position;
            // Only x and z of the revive point are kept, and the height is set to 0.
            PlayerController.instance.transform.position = new Vector3(pos.x, 0, pos.z);
        }
        PlayerAnimationManager.instance.animationState = PlayerAnimationManager.instance.ReLiveEven;
    }

    /// <summary>
    /// 复活：回复复活血量，短时间无敌，继续跑
    /// </summary>
    public void ReLive()
    {
        LGRoleInfoData role = CommonData.m_CurrentRunningRole;
        // Revive health is capped at the maximum, e.g. iRevive_hp 80 with a max of 150 gives 80; 0
        // or no role gives full health.
        iLife = role != null && role.iRevive_hp > 0 ? Mathf.Min(role.iRevive_hp, m_maxLife) : m_maxLife;
        m_isDead = false;
        ShowHp();
        PlayerController.instance.Twinkle(3f);
        PlayerController.instance.NoDie(3f);
        PlayerAnimationManager.instance.animationState = PlayerAnimationManager.instance.Run;
    }

    /// <summary>
    /// 复活动画播放一秒后复活
    /// </summary>
    public void DelayReLive()
    {
        ReLivePos();
        // Invoke finds ReLive by its name, so this string must match the method name.
        Invoke("ReLive", 1f);
    }

    /// <summary>
    /// 终点冲刺
    /// </summary>
    public void ReRush(bool isRush)
    {
        m_EndRushing = isRush;
        if (isRush)
            PlayerController.instance.Sprint(23, AddSpeedSprintAddNum);
    }

    void ShowHp()
    {
        // Skipped when no PlayGameUIManage exists, so Reset and damage still work without the UI.
        if (PlayGameUIManage.instance != null)
            PlayGameUIManage.instance.ShowHp(iLife, m_maxLife);
    }
}
