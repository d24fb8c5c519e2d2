/*
 * Candy tile set of four cells, (1,0), (0,1), (1,1) and (1,2), with the number 30. The hanging
 * flower set passes the same cells and number; only the prefab differs.
 */
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
    public class EarthCandy4DaisiesTileSet : HarvestSpiceCandyTileSet
    {
        public EarthCandy4DaisiesTileSet() : base(30, new[] {new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(1, 1), new Vector2Int(1, 2)},
            new SkyAssetPrefab(AssetLoadType.Addressables, "liveevent/staticstore/earth/prefabs", "EarthTreasureView_4_Daisies"))
        {
        }
    }
}
