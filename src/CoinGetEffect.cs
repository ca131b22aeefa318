/*
 * Counts down the lifetime given to Init each frame, and once it reaches zero despawns itself into
 * the Items pool if it is still spawned there.
 */
using UnityEngine;
using PathologicalGames;

/// <summary>
/// 吃到金币的特效，显示一段时间后回到Items池
/// </summary>
public class CoinGetEffect : MonoBehaviour
{
    private float m_time;

    public void Init(float time)
    {
        m_time = time;
    }

    void Update()
    {
        m_time -= Time.deltaTime;
        if (m_time <= 0 && PoolManager.Pools["Items"].IsSpawned(transform))
            PoolManager.Pools["Items"].Despawn(transform);
    }
}
