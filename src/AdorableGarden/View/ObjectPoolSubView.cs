using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The game view's pool of released world and UI objects, kept inactive under the sub-view
    /// by the name of the asset they were made from, for reuse instead of a new instance.
    /// </summary>
    public partial class ObjectPoolSubView : MonoBehaviour
    {
        readonly Dictionary<string, Stack<GameObject>> pools = new Dictionary<string, Stack<GameObject>>();

        /// <summary>
        /// A released object made from prefab, active again with its component T; null when none
        /// is pooled.
        /// </summary>
        public T GetFromPool<T>(SkyAssetPrefab prefab) where T : Component
        {
            if (prefab == null || !pools.TryGetValue(prefab.prefabAssetName, out Stack<GameObject> pool))
            {
                return null;
            }
            while (pool.Count > 0)
            {
                GameObject pooled = pool.Pop();
                if (pooled != null)
                {
                    pooled.SetActive(true);
                    return pooled.GetComponent<T>();
                }
            }
            return null;
        }

        /// <summary>
        /// As GetFromPool, for UI over the world.
        /// </summary>
        public T GetUIFromPool<T>(SkyAssetPrefab prefab) where T : Component => GetFromPool<T>(prefab);

        /// <summary>
        /// Takes the object back: it is hidden under the sub-view until reused.
        /// </summary>
        public void Release(Component obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj.gameObject;
            if (!pools.TryGetValue(go.name, out Stack<GameObject> pool))
            {
                pool = new Stack<GameObject>();
                pools[go.name] = pool;
            }
            go.SetActive(false);
            go.transform.SetParent(transform, false);
            pool.Push(go);
        }
    }
}
