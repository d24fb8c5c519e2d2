//%archetypeBaseClass
using Miraren;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.Template {
    /// <summary>
    /// Passes 20 as the first base argument, a footprint of one cell at offset (0, 0), and one
    /// prefab loaded from the winter prefabs asset bundle.
    /// </summary>
    public class CookieCrackerWinterTreasure1ATileSet : CookieCrackerTreasureTileSet {
        public CookieCrackerWinterTreasure1ATileSet() : base(
            20,
            new Vector2Int[]{
                new Vector2Int(0, 0),
            },
            
            new SkyAssetPrefab(AssetLoadType.ASSETBUNDLE, new string[]{"festival/winter/prefabs", "TreasureView_Winter_1A",}) ) {}
    }
} // namespace Miraren.AdorableGarden.Template
