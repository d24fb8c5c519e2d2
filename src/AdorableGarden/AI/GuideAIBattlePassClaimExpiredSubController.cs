/*
 * Claims battle pass rewards left over after a pass has ended. The trigger requires an unlocked
 * pass whose definition exists and is inactive, server time at or past endAt, rewards still
 * waiting to be claimed, and no open overlay. The coroutine waits for the player to close a claim
 * dialog, claims the rewards, flattens them into loot chests, and then waits until the results
 * overlay closes.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.View;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAIBattlePassClaimExpiredSubController : GuideAIPopupSubController
    {
        public override string GetGuideId() { return "GuideBattlePassClaimExpired"; }

        public override bool IsTriggerWhenEnabled(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            if (!coreContext.Game.IsBattlePassUnlocked()) return false;

            BattlePassDef info = BattlePassDef.GetById(coreContext.Game.battlePassManager.battlePassId);
            if (info == null || info.IsActive()) return false;

            // The end-time check compares Unix seconds of server time against endAt, so the guide
            // does not trigger before the pass has ended.
            if (ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds() < info.endAt) return false;
            if (!coreContext.Game.IsHaveExpiredBattlePassRewardsToClaim()) return false;
            
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            // Skipping the trigger while any overlay is open keeps this dialog from opening on top
            // of another overlay.
            if (overlaySubView.GetOpenedOverlayCount() > 0) return false;

            return true;
        }

        public override System.Collections.IEnumerator ExecuteGuide(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            // The accept and reject callbacks both set this flag, so either choice leads to the
            // claim, and the dialog only delays it.
            bool isClaimed = false;
            
            var dialog = new SkyAssetPrefab(Miraren.AssetLoadType.Local, "meta/battlepass/prefabs", "BattlePassExpireClaimDialog");
            ViewUIUtil.OpenConfirmDialog(coreContext.Game, coreContext.View, dialog, new ViewUIUtil.DialogConfirmData
                {
                    acceptCallback = () => isClaimed = true,
                    rejectCallback = () => isClaimed = true
                }
            );

            while (!isClaimed)
            {
                yield return null;
            }

            List<LootResult> lootResults = coreContext.ClaimExpiredBattlePassRewards();
            
            // Show Loot
            List<LootChest> lootChests = new List<LootChest>();
            if (lootResults != null)
            {
                foreach (LootResult lootResult in lootResults)
                {
                    // Each result adds its expanded loots when it has any, and otherwise adds its
                    // original chest, so a single result never shows both.
                    if (lootResult.expandedLoots == null || lootResult.expandedLoots.Length == 0)
                    {
                        lootChests.Add(lootResult.original);
                    }
                    else
                    {
                        lootChests.AddRange(lootResult.expandedLoots);
                    }
                }
            }
            var lootBoxResultsViewTemplate = new SkyAssetPrefab(Miraren.AssetLoadType.Local, "meta/lootbox/prefabs", "LootBoxResultsView");
            var subView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            LootBoxResultsView resultsView = subView.Create<LootBoxResultsView>(lootBoxResultsViewTemplate);
            resultsView.Initialize(coreContext.Game, coreContext.View, lootChests);
            
            subView.Open(resultsView);
            // The loop also ends if resultsView is null, so the coroutine finishes once the view
            // is gone or closed.
            while (resultsView?.IsOpen ?? false)
            {
                yield return null;
            }
        }


        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext){}
    }
}
