/*
 * Runs the hatchery-egg tutorial as a coroutine once the sanctuary's first hatchery slot holds an
 * egg. IsTrigger checks the preconditions, and ExecuteTutorial takes the input lock and a pause
 * lock keyed by TUTORIAL_ID. It moves to the sanctuary and explains the egg requirements, on the
 * cost icon if it exists or as dialog text if not. It then steers the player through the upgrade
 * menu to the pot slot's purchase view with the farm decor selected. After that it hands control
 * back, waits for that view to close, clears the overlays, releases the pause lock and starts a
 * story chapter.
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
    public class TutorialAIFirstEggSubController: TutorialAISubController
    {
        public const string TUTORIAL_ID = "FirstEgg";

        public override string GetTutorialId() { return TUTORIAL_ID; }
        protected override string GetNextTutorialId() { return "None"; }

        public override bool IsTrigger(GameLogicContext context)
        {
            var coreGameSettings = CoreGameSettings.GetSettings();

            // Returns true only when the tutorial is not complete, the sanctuary room is unlocked,
            // the hatchery slot has a player decor unlocked, and the slot state is a non-null egg
            // state.
            if (context.game.tutorialManager.IsTutorialComplete(GetTutorialId())) return false;
            if (!context.game.IsRoomUnlocked(coreGameSettings.sanctuaryRoomId)) return false;

            DecorSlot eggDecorSlot = context.game.GetDecorSlot(coreGameSettings.sanctuaryHatchery1DecorSlotId);
            if (!eggDecorSlot.IsHasPlayerDecorUnlocked()) return false;
            if (eggDecorSlot.decorSlotState == null || !(eggDecorSlot.decorSlotState is DecorSlotStateEgg)) return false;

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
            // The pause lock stays held until the purchase view has closed near the end of the
            // method.
            context.ai.IncPauseLock(TUTORIAL_ID);

            RoomsSubView roomsSubView = context.view.GetSubView<RoomsSubView>();

            // transition to room
            context.game.SetCurRoomId(coreGameSettings.sanctuaryRoomId);
            while (roomsSubView.roomScroller.isScrolling) yield return null;

	        // The dialog waits for the room scroller to stop, so it opens over the sanctuary room.
	        yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
				DialogMessage.Create("GodmotherStaffUnitData", UnitSpeechBubble.Position.BubbleRightUnitRight,
					new StringParamLoc(ScriptLocalization.Tutorial_FirstHatchery.A_GodmotherBother),
					new StringParamLoc(ScriptLocalization.Tutorial_FirstHatchery.B_GodmotherBribe)
				)
            ));

            // SHOW EGG REQUIREMENTS ICON
            DecorView decorView = context.view.GetDecorSlotView(coreGameSettings.sanctuaryHatchery1DecorSlotId);
            // If the cost component or its icon instance is missing, the else branch puts the
            // requirement line into the dialog instead of pointing at the icon.
            DecorViewCompSanctuaryHatcheryEggCost costView = decorView.GetDecorViewComp<DecorViewCompSanctuaryHatcheryEggCost>();
            if (costView?.iconInstance != null)
            {
                // display arrow
                Transform eggIconTransform = costView.iconInstance.transform.Find("Reqs/BGContainer");
                // The icon's child is highlighted with a margin of 3 on each side and marked with
                // an arrow. Both stay up until the speech bubble coroutine finishes, and then both
                // are stopped.
                TutorialSubViewController.DisplayHighlight(tutorialView, eggIconTransform, new TutorialSubViewController.HighlightOptions { leftMargin = 3.0f, rightMargin = 3.0f, topMargin = 3.0f, botMargin = 3.0f });
                TutorialSubViewController.DisplayArrow(tutorialView, eggIconTransform, null, TutorialArrow.Position.RightCenter);
                yield return TutorialSubViewController.SmallSpeechBubble(tutorialView, eggIconTransform, FloatMessage.ToMessages(-1.0f, ScriptLocalization.Tutorial_FirstHatchery.C_GuideReq), new TutorialSubViewController.SpeechBubbleOptions() { arrowDir = SpeechBubble.PointerDirection.Down, followOffset = new Vector2(0, -2.0f) });
                TutorialSubViewController.StopHighlight(tutorialView);
                TutorialSubViewController.StopArrows(tutorialView);

                yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
                    DialogMessage.Create("GodmotherStaffUnitData", UnitSpeechBubble.Position.BubbleRightUnitRight,
                        new StringParamLoc(ScriptLocalization.Tutorial_FirstHatchery.D_GodmotherGrowSugar)
                    )
                ));
            }
            else
            {
                yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
                    DialogMessage.Create("GodmotherStaffUnitData", UnitSpeechBubble.Position.BubbleRightUnitRight,
						new StringParamLoc(ScriptLocalization.Tutorial_FirstHatchery.C_GuideReq),
                        new StringParamLoc(ScriptLocalization.Tutorial_FirstHatchery.D_GodmotherGrowSugar)
                    )
                ));
            }
            // Step 2 is logged after whichever branch ran, so both paths report the same step.
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 2, "icebreaker_dialog");

            // TAP DECOR UPGRADE BUTTON
            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, () => { return hudView.upgradeButton.button; });
            while (!((UIOverlayController.instance.GetFrontOverlay()) is DecorUpgradeView)) yield return null;
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 3, "tapped_decor_upgrade");

            DecorUpgradeView upgradeView = UIOverlayController.instance.GetFrontOverlay() as DecorUpgradeView;
            // This waits for the upgrade scroller to initialize before ScrollTo is used. If
            // ScrollTo returns null, the ?. operator hands a null target to the helper.
            yield return upgradeView.roomScroller.WaitForInitializeDone();

            // TAP MENTION SLOT
            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, 
                () => { 
                    return upgradeView.ScrollTo("SanctuaryPot1DecorSlotData")?.button; 
                }
            );
            while (!((UIOverlayController.instance.GetFrontOverlay()) is DecorPurchaseView)) yield return null;
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 4, "tapped_menu_slot");

            // SELECT MENTION DECOR
            {
                // The purchase view is scrolled and the farm decor is selected in code, without a
                // prompted tap.
                DecorPurchaseView ui = UIOverlayController.instance.GetFrontOverlay() as DecorPurchaseView;
                ui.ScrollTo("SanctuaryPot1DecorSlotData");
                ui.SelectDecor("SanctuaryPot1FarmDecorData");
            }
            // One frame passes after the selection before the dialog opens.
            yield return null;

            // SHOW ICEBREAKER DIALOG
	        yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
                DialogMessage.Create("GodmotherStaffUnitData", UnitSpeechBubble.Position.BubbleLeftUnitLeft,
					new StringParamLoc(ScriptLocalization.Tutorial_FirstHatchery.E_GodmotherMissingPots),
                    new StringParamLoc(ScriptLocalization.Tutorial_FirstHatchery.F_GodmotherBuildPots)
				)
            ));
            // Input is unlocked before the wait below so the player can use the purchase view,
            // while the pause lock stays held until the view is dismissed.
            TutorialSubViewController.EndInputLock();

            // WAIT FOR PURCHASE DIALOG TO DISMISS
            while (UIOverlayController.instance.GetFrontOverlay() is DecorPurchaseView) yield return null;
            // Once the purchase view is no longer in front, all overlays are cleared before the
            // story starts.
            UIOverlayController.instance.ClearOverlays();

            TutorialSubViewController.EndInputLock();
            context.ai.DecPauseLock(TUTORIAL_ID);

            // START STORY
            StoryBeatAISubController storyCtrl = context.ai.GetSubController<StoryBeatAISubController>();
            // The story is started by the name of its story data type, after both locks have been
            // released.
            StoryBeatAISubControllerExtension.StartStory(context, storyCtrl, typeof(Chap004HumptyDumptyStoryData).Name);
        }
    }
}
