// Stand-in for the PoolManager library: named pools of spawned copies that are hidden and reused on
// despawn instead of being destroyed.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named pools sit in one static dictionary. Spawn reuses the newest hidden copy of a prefab, or
/// instantiates one under the pool, and shows it. Despawn hides a copy and files it under its
/// prefab for reuse, and ignores a transform this pool did not spawn.
/// </summary>
public static class PoolManager
{
    public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

public class SpawnPoolsDict
{
    readonly Dictionary<string, SpawnPool> m_Pools = new Dictionary<string, SpawnPool>();

    public SpawnPool this[string poolName] { get { return m_Pools[poolName]; } }

    public SpawnPool Create(string poolName)
    {
        return Create(poolName, new GameObject(poolName + "Pool"));
    }

    public SpawnPool Create(string poolName, GameObject owner)
    {
        SpawnPool pool = owner.AddComponent<SpawnPool>();
        pool.poolName = poolName;
        m_Pools[poolName] = pool;
        return pool;
    }

    public bool Destroy(string poolName)
    {
        SpawnPool pool;
        if (!m_Pools.TryGetValue(poolName, out pool)) return false;
        m_Pools.Remove(poolName);
        if (pool != null) Object.Destroy(pool.gameObject);
        return true;
    }
}

public class SpawnPool : MonoBehaviour
{
    public string poolName = "";
    readonly List<Transform> m_Spawned = new List<Transform>();
    readonly Dictionary<Transform, List<Transform>> m_Free = new Dictionary<Transform, List<Transform>>();
    readonly Dictionary<Transform, Transform> m_PrefabOf = new Dictionary<Transform, Transform>();

    public Transform Spawn(Transform prefab)
    {
        return Spawn(prefab, prefab.position, prefab.rotation);
    }

    public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
    {
        List<Transform> free;
        Transform inst = null;
        if (m_Free.TryGetValue(prefab, out free) && free.Count > 0)
        {
            inst = free[free.Count - 1];
            free.RemoveAt(free.Count - 1);
        }
        else
        {
            inst = ((GameObject)Object.Instantiate(prefab.gameObject)).transform;
            inst.parent = transform;
            m_PrefabOf[inst] = prefab;
        }
        inst.position = pos;
        inst.rotation = rot;
        inst.gameObject.SetActive(true);
        m_Spawned.Add(inst);
        return inst;
    }

    public void Despawn(Transform instance)
    {
        if (!m_Spawned.Remove(instance)) return;
        instance.gameObject.SetActive(false);
        Transform prefab = m_PrefabOf[instance];
        if (!m_Free.ContainsKey(prefab)) m_Free[prefab] = new List<Transform>();
        m_Free[prefab].Add(instance);
    }

    /// <summary>Destroys every copy the pool holds, spawned or free.</summary>
    public void PoolClear()
    {
        foreach (Transform t in m_PrefabOf.Keys) if (t != null) Object.Destroy(t.gameObject);
        m_Spawned.Clear();
        m_Free.Clear();
        m_PrefabOf.Clear();
    }
}
