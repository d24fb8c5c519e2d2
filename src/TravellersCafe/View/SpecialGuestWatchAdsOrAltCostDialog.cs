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

        public void OnAltCostAcceptButtonClick()
        {
            Close();
            AltCostAcceptedCallback?.Invoke();
        }
    }
}
