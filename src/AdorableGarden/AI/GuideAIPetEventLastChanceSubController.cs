/*
 * Two guide controllers run pet event walkthroughs as coroutines. The last-chance guide fires when
 * the stored pet event id names a definition that is no longer active. It opens the incubator and
 * keeps running the evolution-naming guide while overlays stay open, then reinitializes the garden
 * to the current event. The tutorial guide fires while an event is active and picks a full or
 * short walk-through by whether the full tutorial id is recorded as completed. Both tutorial paths
 * lock input through the shared tutorial view and release it on each exit path.
 */
namespace Miraren.AdorableGarden.AI
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Miraren.AdorableGarden.EventsData;
    using Miraren.AdorableGarden.Loot;
    using Miraren.AdorableGarden.Template;
    using Miraren.AdorableGarden.View;
    using Miraren.Numeric;
    using Miraren.UI;
    using Miraren.Util.Config;
    using UnityEngine;
    /// <summary>
    /// Guide shown after a pet event has ended, giving the player one more pass through the
    /// incubator and evolution naming.
    /// </summary>
    public class GuideAIPetEventLastChanceSubController : GuideAIPopupSubController {
        public override string GetGuideId() =>
            "PetLastChance";

        /// <summary>
        /// Returns true only when an event id is stored, its definition exists and is not active,
        /// the garden view is displayed and no overlay is open; each failed check returns false at
        /// once.
        /// </summary>
        public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext) {
            if (string.IsNullOrEmpty(gardenContext.Game.petEventManager.eventId)) {
                return false;
            }
            var petEventDef = PetEventDef.GetById(gardenContext.Game.petEventManager.eventId);
            if (petEventDef == null) {
                return false;
            }
            if (petEventDef.IsActive()) {
                return false;
            }
            if (!gardenContext.View.IsViewDisplayed) {
                return false;
            }
            if (MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>().GetOpenedOverlayCount() > 0) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Waits for the incubator overlay to appear, hands control to the naming guide while
        /// overlays remain, and reinitializes the garden once every overlay has closed.
        /// </summary>
        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext) {
            PetEventController.GetPetEventController(PetEventDef.GetById(gardenContext.Game.petEventManager.eventId).type);
            // The first wait loop below is needed because the overlay may not be counted yet;
            // without it the next loop would see zero overlays and break on its first pass.
            gardenContext.Game.OpenPetIncubatorView(gardenContext.View, true);
            while (MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>().GetOpenedOverlayCount() == 0) {
                yield return null;
            }
            // Repeats the evolution-naming guide for as long as any overlay is open, when it triggers
            // (a choice waits and the incubator is in front). Otherwise this waits one frame per pass
            // (a guide that ends at once would spin here within one frame).
            while (true) {
                if (MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>().GetOpenedOverlayCount() == 0) {
                    break;
                }
                // The naming guide is looked up in the shared controllers list on every pass; if
                // none is registered, each pass just yields a frame until the overlays close.
                GuideAIPetEvoNameSubController guide = GuideAISubController.controllers.FirstOrDefault(guide => guide is GuideAIPetEvoNameSubController)
                    as GuideAIPetEvoNameSubController;
                if (guide != null && guide.IsTrigger(gardenContext, yardContext, houseContext)) {
                    yield return guide.ExecuteGuide(gardenContext, yardContext, houseContext);
                }
                else {
                    yield return null;
                }
            }
            while (MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>().GetOpenedOverlayCount() != 0) {
                yield return null;
            }
            // Runs only after the overlay count reaches zero, so the garden is reset to the
            // current event behind no open panels.
            gardenContext.LocalInitializeToCurEvent(gardenContext.Ai.GetAISubController<PetEventGardenAISubController>(), true);
        }

        /// <summary>
        /// Nothing is recorded on completion.
        /// </summary>
        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext) {
        }
    }
    /// <summary>
    /// Pet event introduction with a full path (feeding in the incubator, highlights) and a short
    /// path (one line and a tap on the pet button).
    /// </summary>
    public class GuideAIPetEventTutorialSubController : TutorialGuideAISubController {
        /// <summary>
        /// Id reported by GetGuideId; once completed it blocks the trigger.
        /// </summary>
        public const string TUTORIAL_ID = "ShortPetIntoTutorial";
        /// <summary>
        /// Completion of this id decides the path: absent means the full path, present means the
        /// short path.
        /// </summary>
        public const string FULL_TUTORIAL_ID = "FullPetIntoTutorial";

        public override string GetGuideId() {
            return TUTORIAL_ID;
        }

        /// <summary>
        /// Requires unlocked pets, an active event, the short tutorial not yet completed and no
        /// open overlay.
        /// </summary>
        public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext) {
            if (!gardenContext.Game.IsPetsUnlocked()) {
                return false;
            }
            var petEventDef = PetEventDef.GetById(gardenContext.Game.petEventManager.eventId);
            if (petEventDef == null || !petEventDef.IsActive()) {
                return false;
            }
            // True when the full tutorial is not completed, which is also when ExecuteGuide runs
            // the full path.
            bool isShortGuideCondition = !gardenContext.Game.guideManager.completedGuideIds.Contains(FULL_TUTORIAL_ID);
            // With this config check on, a player who already finished the full tutorial is never
            // triggered; with it off, only the completion of TUTORIAL_ID blocks the trigger.
            if (ConfigUtilExt.IsMay2025_LiveOpsAlertNew() && !isShortGuideCondition) {
                return false;
            }
            if (gardenContext.Game.guideManager.completedGuideIds.Contains(TUTORIAL_ID)) {
                return false;
            }
            if (ViewUIUtil.IsHaveOverlayOpen()) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Full path: switch to the garden, tap the pet button, feed in the incubator, then explain
        /// the daily panel.
        /// </summary>
        private IEnumerator ExecuteGuideFull(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext) {
            bool isShortGuideCondition = !gardenContext.Game.guideManager.completedGuideIds.Contains(FULL_TUTORIAL_ID);
            var tutorialView = MetaManager.instance.view.GetSubView<Miraren.AdorableGarden.View.TutorialSubView>().TutorialView;
            houseContext.View.GetSubView<HouseSubView>();
            // Input is locked before the view switch so the player cannot act while the garden is
            // brought up.
            tutorialView.StartInputLock();
            if (!gardenContext.View.IsViewDisplayed) {
                // Requests the garden view state when the garden is hidden, then waits until the
                // garden view is displayed.
                houseContext.View.ViewEventGameViewStateChangeRequested?.Invoke(EventDataPool.instance.GetViewEventGameViewStateChangeRequestedData(GameViewState.Garden));
                while (!gardenContext.View.IsViewDisplayed) {
                    yield return null;
                }
            }
            // Feeding needs food: a count of zero or less grants a pet-food chest built with 3,
            // while any positive count grants nothing.
            if (gardenContext.Game.petEventManager.resourceManager.Get(SpecType.PET_FOOD) <= IdleNum.zero) {
                gardenContext.Game.GrantLoot(LootChest.ChestPetFood(3), Analytics.AnalyticsSource.Tutorial);
            }
            yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(
                        new DialogMessage("AvatarPartnerUnitTemplate", UISpeechDialog.Position.Right, new StringParamLoc("Guide/PetEvent/A_Surprise"))
                ));

            HeadsUpDisplaySubView hud = gardenContext.View.GetSubView<HeadsUpDisplaySubView>();
            PetHudButton petHudButton = hud.GetButton<PetHudButton>();

            {   // 터치 유도
                bool isClicked = false;
                // The abort predicate ends the tap prompt when the garden is hidden or any overlay
                // is open; success comes back through the callback into isClicked.
                yield return tutorialView.ShowTappingHand(gardenContext.game, gardenContext.View,
                    () => petHudButton.button,
                    new TutorialViewExt.Placement(new Vector2(0, 55), 110),
                    interactionRect: null,
                    () => !gardenContext.View.IsViewDisplayed || ViewUIUtil.IsHaveOverlayOpen(),
                    isSuccess => isClicked = isSuccess
                );
                // A tap that does not succeed releases the lock and ends the tutorial without the
                // remaining steps.
                if (!isClicked) {
                    tutorialView.EndInputLock();
                    yield break;
                }
            }

            var overlaySubView = MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>();
            // Tapping the button may not show the incubator on the same frame, so this waits until
            // it is the front overlay before reading it.
            while (!(overlaySubView.GetFrontOverlay() is UIPetIncubatorView)) {
                yield return null;
            }
            yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(
                        new DialogMessage("AvatarYouUnitTemplate", UISpeechDialog.Position.Left, new StringParamLoc("Guide/PetEvent/B_Pet")),
                        new DialogMessage("AvatarPartnerUnitTemplate", UISpeechDialog.Position.Right, new StringParamLoc("Guide/PetEvent/C_Feed"))
                ));
            // Captured once, so later steps keep using this view even if another overlay comes to
            // the front.
            UIPetIncubatorView incubatorView = overlaySubView.GetFrontOverlay() as UIPetIncubatorView;
            const int feedCount = 5;
            // Up to five feed taps. A failed check at the top of a pass only breaks the loop and
            // moves on to the highlight, while a failed tap ends the whole tutorial.
            for (int i = 0; i < feedCount; ++i) {
                // Example: if food reads zero before the third pass, two feeds were shown and the
                // loop stops there.
                if (gardenContext.Game.petEventManager.resourceManager.Get(SpecType.PET_FOOD) <= IdleNum.zero || incubatorView.feedButton.button.buttonState != ButtonState.ENABLED) {
                    break;
                }
                {   // 터치 유도
                    bool isClicked = false;
                    yield return tutorialView.ShowTappingHand(gardenContext.game, gardenContext.View,
                        () => incubatorView.feedButton.button,
                        new TutorialViewExt.Placement(new Vector2(0, 55), 110),
                        interactionRect: null,
                        () => (overlaySubView.GetFrontOverlay() is not UIPetIncubatorView)
                            || (gardenContext.Game.petEventManager.resourceManager.Get(SpecType.PET_FOOD) <= IdleNum.zero
                                || incubatorView.feedButton.button.buttonState != ButtonState.ENABLED),
                        isSuccess => isClicked = isSuccess
                    );
                    if (!isClicked) {
                        tutorialView.EndInputLock();
                        yield break;
                    }
                }
            }
            // The lock is released here, so the highlight and the closing dialogs run without it.
            tutorialView.EndInputLock();

            {   // 하이라이트
                // The daily panel highlight is refreshed every frame so it follows the panel if it
                // moves, and it is stopped once the dialog ends.
                tutorialView.DisplayHighlight(incubatorView.dailyPanel, new TutorialViewExt.HighlightOptions {
                    updateEveryFrame = true,
                });
                yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(
                            new DialogMessage("AvatarPartnerUnitTemplate", UISpeechDialog.Position.Right, new StringParamLoc("Guide/PetEvent/D_MiniGames"))
                    ));
                tutorialView.StopHighlight();

                yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(
                            new DialogMessage("AvatarPartnerUnitTemplate", UISpeechDialog.Position.Right, new StringParamLoc("Guide/PetEvent/E_TimeLimited")),
                            new DialogMessage("AvatarYouUnitTemplate", UISpeechDialog.Position.Right, new StringParamLoc("Guide/PetEvent/F_Hurry"))
                    ));
            }
            tutorialView.EndInputLock();
        }

        /// <summary>
        /// Short path: switches to the garden if needed, shows one line, prompts a tap on the pet
        /// button, then releases input.
        /// </summary>
        private IEnumerator ExecuteGuideShort(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext) {
            bool isShortGuideCondition = !gardenContext.Game.guideManager.completedGuideIds.Contains(FULL_TUTORIAL_ID);
            var tutorialView = MetaManager.instance.view.GetSubView<Miraren.AdorableGarden.View.TutorialSubView>().TutorialView;
            houseContext.View.GetSubView<HouseSubView>();
            tutorialView.StartInputLock();
            if (!gardenContext.View.IsViewDisplayed) {
                houseContext.View.ViewEventGameViewStateChangeRequested?.Invoke(EventDataPool.instance.GetViewEventGameViewStateChangeRequestedData(GameViewState.Garden));
                while (!gardenContext.View.IsViewDisplayed) {
                    yield return null;
                }
            }
            // A single speech replaces the food grant, feeding and highlight steps of the full
            // path.
            yield return tutorialView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(
                        new DialogMessage("AvatarPartnerUnitTemplate", UISpeechDialog.Position.Right, new StringParamLoc("Guide/PetEvent/Short"))
                ));

            HeadsUpDisplaySubView hud = gardenContext.View.GetSubView<HeadsUpDisplaySubView>();
            PetHudButton petHudButton = hud.GetButton<PetHudButton>();

            { // 터치 유도
                bool isClicked = false;
                yield return tutorialView.ShowTappingHand(gardenContext.game, gardenContext.View,
                    () => petHudButton.button,
                    new TutorialViewExt.Placement(new Vector2(0, 55), 110),
                    interactionRect: null,
                    () => !gardenContext.View.IsViewDisplayed || ViewUIUtil.IsHaveOverlayOpen(),
                    isSuccess => isClicked = isSuccess
                );
                // As in the full path, an unsuccessful tap releases the lock and stops here.
                if (!isClicked) {
                    tutorialView.EndInputLock();
                    yield break;
                }
            }

            tutorialView.EndInputLock();
        }

        /// <summary>
        /// The full path runs while the full tutorial is not completed; otherwise the short path
        /// runs.
        /// </summary>
        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext) {
            bool isShortGuideCondition = !gardenContext.Game.guideManager.completedGuideIds.Contains(FULL_TUTORIAL_ID);
            if (isShortGuideCondition) {
                yield return ExecuteGuideFull(gardenContext, yardContext, houseContext);
            }
            else {
                yield return ExecuteGuideShort(gardenContext, yardContext, houseContext);
            }
        }

        /// <summary>
        /// Both ids are marked so neither path triggers again; the short id alone already fails the
        /// trigger check.
        /// </summary>
        public override void OnDone(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext) {
            gardenContext.Game.guideManager.SetGuideCompleted(TUTORIAL_ID);
            gardenContext.Game.guideManager.SetGuideCompleted(FULL_TUTORIAL_ID);
        }
    }
}
