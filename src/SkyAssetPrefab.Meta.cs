using UnityEngine;

namespace Miraren
{
    public partial class SkyAssetPrefab
    {
        /// <summary>
        /// The loaded prefab object (see GetPrefab&lt;T&gt;), loaded once and kept until
        /// UnloadCachedPrefab.
        /// </summary>
        public GameObject GetPrefab()
        {
            return cachedPrefab != null ? cachedPrefab.gameObject : GetPrefab<Transform>().gameObject;
        }
    }
}
