/*
 * Builds the first daily store offer: a set holding one offer, valid for the current daily
 * purchase window. GenerateOfferSet chooses three reward chests depending on whether the player
 * has ever bought "NoAdsForever". It prices them with the store template's dailySmall entry and
 * dates the set from 86400 seconds before the next daily reset up to that reset. Finally it copies
 * the offer's recorded daily purchase count from the store manager onto the offer.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferDailyAGenerator : SkyOfferGenerator
    {
        /// <summary>
        /// This constant is the offer id, the set id and the key into dailyPurchaseCount. Changing
        /// it makes existing count entries stop matching, so boughtCount would read 0.
        /// </summary>
        public const string OFFER_ID        = "DailyOfferA";

        /// <summary>
        /// Has no conditions: the offer is generated whatever the context or the offer sets already
        /// present.
        /// </summary>
        public override bool IsCanGenerate (GardenLogicContext          context,
                                            List<SkySpecialOfferSetBase> curOfferSets)
        {
            return true;
        }

        public override string GetOfferId () { return OFFER_ID; }

        /// <summary>
        /// Returns 86400, the number of seconds in a day, which is the same length as the offer
        /// window built below.
        /// </summary>
        public override long GetPopupOfferCD () { return 86400L; }

        /// <summary>
        /// The price comes from the dailySmall entry of store template data rather than being
        /// hard-coded here.
        /// </summary>
        public override LootChest GetOfferCost ()
        {
            return SkyStoreTemplate.GetTemplate ().dailySmall.ToLootChest ();
        }

        public override SkySpecialOfferSetBase GenerateOfferSet (GardenLogicContext context)
        {
            LootChest itemChest1 = null;
            LootChest itemChest2 = null;
            LootChest itemChest3 = null;

            // Any recorded NoAdsForever purchase chooses the first set: 120 gems, 3 small gold
            // tokens and 3 small outfit lootboxes. Without one, the player gets 6 SkipAdTix, 120
            // gems and 3 small gold tokens.
            if (context.game.storeManager.GetPurchaseCount ("NoAdsForever") > 0)
            {
                itemChest1 = LootChest.ChestGems (120);
                itemChest2 = LootChest.ChestGoldTokenSmall (3);
                itemChest3 =
                    LootChest.ChestLootbox ("SmallOutfitLootboxTemplate", 3);
            }
            else
            {
                itemChest1 = LootChest.ChestSkipAdTix (6);
                itemChest2 = LootChest.ChestGems (120);
                itemChest3 = LootChest.ChestGoldTokenSmall (3);
            }
            
            // Both name arguments use the same "Offer/Daily/Ruby" key, and the chest array keeps
            // the slot order chosen above.
            SkySpecialOffer curOffer = SkySpecialOffer.Create_v1 (OFFER_ID, "Offer/Daily/Ruby", 
                    "Offer/Daily/Ruby",
                        2f, 2, GetOfferCost (), new []
                {
                    itemChest1, itemChest2, itemChest3
                });

            // The window ends at the next daily reset and starts exactly 86400 seconds earlier.
            // For example, a reset at 1,000,086,400 gives a begin time of 1,000,000,000.
            long           endTime         = context.Game.GetNextDailyPurchaseResetAt ();
            long           beginTime       = endTime - 86400L;
            // The set holds only this one offer and reuses OFFER_ID and the Ruby key.
            SkySpecialOfferSet result = new SkySpecialOfferSet (OFFER_ID,
                                                                       "Offer/Daily/Ruby",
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

            // boughtCount is 0 when the store manager has no entry for the offer id. Otherwise it
            // is the stored count; for example, two recorded purchases give boughtCount 2.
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

        public override SkyAssetPrefab GetPopupPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "meta/store/offers/permanent/prefabs",
                                       "StoreOfferPopup_DailyA");
        }

        public override SkyAssetPrefab GetStoreOfferPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "meta/store/offers/permanent/prefabs",
                                       "StoreOffer_BG_DailyA");
        }

        public override string GetOfferPopupCategory () { return OFFER_CATEGORY_DAILY; }

        public override bool IsShowBuyItems () { return true; }
    }
}
