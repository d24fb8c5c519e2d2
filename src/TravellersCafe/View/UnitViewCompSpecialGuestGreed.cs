using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The greed special guest's icon.
    /// </summary>
    public class UnitViewCompSpecialGuestGreed : UnitViewCompUIIcon
    {
        public SkyAssetPrefab danceSpritePrefab;
        public GameObject iconInstance;
    }
}
