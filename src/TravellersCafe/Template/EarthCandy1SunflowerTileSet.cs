/*
 * Candy tile set of one cell at (0,0), passing the number 20 and the sunflower earth treasure
 * prefab to the base constructor.
 */
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
    public class EarthCandy1SunflowerTileSet : HarvestSpiceCandyTileSet
    {
        public EarthCandy1SunflowerTileSet() : base(20, new[] {new Vector2Int(0, 0)},
            new SkyAssetPrefab(AssetLoadType.Addressables, "liveevent/staticstore/earth/prefabs", "EarthTreasureView_1_Sunflower"))
        {
        }
    }
}
