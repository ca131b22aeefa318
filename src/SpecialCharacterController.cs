/*
 * Handles roadside characters: a clown that runs off starts a timed speed hold on the player, and
 * a kiss adds kissScore to the rainbow score.
 */
using UnityEngine;

/// <summary>
/// 路上的特殊角色：小丑被撞后跑远，亲吻得分
/// </summary>
public class SpecialCharacterController : MonoBehaviour
{
    public static SpecialCharacterController instance;

    public int kissScore = 100;         //亲吻的得分
    public float runFarTime = 2;        //小丑跑远的时间

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 小丑跑远，这段时间角色加速
    /// </summary>
    public void RunFar()
    {
        // The current speed is passed, so speed does not change now; when runFarTime ends, Update
        // restores m_runSpeed.
        PlayerController.instance.AddSpeed(PlayerController.instance.gameingSpeed, runFarTime);
    }

    public void GetKiss()
    {
        GameManager.instance.RainbowScore += kissScore;
    }
}
