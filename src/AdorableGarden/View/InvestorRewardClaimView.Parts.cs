using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class InvestorRewardClaimView
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the ad button's click claiming the reward and the
        /// gem button's claiming it twice for gems.
        /// </summary>
        void Awake()
        {
            if (adClaimButton == null)
            {
                BlankPrefabParts.Add(this);
                adClaimButton.button.onClick.AddListener(OnClaimButtonClick);
                gemClaimButton.button.onClick.AddListener(OnPremiumClaimButtonClick);
            }
        }
    }
}
