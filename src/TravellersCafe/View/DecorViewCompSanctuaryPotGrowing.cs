using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A sanctuary pot's icon while its item grows.
    /// </summary>
    public class DecorViewCompSanctuaryPotGrowing : DecorViewCompUIIcon
    {
        public GameObject iconInstance;
    }
}
