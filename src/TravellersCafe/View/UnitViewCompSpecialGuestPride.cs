using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The pride special guest's icon.
    /// </summary>
    public class UnitViewCompSpecialGuestPride : UnitViewCompUIIcon
    {
        public SkyAssetPrefab danceSpritePrefab;
    }
}
