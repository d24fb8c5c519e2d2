using System.Collections.Generic;

namespace Miraren.TravellersCafe.Template
{
    public partial class SkinData
    {
        /// <summary>
        /// Stars needed before the skin shows as available (-1: never by stars).
        /// </summary>
        public int starsReq = -1;
        public SkyAssetSprite fullSprite;
        public SkyAssetSprite portraitSprite;
        public SkyAssetPrefab unitViewSpritePrefab;
        /// <summary>
        /// Prefabs the skin brings for particular uses, by use (e.g. "UnitViewAutoPromote").
        /// </summary>
        public Dictionary<string, SkyAssetPrefab> customPrefabs = new Dictionary<string, SkyAssetPrefab>();
    }
}
