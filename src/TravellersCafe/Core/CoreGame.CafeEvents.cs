using System;
using System.Collections.Generic;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.EventsData;

namespace Miraren.TravellersCafe.Core
{
    public partial class CoreGame
    {
        public Action<ModelEventPopupOfferUpdatedData> ModelEventPopupOfferUpdated;
        public Action<ModelEventSeasonalOffersUpdatedData> ModelEventSeasonalOffersUpdated;
        public Action<ModelEventPermanentOffersUpdatedData> ModelEventPermanentOffersUpdated;
        public Action<ModelEventGeneralStorePurchaseDoneData> ModelEventGeneralStorePurchaseDone;
        /// <summary>
        /// A slot shows another of its built decors.
        /// </summary>
        public Action<ModelEventDecorUpdatedData> ModelEventDecorUpdated;

        /// <summary>
        /// Replaces the popup offer (null clears it) and tells the view.
        /// </summary>
        public void UpdatePopupOffer(SkySpecialOfferSet newOfferSet)
        {
            SkySpecialOfferSet oldOfferSet = generalStoreManager.popupOffer;
            generalStoreManager.popupOffer = newOfferSet;
            ModelEventPopupOfferUpdated?.Invoke(EventDataPool.instance.GetModelEventPopupOfferUpdatedData(oldOfferSet, newOfferSet));
        }

        /// <summary>
        /// Replaces the daily (seasonal) shelf and tells the view.
        /// </summary>
        public void UpdateSeasonalOffers(List<SkySpecialOfferSet> seasonalOffers)
        {
            List<SkySpecialOfferSet> oldOffers = generalStoreManager.seasonalOffers;
            generalStoreManager.seasonalOffers = new List<SkySpecialOfferSet>(seasonalOffers);
            ModelEventSeasonalOffersUpdated?.Invoke(EventDataPool.instance.GetModelEventSeasonalOffersUpdatedData(oldOffers, generalStoreManager.seasonalOffers));
        }

        /// <summary>
        /// Replaces the permanent shelf and tells the view.
        /// </summary>
        public void UpdatePermanentOffers(List<SkySpecialOfferSet> permanentOffers)
        {
            generalStoreManager.permanentOffers = new List<SkySpecialOfferSet>(permanentOffers);
            ModelEventPermanentOffersUpdated?.Invoke(EventDataPool.instance.GetModelEventPermanentOffersUpdatedData(new List<SkySpecialOfferSetBase>(permanentOffers)));
        }

        /// <summary>
        /// The store offer set with that id, or null.
        /// </summary>
        public SkySpecialOfferSetBase GetStoreOfferSetById(string offerSetId)
        {
            foreach (SkySpecialOfferSetBase offerSet in GetStoreOffers())
            {
                if (offerSet.id == offerSetId)
                {
                    return offerSet;
                }
            }
            return null;
        }

        /// <summary>
        /// The store offer set that holds the offer with that id, or null.
        /// </summary>
        public SkySpecialOfferSetBase GetStoreOfferSetByOfferId(string offerId)
        {
            foreach (SkySpecialOfferSetBase offerSet in GetStoreOffers())
            {
                if (offerSet.FindOfferById(offerId) != null)
                {
                    return offerSet;
                }
            }
            return null;
        }

        public void UpdateTipsCache(SpecType specType) => CoreGameAIExtension.UpdateTipsCache(this, specType);

        public int GetSanctuaryAdsSpeedUpCount() => SanctuaryAISubControllerExtension.GetSanctuaryAdsSpeedUpCount(this);

        public void SetCachedSanctuaryAdsSpeedUpCount(int count) => SanctuaryAISubControllerExtension.SetCachedSanctuaryAdsSpeedUpCount(this, count);

        /// <summary>
        /// The offer with that id among the store's offers of one type (one store tab), or null.
        /// </summary>
        public SkySpecialOffer GetStoreOfferById(SkySpecialOfferType offerType, string offerId)
        {
            foreach (SkySpecialOfferSetBase offerSet in GetStoreOffersByType(offerType))
            {
                SkySpecialOffer offer = offerSet.FindOfferById(offerId);
                if (offer != null)
                {
                    return offer;
                }
            }
            return null;
        }

        /// <summary>
        /// When the quest list is next refreshed.
        /// </summary>
        public DateTimeOffset GetQuestsRefreshAt() => GetQuestRefreshAt();

        /// <summary>
        /// Whether the decor can be built now, its requirements checked and, with isCheckCurrency, its costs.
        /// </summary>
        public bool IsCanUnlockDecor(string decorId, bool isCheckCurrency = true) => IsCanUnlockDecor(decorId, true, isCheckCurrency);
    }
}
