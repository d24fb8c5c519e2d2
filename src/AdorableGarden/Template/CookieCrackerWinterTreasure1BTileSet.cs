//%archetypeBaseClass
using Miraren;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.Template {
    /// <summary>
    /// Uses the same value 20 and the same single-cell footprint at (0, 0) as the 1A treasure. It
    /// differs only in the prefab it loads from the asset bundle.
    /// </summary>
    public class CookieCrackerWinterTreasure1BTileSet : CookieCrackerTreasureTileSet {
        public CookieCrackerWinterTreasure1BTileSet() : base(
            20,
            new Vector2Int[]{
                new Vector2Int(0, 0),
            },
            
            new SkyAssetPrefab(AssetLoadType.ASSETBUNDLE, new string[]{"festival/winter/prefabs", "TreasureView_Winter_1B",}) ) {}
    }
} // namespace Miraren.AdorableGarden.Template
