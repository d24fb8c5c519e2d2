/*
 * Candy tile set of two cells, (0,0) and (0,1), passing the number 20 and the clover earth
 * treasure prefab to the base constructor.
 */
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
    public class EarthCandy2CloverTileSet : HarvestSpiceCandyTileSet
    {
        public EarthCandy2CloverTileSet() : base(20, new[] {new Vector2Int(0, 0), new Vector2Int(0, 1)},
            new SkyAssetPrefab(AssetLoadType.Addressables, "liveevent/staticstore/earth/prefabs", "EarthTreasureView_2_Clover"))
        {
        }
    }
}
