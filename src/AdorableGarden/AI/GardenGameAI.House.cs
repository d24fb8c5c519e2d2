using System;
using Miraren.Ads;
using Miraren.Analytics;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The garden AI's side of the house decor catalog, which the garden's store tab also offers.
    /// </summary>
    public partial class GardenGameAI
    {
        /// <summary>
        /// Unlocks a catalog decoration from the garden: a voucher cost is paid in finished ads
        /// (its dropCount of them), any other cost at once when the player has enough. The
        /// decoration's hearts are granted and one more of it is owned.
        /// </summary>
        public void UnlockHouseDecorCatalog(string decorTemplateId)
        {
            HouseDecorTemplate template = HouseDecorTemplate.GetById(decorTemplateId);
            LootChest cost = template?.GetCost(context.Game.houseManager);
            if (cost == null)
            {
                SkyDebug.LogWarning("[GardenGameAI].UnlockHouseDecorCatalog no decor or cost for: " + decorTemplateId);
                return;
            }

            Action onContinue = () =>
            {
                int heartsCount = context.Game.GetHouseDecorUnlockHearts(decorTemplateId);
                if (heartsCount > 0)
                {
                    context.Game.GrantLoot(LootChest.ChestHeart(new IdleNum(heartsCount)), AnalyticsSource.House_Decor_Catalog_Hearts, null);
                }
                context.Game.ModifyHouseDecorOwnedCount(decorTemplateId, 1);
                SkyAnalyticsSubManager.LogHouseDecorUnlocked(template.templateId, cost.specType, (double)cost.dropCount);
            };

            if (cost.specType == SpecType.voucher)
            {
                WatchAd.Invoke("CatalogHouseDecorUnlock_" + template.templateId, (state) =>
                {
                    if (state == AdViewState.Finish)
                    {
                        context.Game.ModifyHouseDecorWatchedAdUnlockCount(decorTemplateId, 1);
                        int curWatchCount = context.Game.houseManager.GetUnlockDecorWatchAdCount(decorTemplateId);
                        if (curWatchCount >= (double)cost.dropCount)
                        {
                            onContinue();
                            context.Game.ModifyHouseDecorWatchedAdUnlockCount(decorTemplateId, -curWatchCount);
                        }
                    }
                });
                return;
            }

            if (!context.Game.IsHaveEnough(cost))
            {
                SkyDebug.Log("[GardenGameAI].UnlockHouseDecorCatalog " + decorTemplateId + " needs " + cost + ": not enough");
                return;
            }
            context.Game.ConsumeCost(cost, AnalyticsSource.House_Decor_Catalog, template.templateId);
            onContinue();
        }
    }
}
