/*
 * Builds a limited-time milestone store offer tied to one garden template: the decor of a premium
 * house plus a heart bonus sized from the offer's cost. IsCanGenerate decides whether the offer
 * may appear. It checks the config mode, caps garden offers at three among both active store
 * offers and pending sets, and requires no earlier purchase or expiry, enough completed gardens,
 * and no other offer using the same IAP product. GenerateOfferSet combines GetOfferId,
 * GetOfferCost and GetItemsToBuy into one offer. OfferToOfferSet then wraps it, reusing the time
 * window of an existing store status when there is one.
 */
using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.SkyStore;
using UnityEngine;
using System.Linq;
using Miraren.Util;
using Miraren.Util.Config;

namespace Miraren.AdorableGarden.AI
{
    public abstract class SkyOfferGardenGenerator : SkyOfferGenerator
    {
        /// <summary>
        /// House template whose decor counts fill the offer's contents; if it is a
        /// PremiumHouseTemplate, its icon and store prefabs are used as well.
        /// </summary>
        public string premiumHouseTemplateId { get; private set; }
        /// <summary>
        /// Passed to Create_v1 as both the offer's name and its description.
        /// </summary>
        public StringParamLoc offerName { get; private set; }
        public SkyAssetPrefab offerPrefab { get; private set; }
        /// <summary>
        /// Garden whose chapter and position within the chapter feed both the offer id and the
        /// progress comparison in IsCanGenerate.
        /// </summary>
        protected string tgtGardenTemplateId;
        /// <summary>
        /// Progress threshold compared with the completion value computed in IsCanGenerate; also
        /// the last part of the offer id.
        /// </summary>
        protected int completionCount;
        /// <summary>
        /// Cache for GetOfferId; null until the first call.
        /// </summary>
        protected string offerId;

        public SkyOfferGardenGenerator(string gardenTemplate, int completionCount,
                        string premiumHouseTemplateId, StringParamLoc offerName)
        {
            this.tgtGardenTemplateId = gardenTemplate;
            this.completionCount = completionCount;
            this.premiumHouseTemplateId = premiumHouseTemplateId;
            this.offerName = offerName;
        }

        public override string GetOfferId()
        {
            // The id is built once and then reused, so the target template or completionCount must
            // not change after the first call. For example, chapter 1, garden 4 and
            // completionCount 3 give "Garden-1-4--3".
            if (offerId == null)
            {
                GardenTemplate.GetChapterByGardenTemplate(tgtGardenTemplateId, out int chapterIdx, out int gardenIdx);
                offerId = $"Garden-{chapterIdx}-{gardenIdx}--{completionCount}";
            }

            return offerId;
        }

        public override long GetPopupOfferCD()
        {
            return 0;
        }

        public override bool IsNeedLastChance(LogicContext context)
        {
            return true;
        }

        int CountActiveOfferOfThisType(GardenLogicContext context)
        {
            int count = 0;
            // Counts every active store offer whose generator is any SkyOfferGardenGenerator
            // subclass, not only this one. An id that maps to no generator fails the type test and
            // is not counted.
            foreach (var offerStatus in context.Game.storeManager.activeOffers)
            {
                var generator = SkyOfferGenerator.GetGeneratorByOfferId(offerStatus.offerId);
                if (generator is SkyOfferGardenGenerator)
                {
                    count++;
                }
            }

            return count;
        }

        int CountActiveOfferOfThisTypeBySets(IEnumerable<SkySpecialOfferSetBase> curOfferSets)
        {
            int count = 0;
            foreach (var offerSet in curOfferSets)
            {
                // Each pending set is identified only by its first offer's id, so every set must
                // contain at least one offer.
                var generator = SkyOfferGenerator.GetGeneratorByOfferId(offerSet.offers[0].id);
                if (generator is SkyOfferGardenGenerator)
                {
                    count++;
                }
            }

            return count;
        }

        protected virtual LootChest[] GetItemsToBuy(string premiumHouseTemplateId)
        {
            HouseTemplate house = HouseTemplate.GetById(premiumHouseTemplateId);
            List<LootChest> loots = new List<LootChest>();
            // Adds one decor loot per key/count pair of the house template.
            foreach (StringIntPair item in house.decorCount)
            {
                loots.Add(LootChest.ChestHouseDecor(item.key, item.value));
            }

            var hardCost = GetOfferCost();
            int qty = 2;
            if (hardCost.specType == SpecType.Gem)
            {
                // Integer division rounds down to 50-gem steps. For example, 120 gems gives
                // 120/50*2 = 4 hearts, and 40 gems gives 0, which is raised to the minimum of 2.
                qty = Mathf.Max(2, hardCost.dropCount.RoundToInt() / 50 * 2);
            }
            else if (hardCost.specType == SpecType.IAPProductWithUIDes)
            {
                // Determine number of hearts by Gem value.
                var iapCost = SkyStoreTemplate.GetTemplate().GetIAPProductById(hardCost.prop1);
                // The heart count follows the gem amount of the first loot of the IAP product
                // looked up by its iOS id (prop1). For example, 500 gives 20 hearts, while 1500
                // gives 60, which is capped at 52.
                qty = Mathf.Clamp(iapCost.loots[0].dropCount.RoundToInt() / 50 * 2, 2, 52);
            }
            else
            {
                // Any cost type other than gems or an IAP product with UI description aborts offer
                // creation with an exception.
                throw new UnityException($"[SkyOfferGardenGenerator].GetItemsToBuy Unsupported cost: {hardCost.specType}");
            }

            loots.Add(LootChest.ChestHeart(new IdleNum(qty)));

            return loots.ToArray();
        }

        protected int CountActiveOffersWithSameIapCost(GardenLogicContext context,
                        string iosProductId, string androidProductId)
        {
            int count = 0;
            foreach (var offerStatus in context.Game.storeManager.activeOffers)
            {
                // Looks at the cost of every active offer of any generator kind. Offers with no
                // known generator are skipped.
                var generator = SkyOfferGenerator.GetGeneratorByOfferId(offerStatus.offerId);
                if (generator != null)
                {
                    var cost = generator.GetOfferCost();
                    // Counts a match only when both the iOS and Android ids are equal.
                    if (cost.specType == SpecType.IAPProductWithUIDes
                        && cost.prop1 == iosProductId && cost.prop2 == androidProductId)
                        count++;
                }
            }

            return count;
        }

        protected int CountActiveOffersWithSameIapCost(IEnumerable<SkySpecialOfferSetBase> curOfferSets,
                        string iosProductId, string androidProductId)
        {
            int count = 0;
            foreach (var offerSet in curOfferSets)
            {
                // Unlike the context overload, this does not check the cost type, and either
                // product id matching either prop counts. Each set is counted at most once and
                // only through its first offer.
                var prop1 = offerSet.offers[0].cost.prop1;
                var prop2 = offerSet.offers[0].cost.prop2;
                if (iosProductId == prop1 || iosProductId == prop2)
                    count++;
                else if (androidProductId == prop1 || androidProductId == prop2)
                    count++;
            }

            return count;
        }

        public override bool IsCanGenerate(GardenLogicContext context, List<SkySpecialOfferSetBase> curOfferSets)
        {
            // An offer the store already tracks is reported as generatable at once, skipping every
            // later check.
            if (context.game.storeManager.GetOfferStatus(GetOfferId()) != null)
                return true;

            if (!ConfigUtilExt.IsIAPMode_Milestones())
                return false;

            // Three garden offers, of any target garden, is the cap both among active offers and
            // among the sets being assembled.
            if (CountActiveOfferOfThisType(context) >= 3)
                return false;

            if (CountActiveOfferOfThisTypeBySets(curOfferSets) >= 3)
                return false;

            if (context.Game.storeManager.GetPurchaseCount(GetOfferId()) > 0)
                return false;

            // Only a negative value from the expiry lookup lets the check continue.
            if (context.Game.storeManager.GetOfferExpiredAt(GetOfferId()) >= 0)
                return false;

            int lastGardenId = context.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.GardensCompleted);
            int lastHouseId = context.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.HousesCompleted);
            int pageCount = ChapterTemplate.ChapterCount();
            // Trace: with 7 gardens completed and ChapterCount 3, lastPageIdx is 2 and the
            // remainder is 1. For a target in chapter 0, 1 > 0 raises the value to 3, which passes
            // a completionCount of 3.
            int lastPageIdx = lastGardenId / pageCount;
            int lastGardenIdOfPage = lastGardenId % pageCount;
            GardenTemplate.GetChapterByGardenTemplate(tgtGardenTemplateId, out int tgtPageIdx, out int tgtGardenIdOfPage);

            int garderCompletedById = lastPageIdx;
            if (lastGardenIdOfPage > tgtPageIdx)
                garderCompletedById++;
            else if (lastGardenIdOfPage == tgtPageIdx)
            {
                // When the remainder equals the target chapter index, the houses-completed stat
                // compared with the target garden's position decides the extra increment.
                if (lastHouseId > tgtGardenIdOfPage)
                    garderCompletedById++;
            }

            // Still need more gardens to complete
            if (garderCompletedById < completionCount)
                return false;

            LootChest cost = GetOfferCost();
            // Costs that are not IAP products skip the shared-product checks.
            if (cost.specType != SpecType.IAPProductWithUIDes)
            {
                return true;
            }

            // Check if there is other offer with the same IAP (new offer refresh case)
            if (CountActiveOffersWithSameIapCost(context, cost.prop1, cost.prop2) > 0)
                return false;

            // Check if there is current offer with the same IAP (load case)
            if (CountActiveOffersWithSameIapCost(curOfferSets, cost.prop1, cost.prop2) > 0)
                return false;

            return true;
        }

        protected SkySpecialOfferSet OfferToOfferSet(GardenLogicContext context, SkySpecialOffer offer)
        {
            // The default window is server time now plus 12 hours (43200 seconds).
            var startAt = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
            var endAt = startAt + 3600 * 12;
            var offerStatus = context.Game.storeManager.GetOfferStatus(GetOfferId());
            if (offerStatus != null)
            {
                // A status that already exists keeps its original window, so regenerating the set
                // does not restart the timer.
                startAt = offerStatus.startAt;
                endAt = offerStatus.expireAt;
            }

            var tgtGarden = GardenTemplate.GetGardenTemplateById(tgtGardenTemplateId);
            return new SkySpecialOfferSet(id: GetOfferId(),
            name: new StringParamLoc("Special {0} Set", tgtGarden.name),
            startAt: DateTimeOffset.FromUnixTimeSeconds(startAt),
            expireAt: DateTimeOffset.FromUnixTimeSeconds(endAt),
            offers: new SkySpecialOffer[] { offer });
        }

        public override SkyAssetPrefab GetPopupPrefab()
        {
            var prefab =
                new SkyAssetPrefab(AssetLoadType.AssetBundlePrefab,
                "meta/store/offers/limitedtime/prefabs",
                "StoreOfferPopup_LimitedTime");

            return prefab;
        }

        public override SkyAssetPrefab GetIconPrefab()
        {
            // The `as` cast yields null when the template is not a PremiumHouseTemplate, and the
            // base prefab is used instead.
            PremiumHouseTemplate house = HouseTemplate.GetById(premiumHouseTemplateId) as PremiumHouseTemplate;
            if (house == null)
                return base.GetIconPrefab();

            return house.iconPrefab;
        }

        public override SkyAssetPrefab GetStoreOfferPrefab()
        {
            PremiumHouseTemplate house = HouseTemplate.GetById(premiumHouseTemplateId) as PremiumHouseTemplate;
            if (house == null)
                return base.GetStoreOfferPrefab();

            return house.storeOfferPrefab;
        }

        public virtual float GetOfferValue()
        {
            // Default value passed to Create_v1; subclasses may override it.
            return 1.0f;
        }

        public override SkySpecialOfferSetBase GenerateOfferSet(GardenLogicContext context)
        {
            // GetOfferCost is evaluated here and again inside GetItemsToBuy.
            var offer = SkySpecialOffer.Create_v1(GetOfferId(), offerName,
               offerName, GetOfferValue(), 1, GetOfferCost(), GetItemsToBuy(premiumHouseTemplateId));

            return OfferToOfferSet(context, offer);
        }
    }
}
