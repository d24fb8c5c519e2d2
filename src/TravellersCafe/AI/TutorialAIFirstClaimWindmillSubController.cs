/*
 * Runs a one-time guided sequence in the bakery room once the player owns the hay windmill.
 * IsTrigger allows it only when four checks pass in order: the bakery room is unlocked, this
 * tutorial is not yet complete, exactly one player decor is unlocked in the windmill slot, and the
 * hay windmill is among the unlocked decors. ExecuteTutorial is a coroutine that takes the AI
 * pause lock and the input lock, moves to the bakery, shows a chef dialog and points at the
 * windmill. It then waits for the claim overlay, points at its ad-claim button and ends with a
 * two-speaker dialog. Both locks are released only at its last two lines.
 */
using System.Collections;
using Miraren.Util;
using Miraren.Analytics;
using Miraren.UI.MetaUI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using UnityEngine;

namespace Miraren.TravellersCafe.AI {
    /// <summary>
    /// Guide user to enter Bakery Room and manage Windmill.
    /// This guide is triggered right after player obtained the first windmill.
    /// </summary>
    public class TutorialAIFirstClaimWindmillSubController : TutorialAISubController {
        /// <summary>
        /// The same key is used for the pause lock, the analytics steps and the completion check
        /// through GetTutorialId.
        /// </summary>
        public const string TUTORIAL_ID = "FirstClaimWindmill";

        // windmill flour decor defined in Decors-Bakery
        private const string WINDMILL_HAY_TEMPLATE_ID = "BakeryWindmillHayDecorData";

        public override string GetTutorialId() {
            return TUTORIAL_ID;
        }

        protected override string GetNextTutorialId() {
            return "None";
        }

        public override bool IsTrigger(GameLogicContext context) {
            var settings = CoreGameSettings.GetSettings();

            // bakery room unlocked
            if (!context.game.IsRoomUnlocked(settings.bakeryRoomId)) {
                return false;
            }

            // tutorial must not be finished
            if (context.game.tutorialManager.IsTutorialComplete(GetTutorialId())) {
                return false;
            }

            // there are exactly 1 item location unlocked (windmill1 decor slot)
            var windmillDecorSlot = context.game.GetDecorSlot(settings.bakeryWindmillDecorSlotId);
            // The count must be exactly one, so a count of 0 or of 2 or more returns false.
            if (windmillDecorSlot.CountNumPlayerDecorsUnlocked() != 1) {
                return false;
            }

            // windmill is hay windmill (hay bg windmill1)
            if (!windmillDecorSlot.IsUnlocked(WINDMILL_HAY_TEMPLATE_ID)) {
                return false;
            }

            return true;
        }

        public override IEnumerator ExecuteTutorial(GameLogicContext context) {
            var settings = CoreGameSettings.GetSettings();
            
            // Both locks are taken before the first yield and are released only at the end of the
            // coroutine.
            context.ai.IncPauseLock(TUTORIAL_ID);
            TutorialSubViewController.StartInputLock();

            var roomsSubView = context.view.GetSubView<RoomsSubView>();
            var tutorialView = context.view.GetSubView<TutorialSubView>();

            var windmillDecorSlot = context.game.GetDecorSlot(settings.bakeryWindmillDecorSlotId);
            if (windmillDecorSlot != null) {
                // The slot's last activation time is pushed far into the past before the tips
                // cache is updated for COUPLING, so the update runs after the slot has changed.
                windmillDecorSlot.lastActivateAt = new System.DateTimeOffset(1990, 1, 1, 1, 1, 1, System.TimeSpan.Zero);    // way before
            }
            context.game.UpdateTipsCache(SpecType.COUPLING);
            // Changing the room starts a scroll; the loop below waits frame by frame for it to
            // stop so the dialog starts after the scroll ends.
            context.game.SetCurRoomId(settings.bakeryRoomId);

            while (roomsSubView.roomScroller.isScrolling) {
                yield return null;
            }

            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 1, "start");
            // The value 4 is passed as the parameter of the second chef line.
            yield return TutorialSubViewController.FullFigureDialog(
                context.game,
                context.view,
                tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "ChefStaffUnitData",
                        UnitUtil.STAFF_SPRITE_CHEF_DEFAULT,
                        UnitSpeechBubble.Position.CENTER,
                        I2.Loc.ScriptLocalization.Tutorial_FirstClaimWindmill.A_ChefThinksAlessia,
                        new StringParamLoc(I2.Loc.ScriptLocalization.Tutorial_FirstClaimWindmill.B_ChefFlourXHours, 4)
                    ))
            );
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 2, "chef_dialog");

            var windmillDecorView = context.view.GetDecorSlotView(settings.bakeryWindmillDecorSlotId);
            // The lambda reads selectableObj when the helper calls it, not when the lambda is
            // created.
            yield return TutorialSubViewController.TapWithHand(
                context.view,
                tutorialView,
                () => windmillDecorView.selectableObj
            );

            // The loop polls every frame, with no timeout, until the front overlay is the windmill
            // claim view.
            while (!(UIOverlayController.instance.GetFrontOverlay() is BakeryWindmillTipsClaimView)) {
                yield return null;
            }
            // One COUPLING_TIP is added only after the claim view is in front.
            context.game.ModifyResourceCount(SpecType.COUPLING_TIP, 1L);
            // There is no yield since the loop's check, so the cast returns the overlay that was
            // just matched.
            var claimView = UIOverlayController.instance.GetFrontOverlay() as BakeryWindmillTipsClaimView;

            // A tap hand and a speech bubble point at the ad-claim button; the bubble sits 0.3
            // units above it with its arrow pointing down.
            yield return TutorialSubViewController.TapWithHandAndSpeechBubble(
                context.view,
                tutorialView,
                () => claimView.claimWithAdsButton,
                FloatMessage.ToMessage(I2.Loc.ScriptLocalization.Tutorial_FirstClaimWindmill.C_GuideClaimFlour),
                new TutorialSubViewController.TapHandOptions(),
                new TutorialSubViewController.SpeechBubbleOptions {
                    followOffset = new Vector2(0, 0.3f),
                    arrowDir = SpeechBubble.PointerDirection.DOWN
                }
            );

            yield return TutorialSubViewController.FullFigureDialog(
                context.game,
                context.view,
                tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "PromoterStaffUnitData",
                        UnitSpeechBubble.Position.LEFT,
                        I2.Loc.ScriptLocalization.Tutorial_FirstClaimWindmill.D_PromoterIsHungry
                    ),
                    DialogMessage.Create(
                        "ChefStaffUnitData",
                        UnitUtil.STAFF_SPRITE_CHEF_DEFAULT,
                        UnitSpeechBubble.Position.CENTER,
                        I2.Loc.ScriptLocalization.Tutorial_FirstClaimWindmill.C_ChefBuildOven
                    ))
            );

            // This is the only release of the locks taken at the start.
            context.ai.DecPauseLock(TUTORIAL_ID);
            TutorialSubViewController.EndInputLock();
        }
    }
}
