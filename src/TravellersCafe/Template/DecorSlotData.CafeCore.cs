using System.Collections.Generic;

namespace Miraren.TravellersCafe.Template
{
    public partial class DecorSlotData
    {
        /// <summary>
        /// Prefabs the slot opens or shows, by name (e.g. "menuOverlayPrefab").
        /// </summary>
        public Dictionary<string, SkyAssetPrefab> skyAssetPrefabs = new Dictionary<string, SkyAssetPrefab>();

        public SkyAssetPrefab GetSkyAssetPrefabById(string prefabId)
        {
            skyAssetPrefabs.TryGetValue(prefabId, out SkyAssetPrefab prefab);
            return prefab;
        }
    }
}
