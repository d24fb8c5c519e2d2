/*
 * Runs a one-time story tutorial in the house view: it decides whether to start, then plays a
 * coroutine of dialogs, a letter cutscene and tapping-hand prompts. The prompts lead the player to
 * switch to the request house, choose one, buy its decorations and return to the garden.
 * IsTriggerWhenEnabled gates the start on a config flag, a fresh player, no running guide, house
 * mode and the guide not yet being completed. ExecuteGuide keeps input locked for most steps and
 * logs each step through LogNextTutorialStepStart, which numbers steps with a shared counter.
 * OnDone records the guide as completed, which makes the trigger check fail from then on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Miraren.Analytics;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAIStoryEnterHouseTutorialSubController : TutorialGuideAISubController
    {
        /// <summary>
        /// GetGuideId returns this ID, and it is used for the completed-guide check, the HUD owner
        /// id and analytics, so completions recorded under any other ID would not match it.
        /// </summary>
        public const string TUTORIAL_ID = "CutSceneEnterHouse";

        #region Overrides of TutorialGuideAISubController
        /// <summary>
        /// Analytics step counter. It is pre-incremented before each log, so the first logged step
        /// is 1, and numbering carries on from its last value for as long as this instance lives.
        /// </summary>
        private int nextTutorialStep;

        public override string GetGuideId()
        {
            return TUTORIAL_ID;
        }

        public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            if (!ConfigUtilExt.IsMay2025_Story())
            {
                return false;
            }

            // Both stats are read with 0 as the second argument. Only level 0 in chapter 1 passes:
            // level 0 in chapter 2, or level 1 in chapter 1, returns false.
            int playerLevel = gardenContext.Game.playerStatsManager.GetPlayerStat(PlayerStat.Level, 0);
            int curChapter = gardenContext.Game.playerStatsManager.GetPlayerStat(PlayerStat.Chapter, 0);
            if (playerLevel != 0 || curChapter != 1) return false;
            
            // A null or empty current guide id means no other guide is running. The guide also
            // needs house mode in config and must not be in the completed set.
            return
                string.IsNullOrEmpty(gardenContext.Game.guideManager.curGuideId) &&
                ConfigUtilExt.GetIsHouse() &&
                !gardenContext.Game.guideManager.completedGuideIds.Contains(GetGuideId()) ;
        }
        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            TutorialView tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;
            StoryView storyView = MetaManager.instance.view.GetSubView<StorySubView>().StoryView;
            
            // Input stays locked so taps go only where the tutorial points. It is released while
            // the player picks a request house, locked again for the purchases, and released at
            // the end.
            tutorialView.StartInputLock();
            LogNextTutorialStepStart("Dialog1");
            string basePath = "meta/story/00/prefabs";
            // This background overlay stays up across the first two dialog sequences and is closed
            // once they finish.
            UIOverlay houseBG = storyView.InitializeBackground(basePath, "00_BG_RustyGreenhouse");
            yield return storyView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(
                new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You", DialogEmotions.Default, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Left, new StringParamLoc("Story/00/FeedsBear")),
                new StoryDialogMessage("MamaBearStoryUnitTemplate", "Story/Name/MamaBear", DialogEmotions.Talk, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Right, new StringParamLoc("Story/Shared/OmNom"))
            ));
            
            LogNextTutorialStepStart("Dialog2");
            yield return storyView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(
                new StoryDialogMessage("AvatarPartnerUnitTemplate", "Story/Name/Partner", DialogEmotions.Excited, StoryUtil.VOICE_PARTNER, UISpeechDialog.Position.Right, new StringParamLoc("Story/00/ThatWorked")),
                new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You", DialogEmotions.Default, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Left, new StringParamLoc("Story/00/HurriesIn"))
            ));
            houseBG.RequestClose();

            // If the house view is not showing, a switch to the house state is requested through
            // the view event, and the coroutine then polls once per frame until the view is
            // displayed.
            if (!houseContext.View.IsViewDisplayed)
            {
                gardenContext.View.ViewEventGameViewStateChangeRequested?.Invoke(EventDataPool.instance.GetViewEventGameViewStateChangeRequestedData(GameViewState.house));
                while (!houseContext.View.IsViewDisplayed)
                {
                    yield return null;
                }
            }

            // If a house of another category is shown, the display is set to our house. The loop
            // then waits each frame while the shown type is still Request, so later dialogs start
            // after the switch.
            if (houseContext.View.GetHouseType().category != HouseCategory.Ours)
            {
                houseContext.View.SetDisplayHouseType(HouseType.Ours());
                while (houseContext.View.GetHouseType() == HouseType.Request)
                {
                    yield return null;
                }
                
            }
            
            LogNextTutorialStepStart("Dialog3");
            yield return storyView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(
                new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You", DialogEmotions.Confused, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Left, new StringParamLoc("Story/00/GrandmaDaisy"))
            ));
            
            // The dimmer covers the letter cutscene and the dialog after it, and is closed after
            // that dialog.
            UIOverlay dimmer = storyView.CreateCutsceneDimmer();
            // Each StoryStateDef pairs a dialog with an optional overlay state and a float value;
            // two entries carry only a dialog. The callback logs "Dialog4-" plus each state index
            // it is given, so these steps share the counter with the other steps.
            yield return storyView.PlayLetterScreen(
                houseContext.game,
                houseContext.view,
                basePath,
                "00_Letter_BlueRose",
                "Story/00/LetterBlueRose",
                "Story/Shared/Letter/GrandmaSign",
                new List<StoryStateDef>
                {
                    new StoryStateDef("LetterOverlay_Display", 1.2f, new StoryDialogMessage("AvatarPartnerUnitTemplate", "Story/Name/Partner", DialogEmotions.Excited, StoryUtil.VOICE_PARTNER, UISpeechDialog.Position.Right, new StringParamLoc("Story/00/AnotherLetter"))),
                    new StoryStateDef("LetterOverlay_Open", 1f, new StoryDialogMessage(null, "",  DialogEmotions.Default, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Left,  new StringParamLoc("Story/Shared/Letter/Close"))),
                    new StoryStateDef(new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You", DialogEmotions.Confused, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Left, new StringParamLoc("Story/00/Worried"))),
                    new StoryStateDef("LetterOverlay_Hide", 0f, new StoryDialogMessage("AvatarPartnerUnitTemplate", "Story/Name/Partner", DialogEmotions.Happy, StoryUtil.VOICE_PARTNER, UISpeechDialog.Position.Right, new StringParamLoc("Story/00/WhatIfStayed"))),
                    new StoryStateDef(new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You", DialogEmotions.Question, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Left, new StringParamLoc("Story/00/FindOut"))),
                },
                (int nextState) => { LogNextTutorialStepStart($"Dialog4-{nextState}"); });
            
            LogNextTutorialStepStart("Dialog5");
            yield return storyView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(
                new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You", DialogEmotions.Shameful, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Left, new StringParamLoc("Story/00/Basic")),
                new StoryDialogMessage("AvatarPartnerUnitTemplate", "Story/Name/Partner", DialogEmotions.Talk, StoryUtil.VOICE_PARTNER, UISpeechDialog.Position.Right, new StringParamLoc("Story/00/FurnitureStore"))
            ));
            dimmer.RequestClose();
            
            LogNextTutorialStepStart("GoRequestBtn");
            // Makes sure there is hard currency for the purchases below. A balance under 30 gets
            // 30 passed to ModifyResourceCount with a tutorial analytics source; a balance of 30
            // or more is left alone.
            if (houseContext.Game.GetResourceCount(SpecType.HardCurrency) < 30)
            {
                houseContext.Game.ModifyResourceCount(SpecType.HardCurrency, new IdleNum(30), AnalyticsSource.Tutorial, null, null);
            }
            
            HeadsUpDisplaySubView hudSubView = houseContext.View.GetSubView<HeadsUpDisplaySubView>();
            HouseSwitchHudButton hudView = hudSubView.GetButton<HouseSwitchHudButton>();
            // If no HUD button has the Request category, the tapping-hand prompt and the
            // "SwitchedToRequest" log are skipped, and the flow goes on to the dialog.
            UIHouseCategoryButton targetButton = hudView.houseButtons.FirstOrDefault(hBtn => hBtn.category == HouseCategory.Request);
            if (targetButton != null)
            {
                yield return tutorialView.ShowTappingHand(houseContext.Game, houseContext.View, () => targetButton.button, new TutorialViewExt.Placement(clickedObjectMove: new Vector2(0, 60), clickedObjectSize: 120f));
                LogNextTutorialStepStart("SwitchedToRequest");
            }

            // Only the switch control stays on the HUD here, with currency and play hidden, while
            // the player is asked which room to pick.
            houseContext.View.SetHeadsUpDisplay(GetGuideId(), displayCurrency: false, displayPlay: false, displaySwitch: true);
            yield return storyView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(
                new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You", DialogEmotions.Happy, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Left, new StringParamLoc("Guide/HouseIntro/D_WhichRoom"))
            ));
            
            yield return new WaitForSeconds(0.33f);
            LogNextTutorialStepStart("DialogEnd2");
            tutorialView.EndInputLock();
            // With input unlocked, the player chooses freely. The coroutine polls each frame until
            // the house manager returns a Request house, which marks that a choice was made.
            while (houseContext.Game.houseManager.GetHouse(HouseType.Request) == null)
            {
                yield return null;
            }
            
            LogNextTutorialStepStart("RequestChoosen");
            // Currency is shown again for the purchases, and input is locked back so only the
            // tutorial taps count.
            houseContext.View.SetHeadsUpDisplay(GetGuideId(), displayCurrency: true, displayPlay: false, displaySwitch: true);
            tutorialView.StartInputLock();
            
            // The decor list comes from the house-intro tutorial controller, keyed by the chosen
            // request house's template id.
            string[] decorIds = GuideAIHouseIntroTutorialSubController.GetDecorsToUnlock(houseContext.Game.houseManager.GetHouse(HouseType.Request).houseTemplateId);
            for (int i = 0; i < decorIds.Length; i++)
            {
                string curDecorId = decorIds[i];
                HouseDecorTemplate decorTemplate = HouseDecorTemplate.GetById(curDecorId);
                LootChest decorCost = decorTemplate?.GetCost(houseContext.Game.houseManager);
                // A decor is handled when it has no cost (including a missing template, through
                // the null-conditional), a Flag cost, or a cost the player can pay. Any other
                // decor is skipped with no log or dialog.
                if (decorCost == null || decorCost.specType == SpecType.Flag || houseContext.Game.IsHaveEnough(decorCost))
                {
                    // Purchase Decor
                    HouseSubView houseSubView = houseContext.View.GetSubView<HouseSubView>();
                    UIHouseRequestView uiHouseView = HouseSubViewExt.GetUIHouseView(houseContext.Game, houseContext.View, houseSubView, HouseCategory.Request) as UIHouseRequestView;
                    // The decor select view is created asynchronously, so the loop waits for the
                    // anchor to get a child and then for its scroller to finish initializing
                    // before looking up cells.
                    while (!uiHouseView.anchorDecorSelectView.IsHaveChild)
                    {
                        yield return null;
                    }
                    
                    UIHouseRequestDecorSelectView decorSelectView = uiHouseView.anchorDecorSelectView.GetChild<UIHouseRequestDecorSelectView>();
                    
                    while (!decorSelectView.slotWidget.scroller.IsInitialized)
                    {
                        yield return null;
                    }
                    
                    // If the scroller cannot find a cell for this decor, the loop moves on to the
                    // next id without logging a step.
                    UIHouseDecorCell decorCell = decorSelectView.slotWidget.scroller.ScrollToAndGetDecorCell(curDecorId);
                    if (decorCell == null)
                    {
                        continue;
                    }
                    
                    yield return tutorialView.ShowTappingHand(houseContext.Game, houseContext.View, () => decorCell.button, new TutorialViewExt.Placement(clickedObjectMove: new Vector2(0, 60), clickedObjectSize: 120f));
                    // The comparison against true also covers a null BuyWidget, so the loop keeps
                    // waiting until the widget exists and is displayed.
                    while (decorSelectView.BuyWidget?.widget.IsDisplayed != true)
                    {
                        yield return null;
                    }

                    // The second tap on the buy button completes the purchase step, and the log
                    // name carries the decor index, for example "BoughtDecor_0".
                    yield return tutorialView.ShowTappingHand(houseContext.Game, houseContext.View, () => decorSelectView.BuyWidget.buyButton, new TutorialViewExt.Placement(clickedObjectMove: new Vector2(75, 0)));
                    LogNextTutorialStepStart("BoughtDecor_" + i);
                    // The praise dialog runs only for index 0, and only if that first decor passed
                    // the checks above. It is shown through the yard context rather than the house
                    // context.
                    if (i == 0)
                    {
                        yield return storyView.ShowSpeechDialog(yardContext.Game, yardContext.View, new DialogSequence(
                            new StoryDialogMessage("AvatarPartnerUnitTemplate", "Story/Name/Partner", DialogEmotions.Default, StoryUtil.VOICE_PARTNER, UISpeechDialog.Position.Right, new StringParamLoc("Guide/HouseIntro/E_Charming"))
                        ));
                        LogNextTutorialStepStart("BoughtDecorDialog_" + i);
                    }
                }
            }
            
            LogNextTutorialStepStart("DialogMoreCash");
            yield return storyView.ShowSpeechDialog(houseContext.Game, houseContext.View, new DialogSequence(
                new StoryDialogMessage("AvatarPartnerUnitTemplate", "Story/Name/Partner", DialogEmotions.Talk, StoryUtil.VOICE_PARTNER, UISpeechDialog.Position.Right, new StringParamLoc("Guide/HouseIntro/F_LoveIt")),
                new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You", DialogEmotions.Cry, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Left, new StringParamLoc("Guide/HouseIntro/G_Cash")),
                new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You", DialogEmotions.Excited, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Left, new StringParamLoc("Guide/HouseIntro/H_GrowNursery"))
            ));
            
            LogNextTutorialStepStart("GoGardenBtn");
            ToGardenHudButton gardenButton = hudSubView.GetButton<ToGardenHudButton>();
            // The final prompt points at the garden HUD button, with a 110 size and no offset.
            yield return tutorialView.ShowTappingHand(houseContext.Game, houseContext.View, () => gardenButton.button, new TutorialViewExt.Placement(clickedObjectSize: 110f));

            // The completion event goes to analytics here, after the garden tap. The guide manager
            // records completion separately, in OnDone.
            SkyAnalyticsSubManager.LogTutorialCompleted(GetGuideId());
            tutorialView.EndInputLock();
        }
        
        /// <summary>
        /// Each call advances the shared counter before logging, so step order in analytics follows
        /// call order. Calls with no argument log the name "Start".
        /// </summary>
        private void LogNextTutorialStepStart(string customStepName = "Start")
        {
            string tutorialId = GetGuideId();
            SkyAnalyticsSubManager.LogTutorialStep(tutorialId, ++nextTutorialStep, customStepName);
        }

        /// <summary>
        /// Adding the ID to the completed set makes IsTriggerWhenEnabled return false for this
        /// guide afterwards.
        /// </summary>
        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            coreContext.Game.guideManager.SetGuideCompleted(GetGuideId());
        }
        #endregion
    }
}
