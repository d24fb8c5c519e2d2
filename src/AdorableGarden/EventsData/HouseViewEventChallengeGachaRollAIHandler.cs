/*
 * Opens the challenge gacha opening overlay with a set of rolled chests. It reuses a result
 * already stored on the game if one exists; otherwise it rolls new chests through the challenge
 * sub-controller. The isPrebuy flag passed to the dialog records which of the two paths supplied
 * the chests.
 */
namespace Miraren.AdorableGarden.EventsData
{
    using Miraren.AdorableGarden.AI;
    using Miraren.View;
    using UnityEngine;
    using Loot;

    public class HouseViewEventChallengeGachaRollAIHandler : HouseViewEventAIHandler
    {
        protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventChallengeGachaRollData)myEventData;
            
            SkyDebug.Log("[HouseViewEventChallengeGachaRollAIHandler].ExecuteInternal");
            var challengeAiController = context.Ai.GetAISubController<ChallengeHouseAISubController>();
            if (challengeAiController == null)
                return;

            // A stored result with at least one chest keeps isPrebuy true. A null or empty one
            // falls through to a fresh roll and sets it false.
            var isPrebuy = true;
            var lootChests = context.Game.GetChallengeGachaRolledResult();
            if (lootChests == null || lootChests.Length == 0) {
                isPrebuy = false;
                lootChests = challengeAiController.RollGacha();
                // If the fresh roll also returns nothing, a warning is logged and no overlay
                // opens.
                if (lootChests == null || lootChests.Length == 0)
                {
                    SkyDebug.LogWarning("[HouseViewEventChallengeGachaRollAIHandler].ExecuteInternal No chests rolled from gacha");
                    return;
                }    
            }

            if (lootChests == null || lootChests.Length == 0)
            {
                SkyDebug.LogWarning("[HouseViewEventChallengeGachaRollAIHandler].ExecuteInternal No loot box found");
                return;
            }
            // chestData may be null; the null-conditional on dropType then passes null to
            // Initialize.
            var chestData = ChallengeHouseAISubControllerExt.GetGachaLootbox();
            
            // The overlay prefab is loaded by Guid from the named folder and prefab name. Create
            // builds the view, and Initialize hands it the game, view, chests, drop type and
            // isPrebuy before Open displays it.
            var dropInfo = new SkyAssetPrefab(AssetLoadType.Guid, "event/challenge/gacha/prefabs", "UIChallengeGachaOpeningView");
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            
            var dialog = overlaySubView.Create<AdorableGarden.View.UIChallengeGachaOpeningView>(dropInfo);
            dialog.Initialize(context.Game, context.View, lootChests, chestData?.dropType, isPrebuy);
            overlaySubView.Open(dialog);
        }
    }
}
