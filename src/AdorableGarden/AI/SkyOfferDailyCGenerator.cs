/*
 * Builds the third daily store offer: a set holding one offer, valid for the current daily
 * purchase window. GenerateOfferSet switches the first two reward chests depending on whether
 * "NoAdsForever" has been bought. It prices the offer from the store template's dailyLarge entry
 * and spans the set from 86400 seconds before the next daily reset up to that reset. Before
 * returning, it stamps the offer with its recorded daily purchase count from the store manager.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferDailyCGenerator : SkyOfferGenerator
    {
        /// <summary>
        /// This constant is the offer id, the set id and the key read from dailyPurchaseCount. A
        /// different value would make existing counts read as 0.
        /// </summary>
        public const string OFFER_ID        = "DailyOfferC";

        /// <summary>
        /// Unconditional, so the offer is generated whatever the context or the other offer sets.
        /// </summary>
        public override bool IsCanGenerate (GardenLogicContext          context,
                                            List<SkySpecialOfferSetBase> curOfferSets)
        {
            return true;
        }

        public override string GetOfferId () { return OFFER_ID; }

        public override long GetPopupOfferCD () { return 86400L; }

        /// <summary>
        /// The price comes from the dailyLarge entry of the store template, not from this class.
        /// </summary>
        public override LootChest GetOfferCost ()
        {
            return SkyStoreTemplate.GetTemplate ().dailyLarge.ToLootChest ();
        }

        public override SkySpecialOfferSetBase GenerateOfferSet (GardenLogicContext context)
        {
            LootChest itemChest1 = null;
            LootChest itemChest2 = null;
            LootChest itemChest3 = null;

            // With any NoAdsForever purchase, the rewards are 400 gems, 520 honey and 2 big outfit
            // lootboxes.
            if (context.game.storeManager.GetPurchaseCount ("NoAdsForever") > 0)
            {
                itemChest1 = LootChest.ChestGems (400);
                itemChest2 = LootChest.ChestHoney (520);
                itemChest3 = LootChest.ChestLootbox ("BigOutfitLootboxTemplate",
                                                     2);
            }
            else
            {
                // Without that purchase, the first two slots become 20 SkipAdTix and 420 gems; the
                // third slot is 2 big outfit lootboxes in both branches.
                itemChest1 = LootChest.ChestSkipAdTix (20);
                itemChest2 = LootChest.ChestGems (420);
                itemChest3 = LootChest.ChestLootbox ("BigOutfitLootboxTemplate",
                                                     2);
            }
            
            // Both name arguments reuse the "Offer/Daily/Ashley" key, and the chests are passed in
            // slot order.
            SkySpecialOffer curOffer = SkySpecialOffer.Create_v1 (OFFER_ID,
                                                                  "Offer/Daily/Ashley",
                                                                  "Offer/Daily/Ashley", 3f, 2,
                                                                  GetOfferCost (), new []
                                                                   {
                                                                       itemChest1, itemChest2,
                                                                       itemChest3
                                                                   });

            // The window runs from 86400 seconds before the next daily reset up to the reset. For
            // example, a reset at 90,000 gives a begin time of 3,600.
            long           endTime         = context.Game.GetNextDailyPurchaseResetAt ();
            long           beginTime       = endTime - 86400L;
            SkySpecialOfferSet result = new SkySpecialOfferSet (OFFER_ID,
                                                                "Offer/Daily/Ashley",
                                                                System.DateTimeOffset
                                                                     .FromUnixTimeSeconds (
                                                                         beginTime),
                                                                System.DateTimeOffset
                                                                     .FromUnixTimeSeconds (
                                                                         endTime),
                                                                new SkySpecialOffer[]
                                                                {
                                                                    curOffer
                                                                }, null, 1);
            // boughtCount takes the stored daily count for the offer id, or stays 0 when no entry
            // exists. For example, one recorded buy gives 1.
            foreach (var item in result.offers)
            {
                int innerval = 0;
                if (context.Game.storeManager.dailyPurchaseCount.ContainsKey (curOffer.id))
                {
                    innerval = context.Game.storeManager.dailyPurchaseCount[curOffer.id];
                }

                curOffer.boughtCount = innerval;
            }
            
            return result;
        }

        /// <summary>
        /// The popup and store background prefabs come from the permanent offers folder with the
        /// "DailyC" suffix.
        /// </summary>
        public override SkyAssetPrefab GetPopupPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "meta/store/offers/permanent/prefabs",
                                       "StoreOfferPopup_DailyC");
        }

        public override SkyAssetPrefab GetStoreOfferPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "meta/store/offers/permanent/prefabs",
                                       "StoreOffer_BG_DailyC");
        }

        public override string GetOfferPopupCategory () { return OFFER_CATEGORY_DAILY; }

        public override bool IsShowBuyItems () { return true; }
    }
}
