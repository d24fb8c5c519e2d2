//%archetypeBaseClass
using Miraren;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.Template {
    /// <summary>
    /// Lists two cells, (1, 0) and (0, 1), that touch only at a corner and leave (0, 0) unused. The
    /// first base argument is 20, and the view is one asset-bundle prefab.
    /// </summary>
    public class CookieCrackerWinterTreasure2BTileSet : CookieCrackerTreasureTileSet {
        public CookieCrackerWinterTreasure2BTileSet() : base(
            20,
            new Vector2Int[]{
                new Vector2Int(1, 0),
                new Vector2Int(0, 1),
            },
            
            new SkyAssetPrefab(AssetLoadType.ASSETBUNDLE, new string[]{"festival/winter/prefabs", "TreasureView_Winter_2B",}) ) {}
    }
} // namespace Miraren.AdorableGarden.Template
