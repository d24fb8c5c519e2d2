//%archetypeBaseClass
using Miraren;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.Template {
    /// <summary>
    /// Lists four cells, (0, 0), (1, 0), (0, 1) and (1, 2), with 30 as the first base argument.
    /// Cell (1, 2) shares no edge with the other three and touches (0, 1) only at a corner.
    /// </summary>
    public class CookieCrackerWinterTreasure4ATileSet : CookieCrackerTreasureTileSet {
        public CookieCrackerWinterTreasure4ATileSet() : base(
            30,
            new Vector2Int[]{
                new Vector2Int(0, 0),
                new Vector2Int(1, 0),
                new Vector2Int(0, 1),
                new Vector2Int(1, 2),
            },
            
            new SkyAssetPrefab(AssetLoadType.ASSETBUNDLE, new string[]{"festival/winter/prefabs", "TreasureView_Winter_4A",}) ) {}
    }
} // namespace Miraren.AdorableGarden.Template
