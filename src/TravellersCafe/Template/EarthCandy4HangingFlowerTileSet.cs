/*
 * Candy tile set with the same four cells, (1,0), (0,1), (1,1) and (1,2), and the same number 30
 * as the daisies set, differing only in its hanging flower prefab.
 */
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
    public class EarthCandy4HangingFlowerTileSet : HarvestSpiceCandyTileSet
    {
        public EarthCandy4HangingFlowerTileSet() : base(30, new[] {new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(1, 1), new Vector2Int(1, 2)},
            new SkyAssetPrefab(AssetLoadType.Addressables, "liveevent/staticstore/earth/prefabs", "EarthTreasureView_4_HangingFlower"))
        {
        }
    }
}
