using UnityEngine;

namespace Miraren
{
    public partial class SkyAssetPrefab
    {
        /// <summary>
        /// Lets go of the prefab loaded with GetPrefab, once the caller is done with loadedPrefab (its loaded object).
        /// </summary>
        public void Unload(GameObject loadedPrefab)
        {
            UnloadCachedPrefab();
        }
    }
}
