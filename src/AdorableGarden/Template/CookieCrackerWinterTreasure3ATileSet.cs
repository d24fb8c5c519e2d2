//%archetypeBaseClass
using Miraren;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.Template {
    /// <summary>
    /// Covers three cells of a 2×2 block, (1, 0), (0, 1) and (1, 1), leaving out (0, 0). The first
    /// base argument rises to 30, and the view is one prefab from the winter bundle.
    /// </summary>
    public class CookieCrackerWinterTreasure3ATileSet : CookieCrackerTreasureTileSet {
        public CookieCrackerWinterTreasure3ATileSet() : base(
            30,
            new Vector2Int[]{
                new Vector2Int(1, 0),
                new Vector2Int(0, 1),
                new Vector2Int(1, 1),
            },
            
            new SkyAssetPrefab(AssetLoadType.ASSETBUNDLE, new string[]{"festival/winter/prefabs", "TreasureView_Winter_3A",}) ) {}
    }
} // namespace Miraren.AdorableGarden.Template
