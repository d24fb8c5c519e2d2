//%archetypeBaseClass
using Miraren;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.Template {
    /// <summary>
    /// Covers five cells inside a 2×4 area: (1, 0), (1, 1), (0, 2), (1, 2) and (0, 3). It keeps 40
    /// as the first base argument and loads its view from the winter prefabs bundle.
    /// </summary>
    public class CookieCrackerWinterTreasure5BTileSet : CookieCrackerTreasureTileSet {
        public CookieCrackerWinterTreasure5BTileSet() : base(
            40,
            new Vector2Int[]{
                new Vector2Int(1, 0),
                new Vector2Int(1, 1),
                new Vector2Int(0, 2),
                new Vector2Int(1, 2),
                new Vector2Int(0, 3),
            },
            
            new SkyAssetPrefab(AssetLoadType.ASSETBUNDLE, new string[]{"festival/winter/prefabs", "TreasureView_Winter_5B",}) ) {}
    }
} // namespace Miraren.AdorableGarden.Template
