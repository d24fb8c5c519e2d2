/*
 * Builds the second daily store offer: a set holding one offer, valid for the current daily
 * purchase window. Unlike the other daily generators, its three reward chests are fixed and do not
 * depend on any earlier purchase. The offer is priced from the store template's dailyMid entry and
 * dated from 86400 seconds before the next daily reset up to that reset. Its boughtCount is then
 * filled from the store manager's daily purchase counts.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferDailyBGenerator : SkyOfferGenerator
    {
        /// <summary>
        /// This constant is the offer id, the set id and the dailyPurchaseCount key. Renaming it
        /// means earlier recorded purchases no longer match, so boughtCount reads 0.
        /// </summary>
        public const string OFFER_ID        = "DailyOfferB";

        /// <summary>
        /// Always true, so this offer is generated whatever the context or the current offer sets.
        /// </summary>
        public override bool IsCanGenerate (GardenLogicContext          context,
                                            List<SkySpecialOfferSetBase> curOfferSets)
        {
            return true;
        }

        public override string GetOfferId () { return OFFER_ID; }

        public override long GetPopupOfferCD () { return 86400L; }

        /// <summary>
        /// The price comes from the template's dailyMid entry, which sits between dailySmall in
        /// generator A and dailyLarge in generator C.
        /// </summary>
        public override LootChest GetOfferCost ()
        {
            return SkyStoreTemplate.GetTemplate ().dailyMid.ToLootChest ();
        }

        public override SkySpecialOfferSetBase GenerateOfferSet (GardenLogicContext context)
        {
            LootChest itemChest1 = null;
            LootChest itemChest2 = null;
            LootChest itemChest3 = null;

            // Rewards are 280 honey, given as an IdleNum, plus 240 gems and one big outfit
            // lootbox. No NoAdsForever branch applies here.
            itemChest1= LootChest.ChestHoney (new IdleNum (280d));
            itemChest2 = LootChest.ChestGems (240);
            itemChest3 = LootChest.ChestLootbox ("BigOutfitLootboxTemplate", 1);
            
            
            // Both name arguments reuse the "Offer/Daily/Jacob" key, and the chest order here is
            // the display slot order passed to Create_v1.
            SkySpecialOffer curOffer = SkySpecialOffer.Create_v1 (OFFER_ID,
                                                                  "Offer/Daily/Jacob",
                                                                  "Offer/Daily/Jacob", 3f, 2,
                                                                  GetOfferCost (), new []
                                                                   {
                                                                       itemChest1, itemChest2,
                                                                       itemChest3
                                                                   });

            // The end is the next daily reset and the begin is 86400 seconds earlier. For example,
            // an end of 172,800 gives a begin of 86,400.
            long           endTime         = context.Game.GetNextDailyPurchaseResetAt ();
            long           beginTime       = endTime - 86400L;
            SkySpecialOfferSet result = new SkySpecialOfferSet (OFFER_ID,
                                                                "Offer/Daily/Jacob",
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
            
            // Copies the stored daily purchase count for this offer's id, or 0 when the store
            // manager has no entry; three recorded buys give boughtCount 3.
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
        /// The popup and store background prefabs both come from the permanent offers folder and
        /// end in the "DailyB" suffix.
        /// </summary>
        public override SkyAssetPrefab GetPopupPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "meta/store/offers/permanent/prefabs",
                                       "StoreOfferPopup_DailyB");
        }

        public override SkyAssetPrefab GetStoreOfferPrefab ()
        {
            return new SkyAssetPrefab (AssetLoadType.Sky, "meta/store/offers/permanent/prefabs",
                                       "StoreOffer_BG_DailyB");
        }

        public override string GetOfferPopupCategory () { return OFFER_CATEGORY_DAILY; }

        public override bool IsShowBuyItems () { return true; }
    }
}
