using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The egg shown in the sanctuary hatchery.
    /// </summary>
    public class DecorViewCompSanctuaryHatcheryChildEgg : DecorViewCompChildObject
    {
    }
}
