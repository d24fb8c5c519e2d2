using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A sanctuary maker's icon while it crafts.
    /// </summary>
    public class DecorViewCompSanctuaryMakerCrafting : DecorViewCompUIIcon
    {
        public GameObject iconInstance;
    }
}
