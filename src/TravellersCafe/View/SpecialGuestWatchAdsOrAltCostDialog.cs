using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A special guest's reward dialog whose multiplier can be paid by an ad or by an alternative cost.
    /// </summary>
    public class SpecialGuestWatchAdsOrAltCostDialog : SpecialGuestWatchAdsDialog
    {
        public UIButton altCostAcceptButton;
        public UIChest uiAltCost;

        public System.Action AltCostAcceptedCallback { get; set; }

        /// <summary>
        /// A blank prefab has no parts: the confirm dialog's make them (the alternative cost and its button too), here the
        /// two multiply buttons get their texts and the alternative cost button runs its click.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            acceptButton.buttonText ??= acceptButton.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
            altCostAcceptButton.buttonText ??= altCostAcceptButton.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
            altCostAcceptButton.onClick.AddListener(OnAltCostAcceptButtonClick);
        }

        public void OnAltCostAcceptButtonClick()
        {
            Close();
            AltCostAcceptedCallback?.Invoke();
        }
    }
}
