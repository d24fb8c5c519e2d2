using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The greed special guest's icon.
    /// </summary>
    public class UnitViewCompSpecialGuestGreed : UnitViewCompUIIcon
    {
        public SkyAssetPrefab danceSpritePrefab;

        /// <summary>
        /// A blank prefab has no parts: the waiting icon is a resource counter (the watch-ad chest).
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            iconPrefab = iconPrefab ?? new SkyAssetPrefab(AssetLoadType.Address, "units/specialguests/prefabs", "UnitAlert_SpecialGuest_Greed") { component = typeof(UIResource) };
        }
    }
}
