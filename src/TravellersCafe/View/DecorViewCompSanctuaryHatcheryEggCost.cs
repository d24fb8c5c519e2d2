using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The cost of hatching the sanctuary egg.
    /// </summary>
    public class DecorViewCompSanctuaryHatcheryEggCost : DecorViewCompUIIcon
    {
        public SkyAssetPrefab flippedIconPrefab;
        public GameObject iconInstance;
        public SkyAssetPrefab iconPrefab;
        public Transform locIcon;
    }
}
