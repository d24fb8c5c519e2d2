namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A special guest's reward dialog whose extra is paid by watching an ad (uiAdsCost shows the ad cost).
    /// </summary>
    public class SpecialGuestWatchAdsDialog : SpecialGuestConfirmDialog
    {
        public UIResource uiAdsCost;
    }
}
