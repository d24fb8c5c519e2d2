/*
 * Permanent store offer for a double-gold perk bought with an IAP product. IsCanGenerate always
 * returns false, so this class never admits the offer for generation. Its other methods still
 * define the cost, the single perk reward, the bought state taken from the perk manager, and the
 * popup and store prefabs.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.SkyStore;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferX2GoldGenerator : SkyOfferGenerator
    {
        public const string OFFER_ID = "PermaX2Gold";
        const string PERMA_X2_GOLD_PERK_ID = "PermaX2PermaSharedPerkTemplate";

        public override bool IsCanGenerate(GardenLogicContext context, List<SkySpecialOfferSetBase> curOfferSets)
        {
            // Always false, whatever the context or current sets.
            return false;
        }

        public override string GetOfferId()
        {
            return OFFER_ID;
        }

        public override long GetPopupOfferCD()
        {
            // 1 days
            return 24 * 3600L;
        }

        public override LootChest GetOfferCost()
        {
            SkyStoreTemplate offerId = SkyStoreTemplate.GetTemplate();
            // The cost is the iOS and Android product pair of the x2Gold template entry.
            return LootChest.ChestIAPProduct(offerId.x2Gold.idIos, offerId.x2Gold.idAndroid);
        }

        public override SkySpecialOfferSetBase GenerateOfferSet(GardenLogicContext context)
        {
            SkyStoreTemplate offerId = SkyStoreTemplate.GetTemplate();
            // The same localization key serves as name and description, and the reward is the
            // shared permanent perk at level 1.
            SkySpecialOffer offer = SkySpecialOffer.Create_v1(OFFER_ID, "Offer/Perma/X2Gold",
                "Offer/Perma/X2Gold", 1, 1, GetOfferCost(),
                new LootChest[] {
                    LootChest.ChestPerkSharedPerma(PERMA_X2_GOLD_PERK_ID, 1)
            });
            Perk perk = context.Game.metaPerksManager.GetPerk(PERMA_X2_GOLD_PERK_ID);
            // The offer is marked bought once the perk exists above level zero, whatever raised
            // it.
            offer.boughtCount = perk != null && perk.lvl > 0 ? 1 : 0;
            // Returned as a plain set with no time window.
            return new SkySpecialOfferSetBase(OFFER_ID, (StringParamLoc)"Offer/Perma/X2Gold", new SkySpecialOffer[]
		    {
			        offer
            });
        }

        public override SkyAssetPrefab GetPopupPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.AssetBundlePrefab, new string[]
		    {
			        "meta/store/offers/permanent/prefabs",
			        "StoreOfferPopup_x2Gold"
            });
        }

        public override SkyAssetPrefab GetStoreOfferPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.AssetBundlePrefab, new string[]
		    {
			        "meta/store/offers/permanent/prefabs",
			        "StoreOffer_BG_x2Gold"
            });
        }

        public override string GetOfferPopupCategory()
        {
            // Files this popup under the permanent-offer category.
            return OfferPopupCategory.Perma;
        }
    }
}
