/*
 * Searches the offer sets held in SkyStoreData, either across every array GetAllOfferSets returns
 * or within the arrays grouped for one SkySpecialOfferType. The lookups walk the arrays in the
 * order they are returned and stop at the first match, so an id found in several sets resolves to
 * the earliest. GetOfferTypeByOfferId builds on GetOffersByType by trying each type in turn and
 * reporting the first that holds the offer. The three plain id lookups return null for a null or
 * empty id without searching.
 */
using System.Collections.Generic;
using Miraren.Util;

namespace Miraren.SkyStore
{
    public static class SkyStoreDataExt
    {
        public static SkySpecialOffer GetOfferById(SkyStoreData storeData, string offerId)
        {
            if (string.IsNullOrEmpty(offerId))
            {
                return null;
            }

            var offerSetArrays = storeData.GetAllOfferSets();
            // Null arrays are skipped rather than ending the search.
            foreach (var offerSetArray in offerSetArrays)
            {
                if (offerSetArray == null)
                {
                    continue;
                }

                foreach (var offerSet in offerSetArray)
                {
                    // FindOfferById does the matching within a set; the search stops at the first
                    // set that returns an offer.
                    var offer = offerSet.FindOfferById(offerId);
                    if (offer != null)
                    {
                        return offer;
                    }
                }
            }

            return null;
        }

        public static SkySpecialOfferSetBase GetOfferSetById(SkyStoreData storeData, string offerSetId)
        {
            if (string.IsNullOrEmpty(offerSetId))
            {
                return null;
            }

            var offerSetArrays = storeData.GetAllOfferSets();
            foreach (var offerSetArray in offerSetArrays)
            {
                if (offerSetArray == null)
                {
                    continue;
                }

                foreach (var offerSet in offerSetArray)
                {
                    // Compares the set's own id, not the ids of its offers; the null-conditional
                    // lets an empty slot be passed over.
                    if (offerSet?.id == offerSetId)
                    {
                        return offerSet;
                    }
                }
            }

            return null;
        }

        public static SkySpecialOfferSetBase GetOfferSetByOfferId(SkyStoreData storeData, string offerId)
        {
            if (string.IsNullOrEmpty(offerId))
            {
                return null;
            }

            var offerSetArrays = storeData.GetAllOfferSets();
            foreach (var offerSetArray in offerSetArrays)
            {
                if (offerSetArray == null)
                {
                    continue;
                }

                foreach (var offerSet in offerSetArray)
                {
                    // Returns the set that contains the offer rather than the offer itself, in the
                    // same first-match order as GetOfferById.
                    if (offerSet.FindOfferById(offerId) != null)
                    {
                        return offerSet;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Groups the store's arrays for one offer type. Arrays in the returned list may be null,
        /// except festOfferSets, which is added only when present. Unknown and unlisted types
        /// return null.
        /// </summary>
        public static List<SkySpecialOfferSetBase[]> GetOffersByType(SkyStoreData storeData, SkySpecialOfferType offerType)
        {
            switch (offerType)
            {
                case SkySpecialOfferType.Unknown:
                    return null;
                case SkySpecialOfferType.Permanent:
                    var permanentOfferSets = new List<SkySpecialOfferSetBase[]>();
                    if (storeData.festOfferSets != null)
                    {
                        permanentOfferSets.Add(storeData.festOfferSets);
                    }
                    permanentOfferSets.Add(storeData.permanentOffers);
                    permanentOfferSets.Add(storeData.limitedTimeOffers);
                    return permanentOfferSets;
                case SkySpecialOfferType.Paygo:
                    var paygoOfferSets = new List<SkySpecialOfferSetBase[]> { storeData.skipItsOffers, storeData.coinsOfferSets, storeData.cashOfferSets, storeData.gemOfferSets };
                    return paygoOfferSets;
                case SkySpecialOfferType.VoucherBook:
                    var voucherOfferSets = new List<SkySpecialOfferSetBase[]> { storeData.voucherOfferSets };
                    return voucherOfferSets;
                case SkySpecialOfferType.Lootbox:
                    var lootBoxOfferSets = new List<SkySpecialOfferSetBase[]> { storeData.lootboxOfferSets };
                    return lootBoxOfferSets;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Tries each SkySpecialOfferType in the order EnumUtil.GetValues yields them and returns
        /// the first whose arrays contain the offer. Unknown is passed over because GetOffersByType
        /// returns null for it. For example, an offer inside festOfferSets yields Permanent, and an
        /// id found in no set yields Unknown.
        /// </summary>
        public static SkySpecialOfferType GetOfferTypeByOfferId(SkyStoreData storeData, string offerId)
        {
            var specialOfferTypes = EnumUtil.GetValues<SkySpecialOfferType>();
            foreach (var specialOfferType in specialOfferTypes)
            {
                var offers = GetOffersByType(storeData, specialOfferType);
                if (offers == null)
                {
                    continue;
                }

                foreach (var offer in offers)
                {
                    if (offer == null)
                    {
                        continue;
                    }

                    foreach (var offerSet in offer)
                    {
                        if (offerSet?.FindOfferById(offerId) != null)
                        {
                            return specialOfferType;
                        }
                    }
                }
            }

            return SkySpecialOfferType.Unknown;
        }
    }
}
