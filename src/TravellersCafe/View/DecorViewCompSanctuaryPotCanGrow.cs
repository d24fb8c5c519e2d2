using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A sanctuary pot's icon when something can be planted.
    /// </summary>
    public class DecorViewCompSanctuaryPotCanGrow : DecorViewCompUIIcon
    {
        public GameObject iconInstance;
    }
}
