using System;
using System.Collections;
using System.Linq;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.View;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Controller class for executing the Our House Tutorial
    /// </summary>
    public class GuideAIOurHouseTutorialSubController : TutorialGuideAISubController
    {
        /// <summary>
        /// This ID is stored as completed in OnDone and checked by the trigger, so changing it
        /// would replay the tutorial for players who already finished it.
        /// </summary>
        public const string TUTORIAL_ID = "OurHouseTutorial";

        public override string GetGuideId()
        {
            return TUTORIAL_ID;
        }

        /// <summary>
        /// This triggers only with no active guide, on the house, with exactly one completed house,
        /// and when this tutorial is not yet completed.
        /// </summary>
        public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            // Switching guides while there is an active one -> fail
            if (!string.IsNullOrEmpty(gardenContext.Game.guideManager.curGuideId))
            {
                return false;
            }

            // We are on the house
            // Player has exactly one completed house (the request one)
            return ConfigUtilExt.GetIsHouse() 
                   && houseContext.Game.houseManager.completedHouseCount.Count == 1
                   && !gardenContext.Game.guideManager.completedGuideIds.Contains(GetGuideId());
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            var tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;
            var houseSubView = houseContext.View.GetSubView<HouseSubView>();
            
            // Input stays locked except during free placement. Every StartInputLock here is
            // matched by an EndInputLock before the guide returns.
            tutorialView.StartInputLock();
            SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), 1, "Start");
            
            // Wait for a view to be open if it's not
            if (!houseContext.View.IsViewDisplayed)
            {
                gardenContext.View.ViewEventGameViewStateChangeRequested?.Invoke(
                    EventDataPool.instance.GetViewEventGameViewStateChangeRequestedData(GameViewState.House));
                // This loop has no time limit. The guide waits until the house view reports it is
                // displayed.
                while (!houseContext.View.IsViewDisplayed)
                    yield return null;
            }
            
            // Switch to the request house if we aren't
            if (houseContext.View.GetHouseType().category != HouseCategory.Request)
            {
                // This switches whenever the category differs. The wait below still requires the
                // exact Request type, even when no switch was made.
                houseContext.View.SetDisplayHouseType(HouseType.Request, true);
            }
            while (houseContext.View.GetHouseType() != HouseType.Request)
                yield return null;
            
            yield return tutorialView.ShowSpeechDialog(houseContext.Game,
                houseContext.View,
                new DialogSequence(
                    new DialogMessage("AvatarYouUnitTemplate",
                        UISpeechDialog.Position.Right,
                        "Guide/OurHouse/A_Unlocked")
                ));
            SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), 2, "DialogEnd1");

            // Get the "Our" house Button and scroll to (highlight feature)
            HouseSwitchHudButton button = houseContext.View.GetSubView<HeadsUpDisplaySubView>().GetButton<HouseSwitchHudButton>();
            UIHouseCategoryButton ourHouseBtn =
                button.houseButtons.FirstOrDefault(b => b.category == HouseCategory.Ours);
            yield return tutorialView.ShowTappingHand(houseContext.Game, houseContext.View,
                () => ourHouseBtn.button, new TutorialViewExt.Placement(new Vector2(0, 40),
                    120));
            
            SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), 3, "SwitchedToOurs");

            // Tell them it is hard work but decluttering is fun
            yield return tutorialView.ShowSpeechDialog(houseContext.Game,
                houseContext.View,
                new DialogSequence(
                    new DialogMessage("AvatarPartnerUnitTemplate",
                        UISpeechDialog.Position.Left,
                        "Guide/OurHouse/B_Work"),
                    new DialogMessage("AvatarYouUnitTemplate",
                        UISpeechDialog.Position.Right,
                        "Guide/OurHouse/C_RemoveBox")
                ));
            SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), 4, "DialogEnd2");
            
            
            // Disable Taps until we open
            yield return new WaitForSeconds(0.33f);
            
            // Mark the first two slots if they are present
            HouseType ourHouseType = HouseType.Ours();
            HouseView ourHouseView = houseSubView.GetHouseView(ourHouseType);
            var decors = houseContext.Game.houseManager.GetHouse(ourHouseType).
                GetUsedHouseDecorsByType(HouseDecorType.Accessory);
            
            // An empty array means the declutter loop runs zero times and the tutorial goes
            // straight to the shelves dialog.
            var clutterAccessories = Array.Empty<long>();
            if (decors != null)
            {
                clutterAccessories = decors.Select(a => a.instanceId).ToArray();
            }
            
            // Grab window View
            UIHouseOursView uiHouseView = houseSubView.GetUIHouseView(ourHouseType.category)
                as UIHouseOursView;
            while (uiHouseView == null && clutterAccessories.Length > 0)
            {
                yield return null;
                uiHouseView = houseSubView.GetUIHouseView(ourHouseType.category) as UIHouseOursView;
            }

            // The step numbers shift with the clutter count. With two or more accessories,
            // TapBox_0=5, RemovedBox_0=6, TapBox_1=7, RemovedBox_1=8 and DialogEnd3=9. With none,
            // DialogEnd3=5.
            int nextTutorialIndex = 5;
            // At most two boxes are taught, even when more accessories are present.
            for (int i = 0; i < Math.Min(2, clutterAccessories.Length); i++)
            {
                // Pick a cluttered decor to clean
                var decorContainer = ourHouseView.GetDecorSprite(clutterAccessories[i]);
                // A missing sprite or selectable object ends the guide with an exception instead
                // of skipping that box.
                if (decorContainer?.decorView?.selectableObj == null)
                {
                    throw new UnityException($"[GuideAIOurHouseTutorialSubController].ExecuteGuide " +
                                             $"DecorSprite not found for [{clutterAccessories[i]}");
                }
            
                // Tap to select the clutter
                var cameraCtrl = houseContext.View.GetSubView<CameraSubView>().cameraCtrl as HouseCameraControl;
                // Decor is a scene object, so the house camera is passed to place the hand over
                // it. The UI buttons are placed without one.
                var houseCamera = cameraCtrl.GetCameraByHouseType(ourHouseType);
                yield return tutorialView.ShowTappingHand(houseContext.Game, houseContext.View,
                    () => decorContainer.decorView.selectableObj, 
                    new TutorialViewExt.Placement(new Vector2(0, 0), 120),
                    houseCamera);
                SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), nextTutorialIndex++, "TapBox_" + i);
            
                // Tap the remove button when it appears
                while (uiHouseView.EditWidget?.IsInitialized != true)
                    yield return null;
                
                yield return tutorialView.ShowTappingHand(houseContext.Game, houseContext.View,
                    () => uiHouseView.EditWidget.removeButton, 
                    new TutorialViewExt.Placement(new Vector2(0, 0)));
                SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), nextTutorialIndex++, "RemovedBox_" + i);
            }
            
            // Show some text telling the player to try shelves and tap to move on
            yield return tutorialView.ShowSpeechDialog(houseContext.Game,
                houseContext.View,
                new DialogSequence(
                    new DialogMessage("AvatarPartnerUnitTemplate",
                        UISpeechDialog.Position.Left,
                        "Guide/OurHouse/D_Next"),
                    new DialogMessage("AvatarYouUnitTemplate",
                        UISpeechDialog.Position.Right,
                        "Guide/OurHouse/E_FreePlacement")
                ));
            SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), nextTutorialIndex++, "DialogEnd3");
            
            // Disable Taps until we open
            yield return new WaitForSeconds(0.33f);
            
            SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), 4, "DialogEnd2");

            // Pick the decor to highlight, falling back when the first one isn't owned
            string decorTemplateId = "BedPinkFItemHDecorTemplate";
            if (houseContext.Game.houseManager.GetHouseDecorOwnedCount(decorTemplateId) <= 0)
            {
                decorTemplateId = "FutonBlackFItemHDecorTemplate";
            }
            
            // Wait for a valid house view the ourhousescroller
            while(uiHouseView == null)
            {
                yield return null;
                uiHouseView = houseSubView.GetUIHouseView(ourHouseType.category) 
                    as UIHouseOursView;
            }
            UIHouseOursDecorScroller scroller = uiHouseView.scroller;
            // The list is scrolled so the highlighted cell is on screen before the hand points at
            // it.
            UIHouseDecorCell decorCell = scroller.ScrollToAndGetDecorCell(decorTemplateId);
            
            yield return tutorialView.ShowTappingHand(houseContext.Game, houseContext.View,
                () => decorCell.button,
                new TutorialViewExt.Placement(new Vector2(0, 0)));
            SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), nextTutorialIndex++, "TappedTargetDecor");

            // Close the HUD
            houseContext.View.SetHeadsUpDisplay(GetGuideId(), false, false, true);
            
            // Wait for the editor to be ready from the item selection
            while (uiHouseView.EditWidget?.IsInitialized != true)
                yield return null;
            
            // Explain what happened and the nature of decluttering -- Hit it to close
            yield return tutorialView.ShowSpeechDialog(houseContext.Game,
                houseContext.View,
                new DialogSequence(
                    new DialogMessage("AvatarYouUnitTemplate",
                        UISpeechDialog.Position.Right,
                        "Guide/OurHouse/F_Drag")
                ));
            SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), nextTutorialIndex++, "EndDialog4");
            
            // Allow them to move the now active accessory to a valid point, we wait for valid placement
            // Only valid placements close editor
            tutorialView.EndInputLock();
            // Input is unlocked so the player can drag. The loop ends once the widget is null or
            // no longer initialized, which per the note above happens only on a valid placement.
            while (uiHouseView.EditWidget?.IsInitialized ?? false)
                yield return null;
            
            // Tell user they are done with the first level -- Hit it to close
            SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), nextTutorialIndex++, "PlacedDecor");
            // Relock before the closing dialog so taps only advance the dialog.
            tutorialView.StartInputLock();
            
            // Restore HUD
            houseContext.View.SetHeadsUpDisplay(GetGuideId(), true, true, true);
            
            // Give payout effect a sec to start
            yield return new WaitForSeconds(0.25f);
            
            yield return tutorialView.ShowSpeechDialog(houseContext.Game,
                houseContext.View,
                new DialogSequence(
                    new DialogMessage("AvatarPartnerUnitTemplate",
                        UISpeechDialog.Position.Right,
                        "Guide/OurHouse/G_KeepItUp",
                        "Guide/OurHouse/H_MakeItOurs")));
            SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), nextTutorialIndex++, "EndDialog5");
            // Completion is logged here, but the guide is only recorded as done in OnDone.
            SkyAnalyticsSubManager.LogTutorialCompleted(GetGuideId());
            tutorialView.EndInputLock();
        }

        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            coreContext.Game.guideManager.SetGuideCompleted(GetGuideId());
        }
    }
}
