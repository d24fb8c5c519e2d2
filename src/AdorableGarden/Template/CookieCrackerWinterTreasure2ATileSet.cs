//%archetypeBaseClass
using Miraren;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.Template {
    /// <summary>
    /// Covers two cells in one column, (0, 0) and (0, 1), and keeps 20 as the first base argument.
    /// Its view is one prefab from the winter prefabs asset bundle.
    /// </summary>
    public class CookieCrackerWinterTreasure2ATileSet : CookieCrackerTreasureTileSet {
        public CookieCrackerWinterTreasure2ATileSet() : base(
            20,
            new Vector2Int[]{
                new Vector2Int(0, 0),
                new Vector2Int(0, 1),
            },
            
            new SkyAssetPrefab(AssetLoadType.ASSETBUNDLE, new string[]{"festival/winter/prefabs", "TreasureView_Winter_2A",}) ) {}
    }
} // namespace Miraren.AdorableGarden.Template
