/*
 * Introduces the camp lodge. With the AI paused and input locked, it moves to the camp room,
 * clears overlays, hand-guides taps on the HUD upgrade button and the lodge slot cell, and selects
 * the starter lodge decor. It then points an arrow and a highlight at the decor's unlock
 * requirements while the icebreaker states how many staff are needed, a count read from the
 * decor's requirement data. After a second dialog with overlays cleared, both locks are released
 * and the story named after the Chap002MightyFortStoryData type starts.
 */
using System;
using System.Collections;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using System.Collections.Generic;
using Miraren.Analytics;
using Miraren.UI.MetaUI;
using I2.Loc;

namespace Miraren.TravellersCafe.AI {
    public class TutorialAIShowLodgeSubController : TutorialAISubController {
        public const string TUTORIAL_ID = "ShowLodge";

        public override string GetTutorialId() {
            return TUTORIAL_ID;
        }

        protected override string GetNextTutorialId() {
            return "None";
        }

        public override IEnumerator ExecuteTutorial(GameLogicContext context) {
            TutorialSubViewController.StartInputLock();
            context.ai.IncPauseLock(TUTORIAL_ID);

            RoomsSubView roomsSubView = context.view.GetSubView<RoomsSubView>();

            context.game.SetCurRoomId(CoreGameSettings.GetSettings().campRoomId);

            while (roomsSubView.roomScroller.isScrolling) {
                yield return null;
            }

            // Any open overlay is cleared before the HUD button is pointed at, so the
            // front-overlay checks below start from the room view.
            UIOverlayController.instance.ClearOverlays();
            TutorialSubView tutorialView = context.view.GetSubView<TutorialSubView>();
            HeadsUpDisplaySubView hudView = context.view.GetSubView<HeadsUpDisplaySubView>();

            Func<UnityEngine.MonoBehaviour> buttonFunc = () => {
                return hudView.upgradeButton.button;
            };

            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, buttonFunc);

            while (!(UIOverlayController.instance.GetFrontOverlay() is DecorUpgradeView)) {
                yield return null;
            }

            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 3, "tapped_decor_upgrade");

            DecorUpgradeView upgradeView = UIOverlayController.instance.GetFrontOverlay() as DecorUpgradeView;
            yield return upgradeView.roomScroller.WaitForInitializeDone();

            Func<UnityEngine.MonoBehaviour> decorBtn = () => {
                DecorUpgradeCellView decorView = upgradeView.ScrollTo("CampLodgeDecorSlotData");
                return decorView?.button;
            };

            yield return TutorialSubViewController.TapWithHand(context.view, tutorialView, decorBtn);
            while (!(UIOverlayController.instance.GetFrontOverlay() is DecorPurchaseView)) {
                yield return null;
            }

            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 4, "tapped_menu_slot");

            DecorPurchaseView purchaseView = UIOverlayController.instance.GetFrontOverlay() as DecorPurchaseView;
            purchaseView.ScrollTo("CampLodgeDecorSlotData");
            purchaseView.SelectDecor("CampLodgeStarterDecorData");

            // Waits one frame after selecting the decor before looking up its unlock requirement
            // display.
            yield return null;

            DecorInfoUnlockReqs unlockReqs = purchaseView.decorInfo.Find<DecorInfoUnlockReqs>();
            TutorialSubViewController.DisplayArrow(tutorialView, unlockReqs.reqTextPool.transform);
            // The highlight is set to update every frame, so it keeps following the requirement
            // text.
            TutorialSubViewController.DisplayHighlight(tutorialView, unlockReqs.reqTextPool.transform,
                new TutorialSubViewController.HighlightOptions() {updateEveryFrame = true});

            // Takes the rounded drop count of the first Staff requirement, so a Staff entry with
            // dropCount 3 gives 3. It stays 0 when requirements is null or has no Staff entry, and
            // later Staff entries are ignored.
            int neededIceBreakers = 0;
            DecorData decorData = DecorData.GetDecorById("CampLodgeStarterDecorData");
            if (decorData.requirements != null) {
                foreach (LootData.Chest req in decorData.requirements) {
                    if (req.specType == SpecType.Staff) {
                        neededIceBreakers = req.dropCount.RoundToInt();
                        break;
                    }
                }
            }

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
                DialogMessage.Create("IcebreakerStaffUnitData", UnitSpeechBubble.Position.Right, 
                        new StringParamLoc(ScriptLocalization.Tutorial_ShowLodge.A_IceBreakerReq, neededIceBreakers, ((SpecType.Staff).ToIconString())))),
                true
            );

            // Highlight and arrow are removed and overlays cleared before the second dialog, so it
            // plays over the room rather than the purchase view.
            TutorialSubViewController.StopHighlight(tutorialView);
            TutorialSubViewController.StopArrows(tutorialView);
            UIOverlayController.instance.ClearOverlays();
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutorialView, DialogSequence.Create(
                DialogMessage.Create("IcebreakerStaffUnitData", UnitSpeechBubble.Position.Left, 
                        ScriptLocalization.Tutorial_ShowLodge.B_IceBreakerIndiana)),
                true
            );
            
            // Locks are released before the story starts, so the story runs without this
            // tutorial's pause and input locks.
            context.ai.DecPauseLock(TUTORIAL_ID);
            TutorialSubViewController.EndInputLock();

            // The story is identified by the type name of Chap002MightyFortStoryData rather than a
            // string literal.
            var storySubAI = context.ai.GetSubController<StoryBeatAISubController>();
            StoryBeatAISubControllerExtension.StartStory(context, storySubAI, typeof(Chap002MightyFortStoryData).Name);
        }
    }
}
