using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The bakery oven's alert icon (bread can be baked).
    /// </summary>
    public class DecorViewCompBakeryOvenAlert : DecorViewCompUIIcon
    {
        public int updateFrameCount;

        /// <summary>
        /// A blank prefab has no parts: the alert is a blank oven alert.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            iconPrefab = iconPrefab ?? new SkyAssetPrefab(AssetLoadType.addressable, "bakery/bakebread/prefabs", "Alert_BakeryBakeOnOven") { component = typeof(BakeryOvenAlert) };
        }
    }
}
