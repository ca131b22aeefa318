/*
 * Fills the right-hand sprint bar and runs the car frenzy. Each SetSkillBarAdd adds barAdd; at a
 * full bar with a current car of positive type, ShowCrazy puts the player in Car state with that
 * car's duration and speed. Update tracks the frenzy distance, and once the player leaves Car
 * state it restores the skill bars and calls CloseCrazy, which adds the frenzy score to the total
 * and empties the bar.
 */
using UnityEngine;

/// <summary>
/// 右边的冲刺条：吃金币和星星时增长，满了坐上汽车狂欢，汽车时间到或撞坏后结束
/// </summary>
public class ItemSkillRightManager : LGBaseMonoBehaviour
{
    public static ItemSkillRightManager instance;

    public bool isShowCrazy;                //狂欢（坐车）中
    public float m_CrazyAddNum = 1;         //狂欢得分倍数
    public float m_CrazyScore;              //狂欢得分
    public float m_distance;                //狂欢跑过的距离
    public UISprite m_spr_AddSpeedSkillBar; //冲刺条
    public float barAdd = 0.02f;            //每次增长
    public int carLife = 2;                 //汽车的血量（1时护盾已破）

    private GameObject m_go_AddSpeedSkillBar = null;

    protected override void LGAwake()
    {
        instance = this;
        Bind(ref m_go_AddSpeedSkillBar, "LG_Spr_AddSpeedSkillBar");
        m_spr_AddSpeedSkillBar = m_go_AddSpeedSkillBar.GetComponent<UISprite>();
        m_spr_AddSpeedSkillBar.fillAmount = 0;
    }

    public void SetSkillBarAdd()
    {
        // Pickups during a frenzy do not grow the bar.
        if (isShowCrazy)
            return;
        // With barAdd at 0.02, 50 pickups fill the bar; without a usable car the check simply
        // repeats on each later call.
        m_spr_AddSpeedSkillBar.fillAmount += barAdd;
        if (m_spr_AddSpeedSkillBar.fillAmount >= 1 && CommonData.now_car != null && CommonData.now_car.iType > 0)
            ShowCrazy();
    }

    /// <summary>
    /// 坐上当前的汽车
    /// </summary>
    void ShowCrazy()
    {
        // The flag is set first, so further pickups are ignored for the rest of the ride.
        isShowCrazy = true;
        m_CrazyScore = 0;
        m_distance = 0;
        PlayerController player = PlayerController.instance;
        player.characterState = CharacterState.Car;
        player.timeStartSprint = CommonData.now_car.fLasttime;
        player.gameingSpeed = CommonData.now_car.fSpeed;
        NGUITools.SetActive(player.Protect, true);
        // The car's health is copied into GameManager on every ride, so each ride starts with the
        // full shield.
        GameManager.instance.CarLife = carLife;
        ItemSkillManage.instance.m_isAddSpeedCooling = true;
        ItemSkillManage.instance.m_TweenPos.PlayForward();
        PlayerAnimationManager.instance.animationState = PlayerAnimationManager.instance.RoleCarInt;
    }

    void Update()
    {
        if (!isShowCrazy)
            return;
        // Uses GameManager's speed, which is 0 while the player is dead.
        m_distance += GameManager.instance.speed * Time.deltaTime;
        // The end of a ride is detected by polling, so anything that changes the state ends the
        // frenzy on the next frame.
        if (PlayerController.instance.characterState != CharacterState.Car)
        {
            ItemSkillManage.instance.m_isAddSpeedCooling = false;
            ItemSkillManage.instance.CloseTween();
            CloseCrazy();
        }
    }

    /// <summary>
    /// 狂欢结束，狂欢得分计入总分
    /// </summary>
    public void CloseCrazy()
    {
        // The guard makes repeated calls harmless, so the frenzy score is added only once.
        if (!isShowCrazy)
            return;
        isShowCrazy = false;
        GameManager.instance.TotalScore += m_CrazyScore;
        m_CrazyScore = 0;
        m_spr_AddSpeedSkillBar.fillAmount = 0;
    }
}
