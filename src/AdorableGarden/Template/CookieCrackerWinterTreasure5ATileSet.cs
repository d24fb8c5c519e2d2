//%archetypeBaseClass
using Miraren;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.Template {
    /// <summary>
    /// Covers five cells inside a 3×3 area, (1, 0), (0, 1), (1, 1), (1, 2) and (2, 2), all joined
    /// by shared edges. The first base argument rises to 40.
    /// </summary>
    public class CookieCrackerWinterTreasure5ATileSet : CookieCrackerTreasureTileSet {
        public CookieCrackerWinterTreasure5ATileSet() : base(
            40,
            new Vector2Int[]{
                new Vector2Int(1, 0),
                new Vector2Int(0, 1),
                new Vector2Int(1, 1),
                new Vector2Int(1, 2),
                new Vector2Int(2, 2),
            },
            
            new SkyAssetPrefab(AssetLoadType.ASSETBUNDLE, new string[]{"festival/winter/prefabs", "TreasureView_Winter_5A",}) ) {}
    }
} // namespace Miraren.AdorableGarden.Template
