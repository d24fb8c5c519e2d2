using System;
using Miraren.UI;
using TMPro;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A tips claim dialog: the tips ready (uiResource), how full the store is (capacityBar), the
    /// production rate and the cap, and a plain and an ad-boosted claim button; whoever opens it
    /// hands the two choices on through onClaimButtonClick and onClaimWithAdsButtonsClick.
    /// </summary>
    public class TipsClaimView : UIOverlay
    {
        public UIResource uiResource;
        public UIChest uiAdsCost;
        public UIFillBarMulti capacityBar;
        public TMP_Text prodRateText;
        public TMP_Text maxCountText;
        public UIButton claimButton;
        public UIButton claimWithAdsButton;

        public event Action onClaimButtonClick;
        public event Action onClaimWithAdsButtonsClick;

        void Awake()
        {
            BlankPrefabParts.Add(BlankPrefabParts.Add(this).claimWithAdsButton);
            claimButton?.onClick.AddListener(OnClaimButtonClick);
            claimWithAdsButton?.onClick.AddListener(OnClaimWithAdsButtonClick);
        }

        public void OnClaimButtonClick()
        {
            onClaimButtonClick?.Invoke();
        }

        public void OnClaimWithAdsButtonClick()
        {
            onClaimWithAdsButtonsClick?.Invoke();
        }
    }
}
