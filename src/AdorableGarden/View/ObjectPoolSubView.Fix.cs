using System.Collections.Generic;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class ObjectPoolSubView
    {
        readonly Dictionary<string, UIObjectPool> anchorPools = new Dictionary<string, UIObjectPool>();

        /// <summary>
        /// Places a released copy of the anchor's prefab on the anchor (a new copy when none is
        /// pooled) unless it already has a child, and gives back the child's T.
        /// </summary>
        public T AddUIFromPool<T>(UIAnchor anchor) where T : Component
        {
            if (anchor == null)
            {
                return null;
            }
            if (!anchor.hasChild && anchor.prefab != null)
            {
                T pooled = GetUIFromPool<T>(anchor.prefab);
                if (pooled != null)
                {
                    anchor.AddChild(pooled.transform);
                }
                else
                {
                    anchor.AddChild();
                }
            }
            return anchor.GetChild<T>();
        }

        /// <summary>
        /// Gives the anchor the sub-view's pool for its prefab, made under the sub-view the first
        /// time that prefab is asked for, so the copies it shows and hides are reused.
        /// </summary>
        public void SetOrCreateUIAnchorPool(UIAnchor anchor)
        {
            if (anchor == null || anchor.prefab == null)
            {
                return;
            }
            string key = anchor.prefab.prefabBundleName + "/" + anchor.prefab.prefabAssetName;
            if (!anchorPools.TryGetValue(key, out UIObjectPool pool) || pool == null)
            {
                GameObject poolObject = new GameObject(anchor.prefab.prefabAssetName + "Pool");
                poolObject.transform.SetParent(transform, false);
                pool = poolObject.AddComponent<UIObjectPool>();
                pool.prefab = anchor.prefab.GetPrefab();
                anchorPools[key] = pool;
            }
            anchor.SetObjectPool(pool);
        }
    }
}
