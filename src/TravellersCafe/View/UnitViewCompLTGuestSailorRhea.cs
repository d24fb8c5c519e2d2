using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The limited time guest Sailor Rhea's view part.
    /// </summary>
    public class UnitViewCompLTGuestSailorRhea : UnitViewComp
    {
        public GameObject transformVfxInstance;
        public SkyAssetPrefab transformVfxPrefab;
    }
}
