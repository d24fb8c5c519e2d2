using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One of the moon rabbit's rewards, revealed for a right answer.
    /// </summary>
    public partial class SpecialGuestMoonRabbitRewardView : MonoBehaviour
    {
        public UIChestInfo chestInfo;
    }
}
