/*
 * Runs the chocolate-maker tutorial as a coroutine, gated by a trigger check on the sanctuary room
 * and its second maker slot. IsTrigger decides whether the tutorial may start, and ExecuteTutorial
 * then takes the input lock and a pause lock keyed by TUTORIAL_ID and holds both until its last
 * step. In between it moves to the sanctuary room and drives the player through selecting dark
 * chocolate, crafting it, refilling ingredients if asked, speeding up with an ad and collecting
 * the result. It advances by yielding to TutorialSubViewController helpers and by polling the
 * front overlay of UIOverlayController until the expected screen appears.
 */
using I2.Loc;
using Miraren.Analytics;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    public class TutorialAIFirstChocSubController: TutorialAISubController
    {
        public const string TUTORIAL_ID = "FirstChoc";

        public override string GetTutorialId() { return TUTORIAL_ID; }
        protected override string GetNextTutorialId() { return "SummonFairy"; }

        /// <summary>
        /// Returns true only when all four checks pass, in this order: the tutorial is not
        /// complete, the sanctuary room is unlocked, the maker slot has a player decor unlocked,
        /// and the slot is in the craft state.
        /// </summary>
        public override bool IsTrigger(GameLogicContext context)
        {
            var coreGameSettings = CoreGameSettings.GetSettings();

            if (context.game.tutorialManager.IsTutorialComplete(GetTutorialId())) return false;
            if (!context.game.IsRoomUnlocked(coreGameSettings.sanctuaryRoomId)) return false;

            DecorSlot chocDecorSlot = context.game.GetDecorSlot(coreGameSettings.sanctuaryMaker2DecorSlotId);
            if (!chocDecorSlot.IsHasPlayerDecorUnlocked()) return false;
            // The type test is also false for a null state, so a slot with no state never
            // triggers.
            if (!(chocDecorSlot.decorSlotState is DecorSlotStateCraft)) return false;

            return true;
        }

        public override IEnumerator ExecuteTutorial(GameLogicContext context)
        {
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 1, "start");

            // UI
            TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
            HeadsUpDisplaySubView hudView = context.view.GetSubView<HeadsUpDisplaySubView>();
            CoreGameSettings coreGameSettings = CoreGameSettings.GetSettings();

            // input + pause
            TutorialSubViewController.StartInputLock();
            // The pause lock is counted per key and is released by the matching DecPauseLock at
            // the end of the method.
            context.ai.IncPauseLock(TUTORIAL_ID);

            SanctuaryAISubController subController = context.ai.GetSubController<SanctuaryAISubController>();
            RoomsSubView roomsSubView = context.view.GetSubView<RoomsSubView>();

            // transition to room
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().sanctuaryRoomId);
            while (roomsSubView.roomScroller.isScrolling) yield return null;
            
            // The dialog waits until the room scroller has stopped, so it opens over the sanctuary
            // room and not during the transition.
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
                DialogMessage.Create("GodmotherStaffUnitData", UnitSpeechBubble.Position.BubbleLeftUnitLeft, new StringParamLoc(ScriptLocalization.Tutorial_FirstChoc.A_GodmotherComplain))
            ));

            // clear chocolate
            DecorSlot chocDecorSlot = context.game.GetDecorSlot(coreGameSettings.sanctuaryMaker2DecorSlotId);
            // The maker's slots are cleared before the craft starts, and the later steps use
            // slotViews[0] as the slot the new craft went into.
            subController.TutorialClearSlots(context, chocDecorSlot);
            // START THE CHOCOLATE MAKER
            DecorView chocDecorView = context.view.GetDecorSlotView(coreGameSettings.sanctuaryMaker2DecorSlotId);
            // Each target is passed as a function, so the helper reads it when it needs it instead
            // of when this line runs.
            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, () => {
                return chocDecorView.selectableObj;
            }, new TutorialSubViewController.TapHandOptions() { offset = new Vector2(-0.3f, 0.75f) });

            // While the pause lock is held, the sanctuary sub controller is ticked by hand once
            // per frame until the chocolate menu is the front overlay.
            while (!((UIOverlayController.instance.GetFrontOverlay()) is ChocItemMenuOverlay)) {
                subController.OnUpdate(Time.deltaTime);
                yield return null;
            }

            string itemId = "DarkChocItemData";
            ChocItemMenuOverlay chocItemOverlay = UIOverlayController.instance.GetFrontOverlay() as ChocItemMenuOverlay;
            // This waits for the scroller to finish initializing before SelectedItemId and
            // ScrollTo are used.
            yield return chocItemOverlay.scroller.WaitForInitializeDone();
            // The item tap is only prompted when another item is selected. If ScrollTo returns
            // null, the ?. operator hands a null target to the helper.
            if (chocItemOverlay.SelectedItemId != itemId) {
                yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, () => {
                    return chocItemOverlay.scroller.ScrollTo(itemId)?.button;
                });
            }
            
            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, () =>
            {
                return chocItemOverlay.craftButton;
            }, new TutorialSubViewController.TapHandOptions() { delayTime = 0.25f });

            // This branch runs only if tapping craft opened the missing-ingredients dialog. Once
            // the refill button is tapped, the loop below waits until that dialog is no longer in
            // front.
            if (UIOverlayController.instance.GetFrontOverlay() is SanctuaryMissingIngredientsDialog) {
                yield return new WaitForSeconds(0.5f);
                yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
                    DialogMessage.Create("GodmotherStaffUnitData", UnitSpeechBubble.Position.BubbleLeftUnitLeft,
                        new StringParamLoc(ScriptLocalization.Tutorial_FirstChoc.B_GodmotherUsuallyCocoa),
                        new StringParamLoc(ScriptLocalization.Tutorial_FirstChoc.C_GodmotherFree)
                    )
                ));

                SanctuaryMissingIngredientsDialog refillDialog = UIOverlayController.instance.GetFrontOverlay() as SanctuaryMissingIngredientsDialog;
                yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, () =>
                {
                    return refillDialog.refillButton;
                });

                while (UIOverlayController.instance.GetFrontOverlay() is SanctuaryMissingIngredientsDialog) yield return null;
            }

            // tutorial hack -- grant ad speed up tokens
            context.game.GrantLoot(LootData.Chest.ChestAdSkipTix(1));

            // One ad skip ticket has just been granted, and if the cached speed-up count is zero
            // or negative it is set to 1, so the count is at least 1 before the speed-up step.
            int cachedSpeedTokens = SanctuaryAISubControllerExtension.GetSanctuaryAdsSpeedUpCount(context.game);
            if (cachedSpeedTokens <= 0)
            {
                SanctuaryAISubControllerExtension.SetCachedSanctuaryAdsSpeedUpCount(context.game, 1);
            }

            // tap and watch ad to speed it up
            yield return TutorialSubViewController.TapWithHandAndSpeechBubble(context.view, tutorialView, () =>
            {
                return chocItemOverlay.slotViews[0].itemButton;
            }, FloatMessage.ToMessage(ScriptLocalization.Tutorial_FirstChoc.D_GuideSpeedUp), new TutorialSubViewController.TapHandOptions() { pointerDir = TutorialPointer.PointOrientation.PointRight, delayTime = 0.5f},
            new TutorialSubViewController.SpeechBubbleOptions { followOffset = new Vector2(0, -2.0f), arrowDir = SpeechBubble.PointerDirection.Down });
            while (!((UIOverlayController.instance.GetFrontOverlay()) is SpeedUpActionDialog)) yield return null;

            // The cast cannot be null here, because the loop above exits only once a
            // SpeedUpActionDialog is in front.
            SpeedUpActionDialog speedUpDialog = (UIOverlayController.instance.GetFrontOverlay()) as SpeedUpActionDialog;

            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView,
                () =>
                {
                    return speedUpDialog.watchAdsButton;
                },
                new TutorialSubViewController.TapHandOptions()
                {
                    delayTime = 0.5f,
                }
            );

            while (!((UIOverlayController.instance.GetFrontOverlay()) is ChocItemMenuOverlay)) yield return null;
            // After the ad flow returns to the chocolate menu, the player collects from the same
            // slot 0.
            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, () =>
            {
                return chocItemOverlay.slotViews[0].collectButton;
            }, new TutorialSubViewController.TapHandOptions() { delayTime = 0.5f });
            // The front overlay is read again instead of reusing the earlier reference, and that
            // overlay is the one closed.
            chocItemOverlay = (UIOverlayController.instance.GetFrontOverlay()) as ChocItemMenuOverlay;
            chocItemOverlay.Close();

            // The locks are released in the reverse order to the one they were taken in.
            context.ai.DecPauseLock(TUTORIAL_ID);
            TutorialSubViewController.EndInputLock();
        }
    }
}
