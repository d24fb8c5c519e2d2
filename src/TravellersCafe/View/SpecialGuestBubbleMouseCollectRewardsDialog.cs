using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The bubble mouse's reward dialog: the bubble at the size it reached and the reward won.
    /// </summary>
    public class SpecialGuestBubbleMouseCollectRewardsDialog : SpecialGuestWatchAdsDialog
    {
        public Transform bubbleTrans;
        public UIChest uiReward;
    }
}
