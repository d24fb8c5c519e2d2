//%archetypeBaseClass
using Miraren;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.Template {
    /// <summary>
    /// Repeats the three-cell footprint of (1, 0), (0, 1) and (1, 1) with first argument 30.
    /// Changing these cells would make it diverge from the 3A and 3B sets, which share them.
    /// </summary>
    public class CookieCrackerWinterTreasure3CTileSet : CookieCrackerTreasureTileSet {
        public CookieCrackerWinterTreasure3CTileSet() : base(
            30,
            new Vector2Int[]{
                new Vector2Int(1, 0),
                new Vector2Int(0, 1),
                new Vector2Int(1, 1),
            },
            
            new SkyAssetPrefab(AssetLoadType.ASSETBUNDLE, new string[]{"festival/winter/prefabs", "TreasureView_Winter_3C",}) ) {}
    }
} // namespace Miraren.AdorableGarden.Template
