using UnityEngine;

namespace Miraren.AdorableGarden.Template
{
    // The Spring treasures its collection lists past 5A, which src does not define: plain shapes of
    // their cell counts, worth 40 like the other five-and-more-cell treasures, with the theme's prefab names.
    public class CookieCrackerSpringTreasure5BTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerSpringTreasure5BTileSet()
            : base(40, new Vector2Int[] { new Vector2Int(0, 0), new Vector2Int(1, 0), new Vector2Int(2, 0), new Vector2Int(0, 1), new Vector2Int(1, 1) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spring/prefabs", "TreasureView_Spring_5B"))
        {
        }
    }

    public class CookieCrackerSpringTreasure6ATileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerSpringTreasure6ATileSet()
            : base(40, new Vector2Int[] { new Vector2Int(0, 0), new Vector2Int(1, 0), new Vector2Int(2, 0), new Vector2Int(0, 1), new Vector2Int(1, 1), new Vector2Int(2, 1) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spring/prefabs", "TreasureView_Spring_6A"))
        {
        }
    }

    public class CookieCrackerSpringTreasure7ATileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerSpringTreasure7ATileSet()
            : base(40, new Vector2Int[] { new Vector2Int(0, 0), new Vector2Int(1, 0), new Vector2Int(2, 0), new Vector2Int(0, 1), new Vector2Int(1, 1), new Vector2Int(2, 1), new Vector2Int(1, 2) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spring/prefabs", "TreasureView_Spring_7A"))
        {
        }
    }
}
