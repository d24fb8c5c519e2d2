/*
 * Decides when the race tutorial may start and plays it as a coroutine with a long or short
 * variant. IsTriggerWhenEnabled requires the race to be unlocked, an active LiveEventDef, an
 * initialised PlayerAuxSubManager holding raceAuxManager data, TUTORIAL_ID not yet completed and
 * no overlay open. ExecuteGuide locks input, switches to the garden, taps the HUD race button,
 * then waits for the race view to be the front overlay. While FULL_TUTORIAL_ID is not completed,
 * it also walks through the featured outfits and the bonus scroller with highlights. OnDone marks
 * both guide ids completed.
 */
using System;
using System.Collections;
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Account;
using Miraren.UI;
using Miraren.Util.Config;
using UnityEngine;

namespace Miraren.AdorableGarden.AI {

    public class GuideAIRaceTutorialSubController : TutorialGuideAISubController {

        public const string TUTORIAL_ID = "ShortRaceTutorial";
        public const string FULL_TUTORIAL_ID = "FullRaceTutorial";

        public override string GetGuideId() {
            return TUTORIAL_ID;
        }

        public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext) {
            // Show Guide only if Race is unlockedd
            if (!RaceGardenAISubControllerExt.IsRaceUnlocked(gardenContext.Game)) {
                return false;
            }
            // Show Guide only if Event is active
            var raceDef = Miraren.AdorableGarden.Template.LiveEventDef.GetActive();
            if (raceDef == null) {
                return false;
            }
            var playerAuxSubManager = global::MetaManager.instance.GetSubManager<PlayerAuxSubManager>();
            if (!playerAuxSubManager.IsInit()) {
                return false;
            }
            // Any missing link in the chain (player aux, its data or the race manager) blocks the
            // tutorial.
            if (playerAuxSubManager.GetDbPlayerAux()?.playerAuxData?.raceAuxManager == null) {
                return false;
            }
            // True until FULL_TUTORIAL_ID is completed in guideManager.
            bool isFullTutorial = !gardenContext.Game.guideManager.completedGuideIds.Contains(FULL_TUTORIAL_ID);
            // With the ConfigUtilExt flag on, having finished the full tutorial blocks this one
            // entirely; with it off, only the TUTORIAL_ID check below applies.
            if (ConfigUtilExt.IsMay2025_LiveOpsAlertNew() && !isFullTutorial) {
                return false;
            }
            // Show Guide only if not yet
            if (gardenContext.Game.guideManager.completedGuideIds.Contains(TUTORIAL_ID)) {
                return false;
            }
            if (ViewUIUtil.IsHaveOverlayOpen()) {
                return false;
            }
            return true;
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext) {
            // Read once at the start, so the branch chosen here holds for the whole run even
            // though OnDone later marks FULL_TUTORIAL_ID.
            var isLongTutorial = !gardenContext.Game.guideManager.completedGuideIds.Contains(FULL_TUTORIAL_ID);
            var tutorialView = global::MetaManager.instance.view.GetSubView<Miraren.AdorableGarden.View.TutorialSubView>().TutorialView;
            var gardenSubView = houseContext.View.GetSubView<HouseSubView>();
            var festController = FestivalController.GetCurFestivalController(gardenContext.Game);
            tutorialView.StartInputLock();
            // The race button is on the HUD, so request the GARDEN state and poll once per frame
            // until it is shown.
            if (!gardenContext.View.IsViewDisplayed) {
                houseContext.View.ViewEventGameViewStateChangeRequested?.Invoke(EventDataPool.instance.GetViewEventGameViewStateChangeRequestedData(GameViewState.Garden));
                while (!gardenContext.View.IsViewDisplayed) {
                    yield return null;
                }
            }
            yield return tutorialView.ShowSpeechDialog(
                houseContext.Game,
                houseContext.View,
                new DialogSequence(
                    new DialogMessage("AvatarPartnerUnitTemplate", UISpeechDialog.Position.RIGHT,
                        new StringParamLoc(ScriptLocalization.Guide_Race.A_NewRace)
                    )
                )
            );
            var hud = gardenContext.View.GetSubView<HeadsUpDisplaySubView>();
            var raceButton = hud.GetButton<RaceHudButton>();
            var isClicked = false;
            // The hand is cancelled if the garden view is hidden or an overlay opens; isClicked
            // ends up false in that case.
            yield return tutorialView.ShowTappingHand(gardenContext.game, gardenContext.View,
                () => raceButton.button, new TutorialViewExt.Placement(Vector2.zero), null,
                () => !gardenContext.View.IsViewDisplayed || ViewUIUtil.IsHaveOverlayOpen(),
                success => isClicked = success);
            // A cancelled tap releases the lock and skips every remaining dialog.
            if (!isClicked) {
                tutorialView.EndInputLock();
                yield break;
            }
            var overlaySubView = global::MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>();
            // Race View
            while (true) {
                var frontOverlay = overlaySubView.GetFrontOverlay();
                if (frontOverlay is UIRaceEventView) {
                    break;
                }
                yield return null;
            }
            if (isLongTutorial) {
                yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View,
                new DialogSequence(
                    new DialogMessage("AvatarYouUnitTemplate", UISpeechDialog.Position.LEFT,
                        new StringParamLoc(ScriptLocalization.Guide_Race.B_LevelUpPlants, "<sprite name=\"RacePoint\">"),
                        new StringParamLoc(ScriptLocalization.Guide_Race.C_BestRewards, "<sprite name=\"RacePoint\">")
                    )
                )
            );
                // Clears any highlight left by the dialog before the race view panels are
                // highlighted.
                tutorialView.StopHighlight();
                var raceEventView = overlaySubView.GetFrontOverlay() as UIRaceEventView;
                // Waits until the view reports IsOpen; the ?. makes a null result from the cast
                // count as not open.
                while (raceEventView?.IsOpen != true) {
                    yield return null;
                }
                // updateEveryFrame lets the highlight follow the featured outfits pool's rect if
                // it moves.
                tutorialView.DisplayHighlight(raceEventView.featuredOutfitsPool.transform as RectTransform,
                new TutorialViewExt.HighlightOptions { updateEveryFrame = true });
                yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View,
                    new DialogSequence(
                        new DialogMessage("AvatarPartnerUnitTemplate", UISpeechDialog.Position.RIGHT,
                            ScriptLocalization.Guide_Race.D_FeaturedOutfits
                        )
                    )
                );
                tutorialView.StopHighlight();
                // The race view is checked again after the dialog, before the bonus scroller is
                // highlighted.
                while (raceEventView?.IsOpen != true) {
                    yield return null;
                }
                // Uses the default highlight options, unlike the featured outfits highlight above.
                tutorialView.DisplayHighlight(raceEventView.bonusScroller.transform as RectTransform);
                yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View,
                new DialogSequence(
                    new DialogMessage("AvatarPartnerUnitTemplate", UISpeechDialog.Position.RIGHT,
                        ScriptLocalization.Guide_Race.E_SetBonus
                    )
                )
            );
                tutorialView.StopHighlight();
            }

            // This closing line runs in both the long and the short variant.
            yield return tutorialView.ShowSpeechDialog(
                houseContext.Game,
                houseContext.View,
                new DialogSequence(
                    new DialogMessage("AvatarPartnerUnitTemplate", UISpeechDialog.Position.RIGHT,
                        ScriptLocalization.Guide_Race.F_BestCouple
                    )
                ));

            tutorialView.EndInputLock();
        }

        public override void OnDone(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext) {
            // Marking both ids makes IsTriggerWhenEnabled refuse from now on and would make any
            // later run take the short path.
            gardenContext.Game.guideManager.SetGuideCompleted(TUTORIAL_ID);
            gardenContext.Game.guideManager.SetGuideCompleted(FULL_TUTORIAL_ID);
        }
    }
}
