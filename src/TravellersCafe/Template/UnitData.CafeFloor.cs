using System.Collections.Generic;

namespace Miraren.TravellersCafe.Template
{
    public partial class UnitData
    {
        public SkyAssetSprite fullSprite;
        public SkyAssetSprite portraitSprite;
        public SkyAssetPrefab unitViewSpritePrefab;
        /// <summary>
        /// Prefabs the unit brings for particular uses, by use (e.g. "UnitSpriteWalk").
        /// </summary>
        public Dictionary<string, SkyAssetPrefab> customPrefabs = new Dictionary<string, SkyAssetPrefab>();
    }
}
