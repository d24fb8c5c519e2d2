using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One of the stork's gifts to pick.
    /// </summary>
    public class SpecialGuestStorkGiftButton : MonoBehaviour
    {
    }
}
