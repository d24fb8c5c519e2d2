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
        /// <summary>
        /// The view comps the unit's prefab carries (a guest's order bubble and anger), added to its view when it is made.
        /// </summary>
        public System.Type[] unitViewComps = new System.Type[0];
    }
}
