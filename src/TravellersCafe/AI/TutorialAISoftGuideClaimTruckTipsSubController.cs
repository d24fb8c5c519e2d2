/*
 * Opens the cafe truck's tips dialog once, as a soft guide, when the player is idle in the cafe
 * and the truck's tips cache has filled to at least half of what can be claimed. IsTrigger applies
 * the gate checks: tutorial state, overlays, room, time in room, unlocked decor and whether a
 * cache exists. The fill threshold is tested only inside ExecuteTutorial. The AI is paused while
 * the dialog is up, and the isTriggered flag stops the guide from firing again on this instance.
 */
using System.Collections;
using Miraren.Numeric;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    public class TutorialAISoftGuideClaimTruckTipsSubController : TutorialAISubController
    {
        public const string TUTORIAL_ID = "SoftGuideClaimTruckTips";

        /// <summary>
        /// Set at the start of ExecuteTutorial and never cleared here, so the guide runs at most
        /// once per instance, even when the fill check exits early.
        /// </summary>
        private bool isTriggered = false;

        public override bool IsTrigger(GameLogicContext context)
        {
            // A null, empty or "None" current tutorial means no other tutorial is running; any
            // other value blocks this guide.
            if (!string.IsNullOrEmpty(context.game.tutorialManager.curTutorial)
                && context.game.tutorialManager.curTutorial != "None")
            {
                return false;
            }

            Model.DecorSlot truckDecorSlot = context.game.GetDecorSlot(CoreGameSettings.GetSettings().cafeTruckDecorSlotId);
            if (truckDecorSlot == null)
            {
                return false;
            }

            // Requires at least one unlocked player decor on the truck slot; the slot merely
            // existing is not enough.
            if (truckDecorSlot.CountNumPlayerDecorsUnlocked() <= 0)
            {
                return false;
            }

            if (UIOverlayController.instance.GetFrontOverlay() != null)
            {
                return false;
            }

            if (context.game.CurRoomId != CoreGameSettings.GetSettings().cafeRoomId)
            {
                return false;
            }

            // atCurRoomSec must exceed 0.66, so the guide does not fire right as the room is
            // entered.
            if (context.game.atCurRoomSec <= 0.66f)
            {
                return false;
            }

            if (context.game.GetTipsCache(CoreGameSettings.GetSettings().cafeTruckDecorSlotId) == null)
            {
                return false;
            }

            if (isTriggered == true)
            {
                return false;
            }

            return true;
        }

        public override string GetTutorialId()
        {
            return TUTORIAL_ID;
        }

        public override bool IsLogAnalytics()
        {
            return false;
        }

        protected override string GetNextTutorialId()
        {
            return "None";
        }

        public override IEnumerator ExecuteTutorial(GameLogicContext context)
        {
            isTriggered = true;

            LootData.Chest tipsLootChest = context.game.GetTipsCache(CoreGameSettings.GetSettings().cafeTruckDecorSlotId);
            SkyNum numMaxClaimable = context.game.CountPerkValue(SpecType.PerkMaxTipsClaimableHours);
            // Compares the cached drop count against half of the claimable-hours perk value; with
            // a perk value of 8, the dialog opens only once dropCount reaches 4.
            if (tipsLootChest.dropCount < numMaxClaimable * SkyNumUtil.Percent(50))
            {
                // Not yet over 50% of total claimable
                yield break;
            }

            // The pause lock is taken only after the threshold passes, so the early exit above has
            // nothing to release; DecPauseLock with the same id balances it below.
            context.ai.IncPauseLock(TUTORIAL_ID);

            Model.DecorSlot truckDecorSlot = context.game.GetDecorSlot(CoreGameSettings.GetSettings().cafeTruckDecorSlotId);
            // Both waits below are needed: the dialog may take frames to appear, so checking for
            // closure first would end at once.
            ViewEventDecorCafeTruckClickedAIHandler.OpenTruckTipsDialog(context, truckDecorSlot);

            // Wait for overlay open
            while (UIOverlayController.instance.GetFrontOverlay() == null)
            {
                yield return null;
            }

            // Wait for overlay closed
            while (UIOverlayController.instance.GetFrontOverlay() != null)
            {
                yield return null;
            }

            context.ai.DecPauseLock(TUTORIAL_ID);
        }

        public override void OnDone(GameLogicContext context)
        {
        }
    }
}
