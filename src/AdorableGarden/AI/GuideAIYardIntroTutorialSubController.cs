/*
 * Runs the first yard tutorial when no other guide is current, GetIsHouse is false, and this guide
 * is not yet completed. The coroutine switches to the yard view, shows speech dialogs, points a
 * tapping hand at the stone house slot button twice, and ends by pointing at the garden HUD
 * button. Input is locked during dialogs and hand prompts and unlocked while the player acts. Each
 * wait polls the slot's choosenTier every frame, and every stage logs a numbered tutorial step.
 */
using Miraren.Analytics;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.View;
using Miraren.Util.Config;
using Miraren.View;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAIYardIntroTutorialSubController : GuideAISubController
    {
        public const string TUTORIAL_ID = "YardIntroTutorial";
        public const string TUTORIAL_HOUSE_DECORSLOT_ID = "StoneHouseDecorSlotTemplate";
        
        public override string GetGuideId() { return TUTORIAL_ID; }

        public override bool IsTrigger(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            // A non-empty curGuideId blocks this tutorial while any other guide is running.
            if (!string.IsNullOrEmpty(gardenContext.Game.guideManager.curGuideId)) return false;
            if (ConfigUtilExt.GetIsHouse()) return false;
            if (gardenContext.Game.guideManager.completedGuideIds.Contains(GetGuideId())) return false;
            return true;
        }

        public override System.Collections.IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            TutorialView tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;
            // Input stays locked through the opening dialogs and first hand prompt. Each
            // EndInputLock below is paired with this call or a later StartInputLock.
            tutorialView.StartInputLock();

            SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), 1, "Start");
            SkyAnalyticsSubManager.LogTutorialCompleted("TutorialStart");
            
            // The view change is requested only once, and the loop below yields each frame until
            // the yard view reports that it is displayed.
            if (!yardContext.View.IsViewDisplayed) {
                gardenContext.View.ViewEventGameViewStateChangeRequested?.Invoke(EventDataPool.instance.GetViewEventGameViewStateChangeRequestedData(GameViewState.YardView));
            }
            while (!yardContext.View.IsViewDisplayed) {
                yield return null;
            }

            yield return tutorialView.ShowSpeechDialog(yardContext.Game, yardContext.View, new DialogSequence(
                new DialogMessage("AvatarYouUnitTemplate",  UI.UISpeechDialog.Position.left, "Welcome to our new home!"),
                new DialogMessage("AvatarPartnerUnitTemplate",  UI.UISpeechDialog.Position.right, "Honey, this is wonderfully <color=#FF821E>basic</color>..."),
                new DialogMessage("AvatarYouUnitTemplate",  UI.UISpeechDialog.Position.left, "Let’s <color=#FF821E>build a house</color> to start.")
            ), true);
            
            SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), 2, "DialogEnd1");

            YardSubView yardSubView = yardContext.View.GetSubView<YardSubView>();
            // The target is found by slot id among the active pooled upgrade buttons. If none
            // matches, targetButton stays null and the lambda's ?. returns null instead of
            // throwing.
            var decorSlotButtons = yardSubView.decorUpgradeButtonPool.GetActiveObjects<DecorSlotUpgradeButton>();
            DecorSlotUpgradeButton targetButton = null;
            foreach (var button in decorSlotButtons) {
                if (button.DecorSlotId == TUTORIAL_HOUSE_DECORSLOT_ID) {
                    targetButton = button;
                    break;
                }
            }
            yield return tutorialView.ShowTappingHand(yardContext.Game, yardContext.View, () => targetButton?.button, new TutorialViewExt.Placement(new UnityEngine.Vector2(0, 100f), 120), (UnityEngine.Camera)null, null, null);
            
            SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), 3, "UpgradedHouse1");

            // Input is unlocked here so the player can make the slot choice that the loop below
            // waits for.
            tutorialView.EndInputLock();
            
            // The loop waits while choosenTier is below 0: a tier of -1 keeps it waiting, and 0 or
            // more ends it. The loop also ends if the slot lookup returns null, so a missing slot
            // does not stall the tutorial.
            while (yardContext.Game.decorSlotsManager.GetDecorSlotById(TUTORIAL_HOUSE_DECORSLOT_ID) != null && yardContext.Game.decorSlotsManager.GetDecorSlotById(TUTORIAL_HOUSE_DECORSLOT_ID).choosenTier < 0) {
                yield return null;
            }
            
            SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), 4, "ChoseHouse1");
            tutorialView.StartInputLock();

            yield return tutorialView.ShowSpeechDialog(yardContext.Game, yardContext.View, new DialogSequence(
                new DialogMessage("AvatarPartnerUnitTemplate",  UI.UISpeechDialog.Position.right, "That's charming!"),
                new DialogMessage("AvatarYouUnitTemplate",  UI.UISpeechDialog.Position.left, "We can do better! Let’s <color=#FF821E>upgrade the house</color>.")
            ), true);
            
            SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), 5, "DialogEnd2");

            // The active buttons are fetched again, and targetButton is reset, so the hand targets
            // a current button rather than the one found before the first choice.
            decorSlotButtons = yardSubView.decorUpgradeButtonPool.GetActiveObjects<DecorSlotUpgradeButton>();
            targetButton = null;
            foreach (var button in decorSlotButtons) {
                if (button.DecorSlotId == TUTORIAL_HOUSE_DECORSLOT_ID) {
                    targetButton = button;
                    break;
                }
            }
            yield return tutorialView.ShowTappingHand(yardContext.Game, yardContext.View, () => targetButton?.button, new TutorialViewExt.Placement(new UnityEngine.Vector2(0, 100f), 120), (UnityEngine.Camera)null, null, null);
            
            SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), 6, "UpgradeHouse2");
            tutorialView.EndInputLock();
            
            // This loop repeats the wait, but it ends only once choosenTier reaches 1 or the slot
            // is missing.
            while (yardContext.Game.decorSlotsManager.GetDecorSlotById(TUTORIAL_HOUSE_DECORSLOT_ID) != null && yardContext.Game.decorSlotsManager.GetDecorSlotById(TUTORIAL_HOUSE_DECORSLOT_ID).choosenTier < 1) {
                yield return null;
            }
            
            SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), 7, "ChooseHouse2");
            tutorialView.StartInputLock();
            
            yield return tutorialView.ShowSpeechDialog(yardContext.Game, yardContext.View, new DialogSequence(
                new DialogMessage("AvatarPartnerUnitTemplate",  UI.UISpeechDialog.Position.right, "That's my dream house!"),
                new DialogMessage("AvatarYouUnitTemplate",  UI.UISpeechDialog.Position.left, "I want to build you a <color=#FF821E>beautiful garden</color> too!",
                    "We'll need more <color=#FF821E>cash</color> to build a garden.",
                    "Let's earn more cash by <color=#FF821E>growing our nursery</color>.")
            ), true);
            
            SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), 8, "DialogEnd3");

            HeadsUpDisplaySubView hud = yardContext.View.GetSubView<HeadsUpDisplaySubView>();
            ToGardenHudButton gardenButton = hud.GetButton<ToGardenHudButton>();
            // The last hand prompt targets the garden HUD button; unlike the slot steps, no tier
            // wait follows it.
            yield return tutorialView.ShowTappingHand(yardContext.Game, yardContext.View, () => gardenButton.button, new TutorialViewExt.Placement(UnityEngine.Vector2.zero, 110), (UnityEngine.Camera)null, null, null);
            SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), 9, "End");
            // Analytics completion is logged here, while the guide's completed state is stored in
            // OnDone.
            SkyAnalyticsSubManager.LogTutorialCompleted(GetGuideId());
            tutorialView.EndInputLock();
        }

        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext) {
            // Adding the id to the completed set makes IsTrigger's completedGuideIds check reject
            // this tutorial afterwards.
            coreContext.Game.guideManager.SetGuideCompleted(GetGuideId());
        }
    }
}
