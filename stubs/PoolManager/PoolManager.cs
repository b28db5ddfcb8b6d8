/*
 * Stands in for PoolManager (PathologicalGames). PoolManager.Pools[name] gives the SpawnPool of
 * that name. A pool missing from the scene is made on demand as a GameObject named after it, so it
 * goes with the scene and a new one is made on the next ask. Spawn(name) gives an instance named
 * as asked under the pool. It reuses a despawned instance of that name, or else makes a blank
 * placeholder that stands for the prefab. Despawn deactivates an instance and puts it back under
 * the pool. prefabPools lists each prefab name spawned so far with its instances.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string key]
        {
            get
            {
                SpawnPool pool;
                if (!pools.TryGetValue(key, out pool) || pool == null)
                {
                    pool = new GameObject(key).AddComponent<SpawnPool>();
                    pools[key] = pool;
                }
                return pool;
            }
        }

        internal void Add(SpawnPool pool)
        {
            pools[pool.poolName] = pool;
        }

        internal void Remove(SpawnPool pool)
        {
            SpawnPool known;
            if (pools.TryGetValue(pool.poolName, out known) && ReferenceEquals(known, pool))
            {
                pools.Remove(pool.poolName);
            }
        }
    }

    public class PrefabPool
    {
        public readonly List<Transform> spawned = new List<Transform>();
        public readonly List<Transform> despawned = new List<Transform>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public Dictionary<string, PrefabPool> prefabPools = new Dictionary<string, PrefabPool>();

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName))
            {
                poolName = name;
            }
            PoolManager.Pools.Add(this);
        }

        void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }

        public Transform Spawn(string prefabName)
        {
            return Spawn(prefabName, true);
        }

        /// <summary>Spawns as Spawn(prefabName) does, leaving the instance inactive when activate is false.</summary>
        public Transform Spawn(string prefabName, bool activate)
        {
            PrefabPool prefabPool;
            if (!prefabPools.TryGetValue(prefabName, out prefabPool))
            {
                prefabPool = new PrefabPool();
                prefabPools[prefabName] = prefabPool;
            }
            prefabPool.spawned.RemoveAll(t => t == null);
            prefabPool.despawned.RemoveAll(t => t == null);
            Transform instance;
            if (prefabPool.despawned.Count > 0)
            {
                instance = prefabPool.despawned[prefabPool.despawned.Count - 1];
                prefabPool.despawned.RemoveAt(prefabPool.despawned.Count - 1);
            }
            else
            {
                instance = new GameObject(prefabName, true).transform;
                instance.gameObject.SetActive(false);
                EngineHost.PrefabBuilder?.Invoke(instance.gameObject);
            }
            instance.SetParent(transform, false);
            instance.localPosition = Vector3.zero;
            instance.localRotation = Quaternion.identity;
            prefabPool.spawned.Add(instance);
            instance.gameObject.SetActive(activate);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            foreach (PrefabPool prefabPool in prefabPools.Values)
            {
                int index = prefabPool.spawned.FindIndex(t => ReferenceEquals(t, instance));
                if (index >= 0)
                {
                    prefabPool.spawned.RemoveAt(index);
                    instance.gameObject.SetActive(false);
                    instance.SetParent(transform, false);
                    prefabPool.despawned.Add(instance);
                    return;
                }
            }
            Debug.LogWarning("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " was not spawned by this pool");
        }

        public bool IsSpawned(Transform instance)
        {
            if (instance == null)
            {
                return false;
            }
            foreach (PrefabPool prefabPool in prefabPools.Values)
            {
                if (prefabPool.spawned.Exists(t => ReferenceEquals(t, instance)))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
