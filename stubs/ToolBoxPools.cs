// Stand-in for ToolBox.Pools: a pool of instances for each prefab.
using System.Collections.Generic;
using UnityEngine;

namespace ToolBox.Pools
{
    public static class PoolHelper
    {
        static readonly Dictionary<GameObject, List<GameObject>> free = new Dictionary<GameObject, List<GameObject>>();
        static readonly Dictionary<GameObject, List<GameObject>> used = new Dictionary<GameObject, List<GameObject>>();
        static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

        /// <summary>An inactive pooled instance of the prefab, or a new one, activated.</summary>
        public static GameObject Reuse(GameObject prefab)
        {
            var pool = Pool(free, prefab);
            pool.RemoveAll(go => go == null);
            GameObject instance;
            if (pool.Count > 0)
            {
                instance = pool[pool.Count - 1];
                pool.RemoveAt(pool.Count - 1);
            }
            else
                prefabOf[instance = Object.Instantiate(prefab)] = prefab;
            Pool(used, prefab).Add(instance);
            instance.SetActive(true);
            return instance;
        }

        /// <summary>Deactivates the instance and returns it to its prefab's pool.</summary>
        public static void Release(GameObject instance)
        {
            var prefab = prefabOf[instance];
            instance.SetActive(false);
            Pool(used, prefab).Remove(instance);
            Pool(free, prefab).Add(instance);
        }

        /// <summary>Destroys the prefab's pooled instances, and with destroyActive the ones in use too.</summary>
        public static void Clear(GameObject prefab, bool destroyActive)
        {
            foreach (var go in Pool(free, prefab))
                Object.Destroy(go);
            free[prefab].Clear();
            if (!destroyActive)
                return;
            foreach (var go in Pool(used, prefab))
                Object.Destroy(go);
            used[prefab].Clear();
        }

        static List<GameObject> Pool(Dictionary<GameObject, List<GameObject>> pools, GameObject prefab) =>
            pools.TryGetValue(prefab, out var list) ? list : pools[prefab] = new List<GameObject>();
    }
}
