using System.Collections.Generic;

namespace Miraren.TravellersCafe.Template
{
    public partial class DecorData
    {
        /// <summary>
        /// Sold in the decor purchase list (otherwise only won or crafted).
        /// </summary>
        public bool isPurchaseList;
        /// <summary>
        /// How the decor is drawn in its decor set's view.
        /// </summary>
        public SkyAssetPrefab decorSetPrefab;
        /// <summary>
        /// Prefabs the decor brings for particular uses, by use (e.g. "BakeBread").
        /// </summary>
        public Dictionary<string, SkyAssetPrefab> customPrefabs = new Dictionary<string, SkyAssetPrefab>();
        /// <summary>
        /// The view comps (DecorViewComp types) the decor's prefab carries.
        /// </summary>
        public System.Type[] decorViewComps = new System.Type[0];
    }
}
