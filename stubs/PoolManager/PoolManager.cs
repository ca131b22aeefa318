// Stand-in for PathologicalGames' PoolManager (not here): pools by name, Spawn, Despawn, IsSpawned.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// Each pool registers in PoolManager.Pools under its object's name when it wakes; Spawn reuses
    /// a despawned copy of the same prefab before cloning a new one under the pool, and Despawn
    /// switches a copy off and queues it for reuse.
    /// </summary>
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> m_pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string poolName] { get { return m_pools[poolName]; } }

        internal void Add(SpawnPool pool) { m_pools[pool.poolName] = pool; }
    }

    /// <summary>A pool: its object's name is the pool's name; spawned copies live under it.</summary>
    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        readonly HashSet<Transform> m_spawned = new HashSet<Transform>();
        readonly List<KeyValuePair<Transform, Transform>> m_despawned = new List<KeyValuePair<Transform, Transform>>();
        readonly Dictionary<Transform, Transform> m_prefabOf = new Dictionary<Transform, Transform>();

        void Awake()
        {
            poolName = gameObject.name;
            PoolManager.Pools.Add(this);
        }

        public Transform Spawn(Transform prefab)
        {
            Transform inst = null;
            for (int i = 0; i < m_despawned.Count; i++)
            {
                if (m_despawned[i].Key == prefab && m_despawned[i].Value != null)
                {
                    inst = m_despawned[i].Value;
                    m_despawned.RemoveAt(i);
                    break;
                }
            }
            if (inst == null)
            {
                inst = ((GameObject)Object.Instantiate(prefab.gameObject)).transform;
                inst.parent = transform;
                m_prefabOf[inst] = prefab;
            }
            m_spawned.Add(inst);
            inst.gameObject.SetActive(true);
            return inst;
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            Transform inst = Spawn(prefab);
            inst.position = pos;
            inst.rotation = rot;
            return inst;
        }

        public void Despawn(Transform instance)
        {
            m_spawned.Remove(instance);
            instance.gameObject.SetActive(false);
            m_despawned.Add(new KeyValuePair<Transform, Transform>(m_prefabOf[instance], instance));
        }

        public bool IsSpawned(Transform instance) { return m_spawned.Contains(instance); }
    }
}
