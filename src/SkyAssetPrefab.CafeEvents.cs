using UnityEngine;

namespace Miraren
{
    public partial class SkyAssetPrefab
    {
        Component cachedPrefab;

        /// <summary>
        /// The loaded prefab's component T, loaded once and kept until UnloadCachedPrefab; callers
        /// instantiate copies of it.
        /// </summary>
        public T GetPrefab<T>() where T : Component
        {
            if (cachedPrefab is T prefab)
            {
                return prefab;
            }
            prefab = Instantiate<T>();
            prefab.gameObject.SetActive(false);
            cachedPrefab = prefab;
            return prefab;
        }

        public void UnloadCachedPrefab()
        {
            if (cachedPrefab != null)
            {
                Object.Destroy(cachedPrefab.gameObject);
                cachedPrefab = null;
            }
        }
    }
}
