namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// The ids of the live-event pop-up offers, as their offer controllers define them.
    /// </summary>
    public static class OfferPopupEvent
    {
        public const string EventPopupSummerPet01 = SkyOfferEventPopupSummerPet01Controller.OFFER_ID;
        public const string EventPopupSummerPet02 = SkyOfferEventPopupSummerPet02Controller.OFFER_ID;
        public const string EventPopupSummerCatchup = SkyOfferEventPopupSummerCatchupController.OFFER_ID;
    }
}
