//%archetypeBaseClass
using Miraren;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.Template {
    /// <summary>
    /// Uses exactly the same three-cell footprint, (1, 0), (0, 1) and (1, 1), and the same value 30
    /// as the 3A treasure. Only the prefab name passed to the asset bundle differs.
    /// </summary>
    public class CookieCrackerWinterTreasure3BTileSet : CookieCrackerTreasureTileSet {
        public CookieCrackerWinterTreasure3BTileSet() : base(
            30,
            new Vector2Int[]{
                new Vector2Int(1, 0),
                new Vector2Int(0, 1),
                new Vector2Int(1, 1),
            },
            
            new SkyAssetPrefab(AssetLoadType.ASSETBUNDLE, new string[]{"festival/winter/prefabs", "TreasureView_Winter_3B",}) ) {}
    }
} // namespace Miraren.AdorableGarden.Template
