/*
 * Keeps one shared set of in-app product objects, built once when the type is first used and
 * handed out by GetData. Each field wraps one product string in an IapProduct, so every caller of
 * GetData sees the same objects.
 */
namespace Miraren.TravellersCafe
{
    /// <summary>
    /// The cafe store's in-app products, one field an offer.
    /// </summary>
    public class SkyStoreData
    {
        /// <summary>
        /// The priority an offer set is given when it has no store item type.
        /// </summary>
        public enum StoreItemType
        {
            /// <summary>
            /// The only member, with value 0, which is also the value of a StoreItemType that was
            /// never set.
            /// </summary>
            None,
        }

        /// <summary>
        /// Created with the type's static fields, so every product below is built only once.
        /// </summary>
        static readonly SkyStoreData data = new SkyStoreData();

        /// <summary>
        /// These fields are public and not readonly, so reassigning one through GetData changes it
        /// for every caller.
        /// </summary>
        public IapProduct iapDailyBaker = new IapProduct("cafe.daily_baker");
        public IapProduct iapDailyChef = new IapProduct("cafe.daily_chef");
        public IapProduct iapDailyIcebreaker = new IapProduct("cafe.daily_icebreaker");
        public IapProduct iapDecorBarn01 = new IapProduct("cafe.decor_barn01");
        public IapProduct iapDecorLodge01 = new IapProduct("cafe.decor_lodge01");
        public IapProduct iapDecorOven01 = new IapProduct("cafe.decor_oven01");
        public IapProduct iapDecorTruck01 = new IapProduct("cafe.decor_truck01");
        public IapProduct iapDecorWindmill01 = new IapProduct("cafe.decor_windmill01");
        /// <summary>
        /// Field names follow the product strings. Changing a string changes the IapProduct built
        /// from it, but not the field name that code refers to.
        /// </summary>
        public IapProduct iapGems100 = new IapProduct("cafe.gems100");
        public IapProduct iapLiveEvent5 = new IapProduct("cafe.live_event5");
        public IapProduct iapLiveEventPopup10 = new IapProduct("cafe.live_event_popup10");
        public IapProduct iapLiveEventPopup15 = new IapProduct("cafe.live_event_popup15");
        public IapProduct iapLiveEventPopup8 = new IapProduct("cafe.live_event_popup8");
        public IapProduct iapPetBakery01 = new IapProduct("cafe.pet_bakery01");
        public IapProduct iapPetCafe01 = new IapProduct("cafe.pet_cafe01");
        public IapProduct iapPetCamp01 = new IapProduct("cafe.pet_camp01");
        public IapProduct iapPetSanctuary01 = new IapProduct("cafe.pet_sanctuary01");
        public IapProduct iapSkinAccountant = new IapProduct("cafe.skin_accountant");
        public IapProduct iapSkinAttendant = new IapProduct("cafe.skin_attendant");
        public IapProduct iapSkinChef = new IapProduct("cafe.skin_chef");
        public IapProduct iapSkinIceBreaker = new IapProduct("cafe.skin_ice_breaker");
        public IapProduct iapSkinPromoterHigh = new IapProduct("cafe.skin_promoter_high");
        public IapProduct iapSkinPromoterLow = new IapProduct("cafe.skin_promoter_low");
        public IapProduct iapSkinWaiter = new IapProduct("cafe.skin_waiter");
        public IapProduct iapSkipAllAds = new IapProduct("cafe.skip_all_ads");
        public IapProduct iapStarter01 = new IapProduct("cafe.starter01");
        public IapProduct iapStarter02 = new IapProduct("cafe.starter02");

        public static SkyStoreData GetData()
        {
            // Returns the same instance on every call, so the result is never null.
            return data;
        }
    }
}
