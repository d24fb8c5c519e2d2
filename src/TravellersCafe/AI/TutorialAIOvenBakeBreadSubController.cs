/*
 * Walks the player through baking and storing bread at the oven, three loaves in all. IsTrigger
 * requires the bakery room to be unlocked, the hay oven decor data to exist, exactly one player
 * decor unlocked in the oven slot, the hay oven decor unlocked and a bread-baked stat of zero.
 * ExecuteTutorial tops up COUPLING, snaps to the bakery, shows a three-message dialog, points at
 * the oven and waits for the bake view overlay. It then drives one guided bake-and-store round and
 * two more rounds, each with a countdown bubble. HandleBakeBread and HandleStoreBread work on that
 * shared view and wait on its buttons' active state, so each round runs bake first and then store.
 */
using System.Collections;
using Miraren.Analytics;
using Miraren.Util;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.AI {
    /// <summary>
    /// Guide user to bake bread.
    /// </summary>
    public class TutorialAIOvenBakeBreadSubController : TutorialAISubController {
        /// <summary>
        /// This key is used for the pause lock and the analytics steps; IsTrigger here does not
        /// check completion and relies on its other conditions.
        /// </summary>
        public  const string TUTORIAL_ID = "OvenBakeBread";

        // oven flour decor defined in Decors-Bakery
        private const string OVEN_HAY_DECOR_ID = "BakeryOvenHayDecorData";

        public override string GetTutorialId() {
            return TUTORIAL_ID;
        }

        protected override string GetNextTutorialId() {
            return "OvenFeedBread";
        }

        public override bool IsTrigger(GameLogicContext context) {
            var settings = CoreGameSettings.GetSettings();

            // bakery room unlocked
            if (!context.game.IsRoomUnlocked(settings.bakeryRoomId)) {
                return false;
            }

            // exactly 1 item location unlocked (oven decor slot)
            var ovenDecorSlot = context.game.GetDecorSlot(settings.bakeryOvenDecorSlotId);
            // The decor is looked up by id in the decor data; if no decor has this id, the
            // tutorial never triggers.
            var ovenHayDecor = DecorData.GetDecorById(OVEN_HAY_DECOR_ID);
            if (ovenHayDecor == null) {
                return false;
            }
            // The count must be exactly one, so 0 or 2 or more unlocked decors return false.
            if (ovenDecorSlot.CountNumPlayerDecorsUnlocked() != 1) {
                return false;
            }
            // The unlock is checked through the decor's templateId, not through the id used for
            // the lookup.
            if (!context.game.IsDecorUnlocked(ovenHayDecor.templateId)) {
                return false;
            }

            // no bread baked
            if (context.game.playerStatsManager.GetStats(PlayStats.TOTAL_BREAD_BAKED) > 0) {
                return false;
            }

            return true;
        }

        public override IEnumerator ExecuteTutorial(GameLogicContext context) {
            TutorialSubViewController.StartInputLock();

            context.ai.IncPauseLock(TUTORIAL_ID);

            var tutorialView = context.view.GetSubView<TutorialSubView>();
            var coreGameSettings = CoreGameSettings.GetSettings();

            var roomsSubView = context.view.GetSubView<RoomsSubView>();

            // not enough coupling to do the first oven fill
            if (context.game.GetResourceCount(SpecType.COUPLING) < 3000L) {
                context.game.ModifyResourceCount(SpecType.COUPLING, 3000L);
            }
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().bakeryRoomId);
            while (roomsSubView.roomScroller.isScrolling) {
                yield return null;
            }
            // Any open overlay is closed here, so the front-overlay poll below can only match a
            // bake view that appears after this point.
            UIOverlayController.instance.ClearOverlays();

            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 1, "start");
            yield return TutorialSubViewController.FullFigureDialog(
                context.game,
                context.view,
                tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "ChefStaffUnitData",
                        UnitUtil.STAFF_SPRITE_CHEF_THINK, 
                        UnitSpeechBubble.Position.CENTER,
                        I2.Loc.ScriptLocalization.Tutorial_OvenBakeBread.A_ChefPreciseFlour,
                        I2.Loc.ScriptLocalization.Tutorial_OvenBakeBread.B_ChefTooMuchFlour),
                    DialogMessage.Create(
                        "PromoterStaffUnitData",
                        UnitSpeechBubble.Position.LEFT,
                        I2.Loc.ScriptLocalization.Tutorial_OvenBakeBread.C_PromoterFaints),
                    DialogMessage.Create(
                        "ChefStaffUnitData", 
                        UnitUtil.STAFF_SPRITE_CHEF_THINK, 
                        UnitSpeechBubble.Position.CENTER,
                        I2.Loc.ScriptLocalization.Tutorial_OvenBakeBread.D_ChefTooLittleFlour))
            );
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 2, "chef_dialog_a");

            // switch to bakery room just in case they slide back to planet when showing the dialog
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().bakeryRoomId);
            while (roomsSubView.roomScroller.isScrolling) {
                yield return null;
            }
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 3, "snapped_to_bakery");

            var ovenDecorView = context.view.GetDecorSlotView(coreGameSettings.bakeryOvenDecorSlotId);
            // The hand is offset 1 unit up and the bubble follows at (-1, 1.5) from the oven's
            // selectable object.
            yield return TutorialSubViewController.TapWithHandAndSpeechBubble(
                context.view,
                tutorialView,
                () => ovenDecorView.selectableObj,
                FloatMessage.ToMessage(I2.Loc.ScriptLocalization.Tutorial_BakeBread.Guide03),
                new TutorialSubViewController.TapHandOptions {
                    offset = new Vector2(0, 1f)
                },
                new TutorialSubViewController.SpeechBubbleOptions {
                    followOffset = new Vector2(-1, 1.5f)
                });

            // The loop polls every frame, with no timeout, until the bake bread view is the front
            // overlay.
            while (!(UIOverlayController.instance.GetFrontOverlay() is BakeryBakeBreadView)) {
                yield return null;
            }
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 4, "tapped_oven");
            // There is no yield since the loop's check, so the cast returns the matched view, and
            // every later step uses it.
            var bakeBreadView = UIOverlayController.instance.GetFrontOverlay() as BakeryBakeBreadView;

            // The first round is guided fully: a bake, then a store.
            yield return HandleBakeBread(context, tutorialView, bakeBreadView);
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 5, "baked_bread");
            yield return HandleStoreBread(context, tutorialView, bakeBreadView);
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 6, "stored_bread");

            // tell them to bake 2 more loaves
            for (int i = 0; i < 2; i++) {
                // The loop waits for the bake button to show again after the store step before the
                // bubble is attached.
                while (!bakeBreadView.bakeButton.gameObject.activeSelf) {
                    yield return null;
                }

                // The count shown is 2 - i, so the bubble shows 2 on the first pass and 1 on the
                // second.
                TutorialSubViewController.DisplaySmallSpeechBubble(
                    tutorialView,
                    bakeBreadView.tapButton.gameObject.transform,
                    FloatMessage.ToMessages(
                        dismissTime: -1,
                        texts: new StringParamLoc(I2.Loc.ScriptLocalization.Tutorial_OvenBakeBread.GuideMoreBread, 2 - i)
                    ),
                    new TutorialSubViewController.SpeechBubbleOptions {
                        followOffset = new Vector2(0, 0.55f),
                        arrowDir = SpeechBubble.PointerDirection.UP
                    }
                );

                // Each extra round reuses the same helpers, so the hand prompts repeat after the
                // bubble.
                yield return HandleBakeBread(context, tutorialView, bakeBreadView);
                yield return HandleStoreBread(context, tutorialView, bakeBreadView);
            }

            // finish
            yield return TutorialSubViewController.TapWithHand(
                context.view,
                tutorialView,
                () => bakeBreadView.closeButton,
                new TutorialSubViewController.TapHandOptions {
                    offset = new Vector2(0, 0.25f),
                    parent = tutorialView.tutorialCanvas.transform,
                    delayTime = 0.2f
                }
            );
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 7, "closed_bake_bread");

            // The pause lock and the input lock taken at the start are released only here.
            context.ai.DecPauseLock(TUTORIAL_ID);
            TutorialSubViewController.EndInputLock();
        }

        /// <summary>
        /// Guides one bake: it waits for the bake button, points at it until it hides, waits for
        /// the tap button to appear, then keeps re-pointing at the tap button for as long as it
        /// stays active.
        /// </summary>
        private IEnumerator HandleBakeBread(GameLogicContext context, TutorialSubView tutorialView, BakeryBakeBreadView bakeBreadView) {
            while (!bakeBreadView.bakeButton.gameObject.activeSelf) {
                yield return null;
            }

            // The trailing lambda is passed as a condition that turns true once the bake button is
            // hidden.
            yield return TutorialSubViewController.TapWithHand(
                context.view,
                tutorialView,
                () => bakeBreadView.bakeButton,
                new TutorialSubViewController.TapHandOptions {
                    parent = tutorialView.tutorialCanvas.transform,
                },
                () => !bakeBreadView.bakeButton.gameObject.activeSelf
            );

            // Without this wait, the loop below would see an inactive tap button and exit at once.
            while (!bakeBreadView.tapButton.gameObject.activeSelf) {
                yield return null;
            }

            // Each pass starts a new hand prompt with a 1-second delay, so the prompt repeats
            // until the tap button is hidden.
            while (bakeBreadView.tapButton.gameObject.activeSelf) {
                yield return TutorialSubViewController.TapWithHand(
                    context.view,
                    tutorialView,
                    () => bakeBreadView.tapButton,
                    new TutorialSubViewController.TapHandOptions {
                        delayTime = 1f,
                        offset = new Vector2(0, -2.5f),
                        parent = tutorialView.tutorialCanvas.transform,
                    },
                    () => !bakeBreadView.tapButton.gameObject.activeSelf
                );
            }

        }

        /// <summary>
        /// Guides the store step: it waits for the collect button and points at it once, with no
        /// condition for the button hiding.
        /// </summary>
        private IEnumerator HandleStoreBread(GameLogicContext context, TutorialSubView tutorialView, BakeryBakeBreadView bakeBreadView) {
            while (!bakeBreadView.collectBreadButton.gameObject.activeSelf) {
                yield return null;
            }

            // The hand is offset 2.5 units below the button and parented to the tutorial canvas,
            // like the tap prompts.
            yield return TutorialSubViewController.TapWithHand(
                context.view,
                tutorialView,
                () => bakeBreadView.collectBreadButton,
                new TutorialSubViewController.TapHandOptions {
                    offset = new Vector2(0, -2.5f),
                    parent = tutorialView.tutorialCanvas.transform
                }
                // do not wait for disappear due to 0.2s delay time for animation to finish
            );

        }
    }
}
