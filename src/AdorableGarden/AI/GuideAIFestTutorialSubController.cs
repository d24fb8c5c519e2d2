/*
 * Decides when the festival tutorial may start and plays it as a coroutine. IsTriggerWhenEnabled
 * requires the festival manager's event id to resolve to an active FestivalDef, the tutorial's
 * done flag to be unset in the festival data store, the garden view to be shown, no confirmed
 * purchases pending and no overlay open. ExecuteGuide holds an input lock throughout: it brings up
 * the garden, shows an intro line, points a tapping hand at the festival HUD button, and after a
 * tap shows the guest and rewards lines. OnDone records completion in two places, the festival
 * data store and guideManager.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using System.Collections;
using Miraren.View;
using Miraren.Util.Config;
using I2.Loc;
using UnityEngine;

namespace Miraren.AdorableGarden.AI {
    public class GuideAIFestTutorialSubController : TutorialGuideAISubController {
        public const string TUTORIAL_ID = "FestTutorial";
        public const string FIRST_TIME_TUTORIAL_ID = "FirstTimeFestTutorial";
        private const string KEY_TUTORIAL = "FEST_TUTORIAL_DONE";

        public override string GetGuideId() {
            return TUTORIAL_ID;
        }

        public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext) {
            // Show Guide only if event is active
            var eventId = gardenContext.Game.festivalManager?.eventId;
            // A null festivalManager also lands here, through the ?. on the lookup.
            if (eventId == null) {
                return false;
            }
            var evDef = FestivalDef.GetById(eventId);
            if (evDef == null) {
                return false;
            }
            if (!evDef.IsActive()) {
                return false;
            }
            // True until OnDone has marked FIRST_TIME_TUTORIAL_ID completed in guideManager.
            bool isFirstTutorial = !gardenContext.Game.guideManager.completedGuideIds.Contains(FIRST_TIME_TUTORIAL_ID);
            // With the ConfigUtilExt flag on, a player who has finished this tutorial once never
            // gets it again, even if the festival data store has no done flag. With the flag off,
            // only the data store check below decides.
            if (ConfigUtilExt.IsMay2025_LiveOpsAlertNew() && !isFirstTutorial) {
                return false;
            }
            // Show Guide only if not yet
            var curFestivalController = gardenContext.Game.festivalManager;
            // The stored done flag defaults to false, so a store without KEY_TUTORIAL counts as
            // not yet shown.
            if (curFestivalController.GetDataStoreValue<bool>(KEY_TUTORIAL, false)) {
                return false;
            }

            // Show Guide only if game up and no overlay
            if (!gardenContext.View.IsViewDisplayed) {
                return false;
            }
            // A null list is treated like an empty one; any confirmed product id delays the
            // tutorial to a later check.
            if (gardenContext.Game.storeManager.confirmedProductIds != null && gardenContext.Game.storeManager.confirmedProductIds.Count > 0) {
                return false;
            }
            if (global::MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() > 0) {
                return false; // Wait for overlay to close
            }
            return true;
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext) {
            var tutorialView = global::MetaManager.instance.view.GetSubView<Miraren.AdorableGarden.View.TutorialSubView>().TutorialView;
            var housSubView = houseContext.View.GetSubView<HouseSubView>();
            var festController = FestivalController.GetCurFestivalController(gardenContext.Game);
            // Both exits below, the early one after a missed tap and the normal end, release this
            // lock.
            tutorialView.StartInputLock();
            if (!gardenContext.View.IsViewDisplayed) {
                // The HUD button only exists in the garden, so the GARDEN state is requested and
                // the coroutine polls once per frame until it is displayed.
                houseContext.View.ViewEventGameViewStateChangeRequested?.Invoke(EventDataPool.instance.GetViewEventGameViewStateChangeRequestedData(GameViewState.Garden));
                while (!gardenContext.View.IsViewDisplayed) {
                    yield return null;
                }
            }
            yield return tutorialView.ShowSpeechDialog(
                houseContext.Game,
                houseContext.View,
                new DialogSequence(
                    new DialogMessage("AvatarYouUnitTemplate", UISpeechDialog.Position.LEFT,
                        new StringParamLoc(ScriptLocalization.Guide_Festival.A_Started, festController.GetFestivalName())
                    )
                )
            );
            var hud = gardenContext.View.GetSubView<HeadsUpDisplaySubView>();
            // The tapped button is the FestivalHudButton found as a child of the group's
            // anchorButton.
            var buttons = hud.GetButton<FestivalHudButtons>();
            var eventButton = buttons.anchorButton.GetChild<FestivalHudButton>();
            var isClicked = false;
            // The hand is cancelled if the garden view goes away or any overlay opens; the
            // callback stores whether the player actually tapped.
            yield return tutorialView.ShowTappingHand(gardenContext.game, gardenContext.View,
                () => eventButton.button, new TutorialViewExt.Placement(Vector2.zero), null,
                () => !gardenContext.View.IsViewDisplayed || ViewUIUtil.IsHaveOverlayOpen(),
                success => isClicked = success);
            // On cancel the guide stops here, so the guest and rewards lines are not shown.
            if (!isClicked) {
                tutorialView.EndInputLock();
                yield break;
            }
            yield return tutorialView.ShowSpeechDialog(
                houseContext.Game,
                houseContext.View,
                new DialogSequence(
                    new DialogMessage("AvatarYouUnitTemplate", UISpeechDialog.Position.LEFT,
                        ScriptLocalization.Guide_Festival.B_SpecialGuest,
                        ScriptLocalization.Guide_Festival.C_Rewards
                    )
                ));
            tutorialView.EndInputLock();
        }

        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext) {
            // Both marks are set: the festival data store flag ends this festival's tutorial, and
            // the guide id feeds the first-time check in IsTriggerWhenEnabled.
            coreContext.Game.festivalManager.SetDataStoreValue(KEY_TUTORIAL, true);
            coreContext.Game.guideManager.SetGuideCompleted(FIRST_TIME_TUTORIAL_ID);
        }
    }
}
