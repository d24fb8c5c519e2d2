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

        /// <summary>
        /// A blank prefab has no parts: they are made here (the confirm dialog's, the ad cost, the bubble and the
        /// reward), and the confirm dialog's buttons run their clicks.
        /// </summary>
        protected override void Awake()
        {
            BlankPrefabParts.Add(this);
            base.Awake();
        }
    }
}
