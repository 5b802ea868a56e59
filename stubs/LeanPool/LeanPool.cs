// Stand-in for Lean Pool: spawning reuses despawned (inactive) clones of the same prefab instead of instantiating.
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
    public static class LeanPool
    {
        // Despawned clones by prefab; every live clone's prefab.
        private static readonly Dictionary<GameObject, List<GameObject>> despawned = new Dictionary<GameObject, List<GameObject>>();
        private static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

        /// <summary>
        /// An active clone of prefab at the root: a despawned one if any, else a new instance.
        /// </summary>
        public static T Spawn<T>(T prefab) where T : Component
        {
            List<GameObject> free;
            if (despawned.TryGetValue(prefab.gameObject, out free))
            {
                // Clones destroyed while despawned are skipped.
                free.RemoveAll(go => go == null);
                if (free.Count > 0)
                {
                    GameObject reused = free[free.Count - 1];
                    free.RemoveAt(free.Count - 1);
                    reused.transform.SetParent(null);
                    reused.SetActive(true);
                    return reused.GetComponent<T>();
                }
            }
            T clone = Object.Instantiate(prefab);
            prefabOf[clone.gameObject] = prefab.gameObject;
            return clone;
        }

        /// <summary>
        /// Deactivates the clone and keeps it for the next Spawn of its prefab; an object not spawned here is destroyed.
        /// </summary>
        public static void Despawn(Component clone)
        {
            if (clone == null)
                return;
            GameObject go = clone.gameObject;
            GameObject prefab;
            if (!prefabOf.TryGetValue(go, out prefab))
            {
                Object.Destroy(go);
                return;
            }
            go.SetActive(false);
            List<GameObject> free;
            if (!despawned.TryGetValue(prefab, out free))
            {
                free = new List<GameObject>();
                despawned[prefab] = free;
            }
            if (!free.Contains(go))
                free.Add(go);
        }
    }
}
