using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stand-in for the PoolManager plugin: named pools of spawned copies. A pool is a component on
/// its owner; a spawned copy is parented to the owner, and a despawned one is deactivated and kept
/// for the next spawn of the same prefab.
/// </summary>
public static class PoolManager
{
    public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

public class SpawnPoolsDict
{
    private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

    public SpawnPool this[string poolName]
    {
        get { return pools[poolName]; }
    }

    /// <summary>
    /// Adds a pool named poolName to owner. A name already in use is replaced.
    /// </summary>
    public SpawnPool Create(string poolName, GameObject owner)
    {
        SpawnPool pool = owner.AddComponent<SpawnPool>();
        pool.poolName = poolName;
        pools[poolName] = pool;
        return pool;
    }

    public bool ContainsKey(string poolName)
    {
        return pools.ContainsKey(poolName);
    }

    /// <summary>
    /// Removes the pool and destroys its component; false when no pool has that name.
    /// </summary>
    public bool Destroy(string poolName)
    {
        SpawnPool pool;
        if (!pools.TryGetValue(poolName, out pool))
        {
            return false;
        }
        pools.Remove(poolName);
        if (pool != null)
        {
            Object.Destroy(pool);
        }
        return true;
    }
}

public class SpawnPool : MonoBehaviour
{
    public string poolName = string.Empty;

    private readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
    private readonly List<Transform> despawned = new List<Transform>();

    public Transform Spawn(Transform prefab)
    {
        Transform item = null;
        for (int i = 0; i < despawned.Count; i++)
        {
            if (prefabOf[despawned[i]] == prefab)
            {
                item = despawned[i];
                despawned.RemoveAt(i);
                break;
            }
        }
        if (item == null)
        {
            item = ((GameObject)Object.Instantiate(prefab.gameObject)).transform;
            prefabOf[item] = prefab;
        }
        item.parent = transform;
        item.gameObject.SetActive(true);
        return item;
    }

    public void Despawn(Transform instance)
    {
        if (!prefabOf.ContainsKey(instance) || despawned.Contains(instance))
        {
            return;
        }
        instance.gameObject.SetActive(false);
        despawned.Add(instance);
    }

    /// <summary>
    /// Destroys every copy the pool spawned, live or despawned.
    /// </summary>
    public void PoolClear()
    {
        foreach (Transform item in prefabOf.Keys)
        {
            if (item != null)
            {
                Object.Destroy(item.gameObject);
            }
        }
        prefabOf.Clear();
        despawned.Clear();
    }
}
