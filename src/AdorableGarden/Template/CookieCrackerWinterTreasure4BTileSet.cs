//%archetypeBaseClass
using Miraren;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.Template {
    /// <summary>
    /// Lists four cells in two offset rows of two, (1, 0) and (2, 0) above (0, 1) and (1, 1),
    /// within a 3×2 area. The first base argument is 30, and the view is one asset-bundle prefab.
    /// </summary>
    public class CookieCrackerWinterTreasure4BTileSet : CookieCrackerTreasureTileSet {
        public CookieCrackerWinterTreasure4BTileSet() : base(
            30,
            new Vector2Int[]{
                new Vector2Int(1, 0),
                new Vector2Int(2, 0),
                new Vector2Int(0, 1),
                new Vector2Int(1, 1),
            },
            
            new SkyAssetPrefab(AssetLoadType.ASSETBUNDLE, new string[]{"festival/winter/prefabs", "TreasureView_Winter_4B",}) ) {}
    }
} // namespace Miraren.AdorableGarden.Template
