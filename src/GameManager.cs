using UnityEngine;

/// <summary>
/// 跑酷的游戏状态
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public float game_EndTime;      //游戏结束时间

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 暂停或继续
    /// </summary>
    public void Pause(bool isPause)
    {
        Time.timeScale = isPause ? 0 : 1;
    }
}
