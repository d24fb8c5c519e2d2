using UnityEngine;

namespace Miraren
{
    public partial class SkyAssetPrefab
    {
        /// <summary>
        /// Gives back an object made from this prefab: it is destroyed.
        /// </summary>
        public void Unload(GameObject instance)
        {
            if (instance != null)
            {
                Object.Destroy(instance);
            }
        }
    }
}
