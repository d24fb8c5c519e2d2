/*
 * Candy tile set with the same two cells, (0,0) and (0,1), and the same number 20 as the clover
 * set; only the dandelions prefab differs.
 */
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
    public class EarthCandy2DandelionsTileSet : HarvestSpiceCandyTileSet
    {
        public EarthCandy2DandelionsTileSet() : base(20, new[] {new Vector2Int(0, 0), new Vector2Int(0, 1)},
            new SkyAssetPrefab(AssetLoadType.Addressables, "liveevent/staticstore/earth/prefabs", "EarthTreasureView_2_Dandelions"))
        {
        }
    }
}
