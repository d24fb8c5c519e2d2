/*
 * Candy tile set of five cells, (1,0), (0,1), (1,1), (0,2) and (1,2), passing the number 40 and
 * the five-dandelions earth treasure prefab to the base constructor.
 */
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
    public class EarthCandy5DandelionsTileSet : HarvestSpiceCandyTileSet
    {
        public EarthCandy5DandelionsTileSet() : base(40, new[] {new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(1, 1), new Vector2Int(0, 2), new Vector2Int(1, 2)},
            new SkyAssetPrefab(AssetLoadType.Addressables, "liveevent/staticstore/earth/prefabs", "EarthTreasureView_5_Dandelions"))
        {
        }
    }
}
