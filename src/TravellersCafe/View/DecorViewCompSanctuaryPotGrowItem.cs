using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The item growing in a sanctuary pot.
    /// </summary>
    public class DecorViewCompSanctuaryPotGrowItem : DecorViewCompChildObject
    {
    }
}
