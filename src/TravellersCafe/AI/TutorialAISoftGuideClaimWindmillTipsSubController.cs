/*
 * Opens the bakery windmill's tips dialog once, as a soft guide, when the player is idle in an
 * unlocked bakery, owns a player windmill decor, and the windmill's tips cache has filled to at
 * least half of what can be claimed. The flow matches the cafe truck guide. IsTrigger gates on
 * tutorial state, overlays, room, time in room, decor ownership and whether a cache exists.
 * ExecuteTutorial checks the fill threshold, pauses the AI, opens the dialog and waits for it to
 * open and then close. isTriggered limits it to one run per instance.
 */
using System.Collections;
using Miraren.Numeric;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    public class TutorialAISoftGuideClaimWindmillTipsSubController : TutorialAISubController
    {
        public const string TUTORIAL_ID = "SoftGuideClaimWindmillTips";

        private bool isTriggered = false;

        public override bool IsTrigger(GameLogicContext context)
        {
            if (!string.IsNullOrEmpty(context.game.tutorialManager.curTutorial)
                && context.game.tutorialManager.curTutorial != "None")
            {
                return false;
            }

            // The bakery room must be unlocked before the windmill slot is even looked up.
            if (context.game.IsRoomUnlocked(CoreGameSettings.GetSettings().bakeryRoomId) == false)
            {
                return false;
            }

            Model.DecorSlot windmillDecorSlot = context.game.GetDecorSlot(CoreGameSettings.GetSettings().bakeryWindmillDecorSlotId);
            if (windmillDecorSlot == null)
            {
                return false;
            }
            // An empty unlockedDecorIds list ends the check here; the loop below then looks for a
            // player decor among the entries.
            if (windmillDecorSlot.unlockedDecorIds.Count <= 0)
            {
                return false;
            }

            if (UIOverlayController.instance.GetFrontOverlay() != null)
            {
                return false;
            }

            // Only check at bakery
            if (context.game.CurRoomId != CoreGameSettings.GetSettings().bakeryRoomId)
            {
                return false;
            }

            if (context.game.atCurRoomSec <= 0.66f)
            {
                return false;
            }

            bool isForPlayer = false;
            // Scans the unlocked decors until the first one whose data has isForPlayer set. For
            // example, with ids [A, B] where only B is for the player, the flag is set on B and
            // the scan stops. Decors that are not for the player do not count.
            foreach (var unlockedDecorId in windmillDecorSlot.unlockedDecorIds)
            {
                DecorData unlockedDecorData = DecorData.GetDecorById(unlockedDecorId);
                if (unlockedDecorData.isForPlayer == false)
                {
                    continue;   
                }

                isForPlayer = true;
                break;
            }

            if (isForPlayer == false)
            {
                return false;
            }

            if (context.game.GetTipsCache(CoreGameSettings.GetSettings().bakeryWindmillDecorSlotId) == null)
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
            // Marked before the fill check, so a run that exits early still counts as the one run.
            isTriggered = true;

            LootData.Chest tipsLootChest = context.game.GetTipsCache(CoreGameSettings.GetSettings().bakeryWindmillDecorSlotId);
            SkyNum perkMaxTipsClaimableHoursBasePerks = context.game.CountPerkValue(SpecType.PerkMaxTipsClaimableHoursBakeryWindmill);
            // The threshold uses the windmill-specific perk; with a perk value of 6, the dialog
            // opens only once dropCount reaches 3.
            if (tipsLootChest.dropCount < perkMaxTipsClaimableHoursBasePerks * SkyNumUtil.Percent(50))
            {
                // Not yet over 50% of max claimable tips
                yield break;
            }

            context.ai.IncPauseLock(TUTORIAL_ID);

            // Opens by slot id rather than by the DecorSlot object that the truck guide passes.
            ViewEventDecorBakeryWindmillClickedAIHandler.OpenWindmillTipsDialog(context, CoreGameSettings.GetSettings().bakeryWindmillDecorSlotId);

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

            // Released only after the dialog has both appeared and closed, balancing the
            // IncPauseLock above.
            context.ai.DecPauseLock(TUTORIAL_ID);
        }

        public override void OnDone(GameLogicContext context)
        {
        }
    }
}
