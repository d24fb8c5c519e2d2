/*
 * Runs a scripted coroutine that walks the player through feeding bread to the promoter staff unit
 * in the bakery room. It then explains the staff level and buff panels and shows a how-to-play
 * overlay. ExecuteTutorial takes the pause and tutorial locks at the start and releases them in
 * reverse order at its very end. An input lock covers the guided taps from the first dialog until
 * the staff info view is closed. Each step polls the front overlay's type every frame, so it waits
 * for the previous tap to open the next view before reading it. Analytics steps 1 to 10 are logged
 * as each stage completes.
 */
using I2.Loc;
using Miraren.Analytics;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.AI {
    public class TutorialAIOvenFeedBreadSubController : TutorialAISubController {

        public const string TUTORIAL_ID = "OvenFeedBread";



        #region --> Inherited


        public override string GetTutorialId() {
            return TUTORIAL_ID;
        }

        protected override string GetNextTutorialId() {
            // Returns the literal "None" instead of another tutorial's id, unlike UnlockBakery,
            // which chains to ShowOven.
            return "None";
        }


        public override IEnumerator ExecuteTutorial(GameLogicContext context) {

            // Both locks are keyed by TUTORIAL_ID and are matched by the Dec calls at the end,
            // which run only after the how-to-play overlay closes.
            context.ai.IncPauseLock(TUTORIAL_ID);
            context.ai.tutorialAI.IncTutorialLock(TUTORIAL_ID);

            var tutorialView = context.view.GetSubView<TutorialSubView>();
            var hudView = context.view.GetSubView<HeadsUpDisplaySubView>();


            // Waits until no overlay is open, so the opening dialog does not appear over a window
            // the player already had open.
            while (MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() != null) {
                yield return null;
            }

            // The input lock starts only once overlays are gone, and it is ended before the
            // how-to-play overlay opens.
            TutorialSubViewController.StartInputLock();
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 1, "start");
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right, ScriptLocalization.Tutorial_OvenFeedBread.A_ChefForceFeed)
                ), true);
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 2, "dialog_a");

            var roomsSubView = context.view.GetSubView<RoomsSubView>();
            // Switching to the bakery room starts a scroll, and the loop waits for it to stop
            // before the HUD button is highlighted.
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().bakeryRoomId);
            while (roomsSubView.roomScroller.isScrolling) {
                yield return null;
            }

            // Highlight staff management section.
            yield return TutorialSubViewController.TapWithHandAndSpeechBubble(context.view, tutorialView, () => hudView.staffManageButton.button, FloatMessage.ToMessage(ScriptLocalization.Tutorial_FeedBread.Guide03),
                new TutorialSubViewController.TapHandOptions(), new TutorialSubViewController.SpeechBubbleOptions { followOffset = new Vector2(0f, 2f), arrowDir = SpeechBubble.PointerDirection.Down });

            // Wait failsafe while staff manage view shows.
            while (!(MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() is StaffManageView)) {
                yield return null;
            }
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 3, "opened_crew_page");
            // The cast cannot give null here, because the loop above exits only once the front
            // overlay is a StaffManageView.
            var staffManageView = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as StaffManageView;

            // Scroll to the promoter and click it
            yield return staffManageView.scroller.WaitForInitializeDone();
            // The ?. makes the lambda return null when ScrollTo finds no cell, instead of
            // throwing.
            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, () => staffManageView.ScrollTo("PromoterStaffUnitData")?.button);

            // Wait failsafe while staff manage info view shows.
            while (!(MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() is StaffInfoView)) {
                yield return null;
            }
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 4, "opened_promoter_page");
            var staffInfoView = MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as StaffInfoView;
            yield return staffInfoView.breadScroller.WaitForInitializeDone();
            // This makes at most three taps. CountBreads() is checked before each one, so with
            // zero bread no tap is requested and the loop exits at once.
            for (var i = 0; i < 3; i++) {
                if (context.game.CountBreads() <= 0) {
                    break;
                }
                yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, () => GetAnyBreadCellView(staffInfoView.breadScroller).button);
            }
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 5, "fed_bread");

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView,
                DialogSequence.Create(
                    DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.Tutorial_OvenFeedBread.B_PromoterDreamEat, ScriptLocalization.Tutorial_OvenFeedBread.C_PromoterDreamSpeech),
                    DialogMessage.Create("ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_THINK, UnitSpeechBubble.Position.Right, ScriptLocalization.Tutorial_OvenFeedBread.D_ChefPuzzled)
                ), true);
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 6, "dialog_b");

            // Highlight staff level view
            var currStaffLevel = staffInfoView.GetComponentInChildren<StaffUnitInfoXp>();
            TutorialSubViewController.DisplayHighlight(tutorialView, currStaffLevel.gameObject.transform);

            // display arrow
            TutorialSubViewController.DisplayArrow(tutorialView, currStaffLevel.gameObject.transform);

            var bubble = TutorialSubViewController.DisplaySmallSpeechBubble(
                tutorialView,
                currStaffLevel.gameObject.transform,
                FloatMessage.ToMessages(-1, ScriptLocalization.Tutorial_OvenFeedBread.E_GuideFeed),
                new TutorialSubViewController.SpeechBubbleOptions {
                    followOffset = new Vector2(0f, 0.55f),
                    arrowDir = SpeechBubble.PointerDirection.Down
                }
            );

            TutorialSubViewController.DisplayHighlight(tutorialView, currStaffLevel.gameObject.transform);

            TutorialSubViewController.DisplayArrow(tutorialView, currStaffLevel.gameObject.transform);

            // The highlight and arrow stay on the level panel until the player dismisses the
            // bubble. Both are removed before the buff bubble appears.
            while (bubble.isDisplayed) {
                yield return null;
            }
            TutorialSubViewController.StopHighlight(tutorialView);

            TutorialSubViewController.StopArrows(tutorialView);

            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 7, "explained_level");

            // Highlight/explain staff buff view
            bubble = TutorialSubViewController.DisplaySmallSpeechBubble(
                tutorialView,
                staffInfoView.buffsView.gameObject.transform,
                FloatMessage.ToMessages(-1, new StringParamLoc(ScriptLocalization.Tutorial_OvenFeedBread.F_GuideLevelRating, SpecType.Swagger.ToIconString())),
                new TutorialSubViewController.SpeechBubbleOptions {
                    followOffset = new Vector2(0f, 0.55f),
                    arrowDir = SpeechBubble.PointerDirection.Down
                }
            );
            TutorialSubViewController.DisplayHighlight(tutorialView, staffInfoView.buffsView.gameObject.transform);
            while (bubble.isDisplayed) {
                yield return null;
            }
            // Only the highlight is stopped here, because no arrow was shown for the buffs view.
            TutorialSubViewController.StopHighlight(tutorialView);
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 8, "explained_bonus");

            // The close button is read from whatever overlay is in front when the lambda runs, not
            // from the staffInfoView captured earlier.
            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, () =>
                (MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() as StaffInfoView).closeButton);
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 9, "closed_staff_info");

            // Any overlays still open are cleared before input is unlocked.
            MonoBehaviourSingleton<UIOverlayController>.instance.ClearOverlays();
            TutorialSubViewController.EndInputLock();


            // Show remaining bread how to play
            var assetView = new SkyAssetPrefab(AssetLoadType.LocalResources, "shared/howtoplay/feedbread/prefabs", "HowToFeedBreadOverlay");
            // The locks stay held until the player closes this overlay, because the Dec calls come
            // after the isOpen loop.
            var overlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOrOpenOverlay<UIOverlay>(assetView, null);

            while (overlay.isOpen) {
                yield return null;
            }
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 10, "instructions_popup");

            context.ai.tutorialAI.DecTutorialLock(TUTORIAL_ID);
            context.ai.DecPauseLock(TUTORIAL_ID);
        }

        #endregion


        /// <summary>
        /// Returns the first bread cell in the row at the scroller's StartDataIndex. It returns
        /// null when the scroller has no cells or that row has no anchor cell views.
        /// </summary>
        private BreadCellView GetAnyBreadCellView(BreadScroller breadScroller) {
            if (breadScroller.GetNumberOfCells(breadScroller.scroller) <= 0) {
                return null;
            }
            // The active cell view is cast with as, so a cell view of another type gives null.
            var cell = breadScroller.scroller.GetActiveCellView(breadScroller.scroller.StartDataIndex) as BreadLineCellView;
            if (cell.anchorCellViews == null || cell.anchorCellViews.Length == 0) {
                return null;
            }
            return cell.anchorCellViews[0].GetChild<BreadCellView>();
        }
    }
}
