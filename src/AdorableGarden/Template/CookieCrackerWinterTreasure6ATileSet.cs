//%archetypeBaseClass
using Miraren;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.Template {
    /// <summary>
    /// Lists six cells spread over a 4×4 area, with 40 as the first base argument. The corner cell
    /// (0, 3) touches the others only diagonally, through (1, 2).
    /// </summary>
    public class CookieCrackerWinterTreasure6ATileSet : CookieCrackerTreasureTileSet {
        public CookieCrackerWinterTreasure6ATileSet() : base(
            40,
            new Vector2Int[]{
                new Vector2Int(2, 0),
                new Vector2Int(1, 1),
                new Vector2Int(2, 1),
                new Vector2Int(3, 1),
                new Vector2Int(1, 2),
                new Vector2Int(0, 3),
            },
            
            new SkyAssetPrefab(AssetLoadType.ASSETBUNDLE, new string[]{"festival/winter/prefabs", "TreasureView_Winter_6A",}) ) {}
    }
} // namespace Miraren.AdorableGarden.Template
