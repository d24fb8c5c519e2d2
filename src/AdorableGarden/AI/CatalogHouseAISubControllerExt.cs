/*
 * Unlocks one catalog house decor item by paying its cost. The static method first checks that the
 * decor template exists, that the catalog house template exists and lists the decor, and that the
 * decor has a cost of type gems, cash, xp or voucher; any failed check throws. A voucher cost is
 * paid by watching ads, and the unlock runs only once enough ads have finished. Any other cost is
 * checked, consumed, and then the unlock runs at once. The unlock grants heart loot, adds one
 * owned copy, raises the unlocked event and logs analytics.
 */
using System;
using System.Linq;
using Miraren.Ads;
using Miraren.Analytics;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.Util;

namespace Miraren.AdorableGarden.AI
{
    public static class CatalogHouseAISubControllerExt
    {
        public const string CATALOG_HOUSE_TEMPLATE_ID = "CatalogHouseTemplate";

        public static void ConsumeCostToUnlock(HouseLogicContext context, string houseDecorTemplateId)
        {
            HouseDecorTemplate template = HouseDecorTemplate.GetById(houseDecorTemplateId);
            if (template == null)
                throw new UnityEngine.UnityException("[CatalogHouseAISubControllerExt].ConsumeCostToUnlock Failed to get houseDecorTemplateId: " + houseDecorTemplateId);
            
            HouseTemplate houseTemplate = HouseTemplate.GetById(CATALOG_HOUSE_TEMPLATE_ID);
            if (houseTemplate == null)
                throw new UnityEngine.UnityException("[CatalogHouseAISubControllerExt].ConsumeCostToUnlock Failed to find houseTemplate: CatalogHouseTemplate");

            // This lookup acts as a membership check: a decor missing from the catalog house
            // template's decorCount list throws before any cost is read.
            StringIntPair decorCountPair = houseTemplate.decorCount.FirstOrDefault(kv => kv.key == houseDecorTemplateId);
            if (decorCountPair == null)
            {
                SkyDebug.Log("[CatalogHouseAISubControllerExt].ConsumeCostToUnlock Failed to find: " + houseDecorTemplateId + " In " + houseTemplate.templateId);
                throw new UnityEngine.UnityException("[CatalogHouseAISubControllerExt].ConsumeCostToUnlock Failed to find StringIntPair (See Logs)");
            }

            var cost = template.GetCost(context.Game.houseManager);
            if (cost == null)
            {
                SkyDebug.Log("[CatalogHouseAISubControllerExt].ConsumeCostToUnlock " + houseDecorTemplateId + " Expected cost to be defined!");
                throw new UnityEngine.UnityException("[CatalogHouseAISubControllerExt].ConsumeCostToUnlock Invalid cost");
            }
            // Only these four spec types get past this check, and any other type throws.
            if (cost.specType != Loot.SpecType.gems 
                && cost.specType != Loot.SpecType.cash 
                && cost.specType != Loot.SpecType.xp 
                && cost.specType != Loot.SpecType.voucher)
            {
                SkyDebug.Log("[CatalogHouseAISubControllerExt].ConsumeCostToUnlock " + houseDecorTemplateId + " Only Voucher/Cash/Gems Specs is supported: " + cost.specType);
                throw new UnityEngine.UnityException("[CatalogHouseAISubControllerExt].ConsumeCostToUnlock Invalid cost");
            }

            // The voucher path and the currency path share this closure, so each grants the decor
            // the same way after payment. The heart chest is always built and passed to the event.
            // Loot is granted only when the count is positive: 3 hearts grants a 3-heart chest,
            // and 0 grants nothing.
            Action onContinue = () =>
            {
                int heartsCount = context.Game.GetHouseDecorUnlockHearts(houseDecorTemplateId);
                var heartLootChest = Loot.LootChest.ChestHeart(new IdleNum(heartsCount));
                if (heartsCount > 0)
                {
                    context.Game.GrantLoot(heartLootChest, AnalyticsSource.House_Decor_Catalog_Hearts, null);
                }
                context.Game.ModifyHouseDecorOwnedCount(houseDecorTemplateId, 1);
                context.Game.ModelEventHouseDecorCatalogUnlocked?.Invoke(EventDataPool.instance.GetModelEventHouseDecorCatalogUnlockedData(houseDecorTemplateId, heartLootChest));
                // The analytics call reads template.cost rather than the cost returned by GetCost,
                // and it is skipped when template.cost is null.
                if (template.cost != null)
                    SkyAnalyticsSubManager.LogHouseDecorUnlocked(template.templateId, template.cost.specType, (double)template.cost.dropCount);
            };

            if (cost.specType == Loot.SpecType.voucher)
            {
                MetaManager.instance.GetSubManager<SkyAdsSubManager>();
                // This callback can run after this method has returned, and only a Finish state
                // counts toward the unlock.
                context.ai.WatchAd.Invoke("CatalogHouseDecorUnlock_" + template.templateId, (state) =>
                {
                    if (state == AdViewState.Finish)
                    {
                        context.Game.ModifyHouseDecorWatchedAdUnlockCount(houseDecorTemplateId, 1);
                        int curWatchCount = context.Game.houseManager.GetUnlockDecorWatchAdCount(houseDecorTemplateId);
                        // With a dropCount of 3, the first two finished ads only raise the watch
                        // count to 1 and then 2. The third ad reaches 3, the unlock runs, and
                        // subtracting 3 resets the count to zero for the next unlock.
                        if (curWatchCount >= (double)cost.dropCount)
                        {
                            onContinue();
                            context.Game.ModifyHouseDecorWatchedAdUnlockCount(houseDecorTemplateId, -curWatchCount); // Revert to 0
                        }
                    }
                });
                // The early return keeps voucher costs away from the consume path below, so
                // vouchers unlock only through the ad callback.
                return;
            }

            // The check throws before anything is consumed, so a failed unlock spends nothing.
            if (!context.Game.IsHaveEnough(cost))
            {
                SkyDebug.Log($"[CatalogHouseAISubControllerExt].ConsumeCostToUnlock {houseDecorTemplateId} needs {cost} insufficient cost!");
                throw new UnityEngine.UnityException("[CatalogHouseAISubControllerExt].ConsumeCostToUnlock Insufficient Cost");
            }

            // The cost is consumed before onContinue runs, so the decor is granted only after
            // payment succeeds.
            context.Game.ConsumeCost(cost, AnalyticsSource.House_Decor_Catalog, template.templateId);
            onContinue();
        }
    }
}
