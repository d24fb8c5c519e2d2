namespace Miraren.AdorableGarden.Model
{
    public partial class StoreManager
    {
        /// <summary>
        /// What asked for the next popup offer, while a charge waits to be spent; null when none.
        /// </summary>
        public string pendingOfferTrigger;
        /// <summary>
        /// The popup offer charges left, and when (seconds since app start) the next one comes back.
        /// </summary>
        public int offerAmmoCount = AI.GuideAIPopupOfferSubController.MAX_AMMO;
        public long offerAmmoRefillAt;
    }
}
