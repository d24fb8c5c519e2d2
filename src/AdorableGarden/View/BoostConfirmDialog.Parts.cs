using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class BoostConfirmDialog
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the ad button's click claiming the boost,
        /// the gem button's claiming it for gems and the close button's closing it.
        /// </summary>
        void Awake()
        {
            if (adClaimButton == null)
            {
                BlankPrefabParts.Add(this);
                adClaimButton.button.onClick.AddListener(OnClaimButtonClick);
                gemClaimButton.button.onClick.AddListener(OnPremiumClaimButtonClick);
                GardenView.Part<UnityEngine.UI.Button>(transform, "CloseButton").onClick.AddListener(OnCloseButtonClick);
            }
        }
    }
}
