/*
 * Candy tile set of three cells, (1,0), (0,1) and (0,2), which does not include (0,0), passing the
 * number 30 and the fox glove prefab to the base.
 */
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
    public class EarthCandy3FoxGloveTileSet : HarvestSpiceCandyTileSet
    {
        public EarthCandy3FoxGloveTileSet() : base(30, new[] {new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(0, 2)},
            new SkyAssetPrefab(AssetLoadType.Addressables, "liveevent/staticstore/earth/prefabs", "EarthTreasureView_3_FoxGlove"))
        {
        }
    }
}
