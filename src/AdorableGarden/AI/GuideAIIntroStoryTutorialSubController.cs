/*
 * Runs the intro story cutscene as a tutorial guide, but only when a config check passes, the
 * house is shown, no other guide is active, and neither this guide nor "HouseIntroTutorial" has
 * been completed. ExecuteGuide locks input, starts PlayCutsceneCoroutine on the garden view, and
 * polls the shared isPlaying flag once per fixed update. The flag clears either when the cutscene
 * finishes or when the skip button callback runs. After that it stops the cutscene coroutine,
 * tidies the UI, logs completion and unlocks input. PlayCutscene chains three story screens, and
 * each dialog advance bumps currentTutorialStep for analytics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAIIntroStoryTutorialSubController : TutorialGuideAISubController
    {
        /// <summary>
        /// Used both as the analytics guide id and as the key checked in completedGuideIds, so
        /// renaming it makes the guide run again for players who already completed it.
        /// </summary>
        public const string TUTORIAL_ID = "IntroCutScene";

        public override string GetGuideId()
        {
            return TUTORIAL_ID;
        }

        /// <summary>
        /// The checks run in order and any failure returns false, so the guide starts only when
        /// every condition holds.
        /// </summary>
        public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            // Feature not Eligable
            if (!ConfigUtilExt.IsMay2025_Story()) return false;

            // Don't do this if they already had the house intro tutorial
            if (gardenContext.Game.guideManager.completedGuideIds.Contains("HouseIntroTutorial"))
            {
                // A player who already finished the house intro never sees this cutscene, even if
                // it was never marked completed itself.
                return false;
            }
            
            // Switching guides while there is an active one -> fail
            if (!string.IsNullOrEmpty(gardenContext.Game.guideManager.curGuideId))
            {
                // A non-empty curGuideId means another guide is running, so this one waits.
                return false;
            }

            // Only on the house and only once
            return ConfigUtilExt.GetIsHouse() 
                   && !gardenContext.Game.guideManager.completedGuideIds.Contains(GetGuideId());
        }

        /// <summary>
        /// Control stays here until isPlaying drops, whether by natural end or by skip, so both
        /// paths share the same cleanup and completion logging below.
        /// </summary>
        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext,YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            TutorialView tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>()
                .TutorialView;
            var storyView = MetaManager.instance.view.GetSubView<StorySubView>().StoryView;
            
            // Input stays locked for the whole cutscene and is released only at the end of this
            // method.
            tutorialView.StartInputLock();
            
            // Start Cutscene
            Coroutine cutscene = gardenContext.View.StartCoroutine(PlayCutsceneCoroutine(storyView, houseContext));

            // Add skip button
            StorySkipButtonOverlay skipBtnOverlay = storyView.CreateCutsceneSkipBtn(() =>
            {
                // Clearing the flag only ends the wait loop below; the cutscene coroutine keeps
                // running until it is stopped explicitly afterwards.
                isPlaying = false;
                // Logs the skip against the last step started, or -1 if no dialog step had been
                // logged yet.
                SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(), currentTutorialStep, "Skip");
            }, true);

            // Go until we are done or skipped
            while (isPlaying)
            {
                // Polling the flag once per fixed update means a skip takes effect within one
                // physics tick.
                yield return new WaitForFixedUpdate();
            }
            
            // Make sure the coroutine stops
            gardenContext.View.StopCoroutine(cutscene);
            // Needed because a skip can stop the cutscene in the middle of a dialog and leave it
            // on screen.
            storyView.HideSpeechDialog();

            // Only close the skip button overlay now
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            // All other overlays are closed first, and then the skip button overlay is closed
            // explicitly by reference.
            overlaySubView.CloseAllOverlays(false);
            overlaySubView.Close(skipBtnOverlay);
            
            // Completion is logged on both the finished path and the skipped path.
            SkyAnalyticsSubManager.LogTutorialCompleted(GetGuideId());
            tutorialView.EndInputLock();
        }
        
        /// <summary>
        /// Plays the screens one after another, each yield waiting for its screen to end; every
        /// dialog advance reports a labelled step such as "Dialog1-0" through
        /// LogNextTutorialStepStart.
        /// </summary>
        public IEnumerator PlayCutscene(StoryView storyView,HouseLogicContext houseContext)
        {
            // All three screens load their assets from this one bundle path.
            string bundle = "meta/story/00/prefabs";

            // Start with a screen showcasing dialog for CHILD:YOU
            var dialog = new DialogSequence(
                new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You", DialogEmotions.Neutral,
                    StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Right,
                    new StringParamLoc("Story/00/Childhood")),
                new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You", DialogEmotions.Sad,
                    StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Right,
                    new StringParamLoc("Story/00/MissedHer")));

            // In order to track progress
            Action<int> onItrUpdated = i =>
            {
                // The screen passes its dialog index; for example, the first message logs
                // "Dialog1-0" as step 0.
                LogNextTutorialStepStart($"Dialog1-{i}");
            };

            yield return storyView.PlayCutsceneScreen(houseContext.game, houseContext.view, bundle,
                "00_BG_HappyChildhood", 0.5f, dialog, onItrUpdated, true);

            // Background on City
            var cityBG = storyView.InitializeBackground(bundle, "00_BG_City");
            
            // PLay letter animation tied to city
            var stateDefList = new List<StoryStateDef>();

            // Player reads letter -> Letter shows 
            var msg1 = new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You", DialogEmotions.Neutral,
                StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Right,
                new StringParamLoc("Story/00/Letter"));
            // The state defs are handed over as one ordered list, so their order sets the order of
            // the letter animation and its dialog.
            stateDefList.Add(new StoryStateDef("LetterOverlay_Display", 1.2f, msg1));

            // Player is Closing Letter here
            // Intermediary stage so it looks like you are looking at the letter by viewing it with a button
            var msgEmpty = new StoryDialogMessage(null, "", DialogEmotions.Neutral,
                StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Right,
                new StringParamLoc("Story/Shared/Letter/Close"));
            // This message has no avatar and an empty name.
            stateDefList.Add(new StoryStateDef("LetterOverlay_Open", 1f, msgEmpty));
            
            // Player continues dialog to disappear overlay...show city again at end
            var msg2 = new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You", DialogEmotions.Neutral,
                StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Right,
                new StringParamLoc("Story/00/FlewToVisit"));
            // The letter overlay is hidden in this last state, which brings the city background
            // back into view.
            stateDefList.Add(new StoryStateDef("LetterOverlay_Hide", 0f, msg2));
            
            // Dialog steps from this screen keep counting from where the first screen stopped,
            // with the label "Dialog2-i".
            yield return storyView.PlayLetterScreen(
                houseContext.game, houseContext.view, bundle, "00_Letter_ComeBackSoon",
                "Story/00/LetterComeSoon", "Story/Shared/Letter/GrandmaSign", stateDefList,
                i => LogNextTutorialStepStart($"Dialog2-{i}"));

            // Close this and show the house at the end...
            cityBG.RequestClose();
            
            // Play the greenhouse scene
            stateDefList = new List<StoryStateDef>();

            // Partner Excitement on visit
            stateDefList.Add(new StoryStateDef(new StoryDialogMessage("AvatarPartnerUnitTemplate", "Story/Name/Partner",
                DialogEmotions.Neutral, StoryUtil.VOICE_PARTNER, UISpeechDialog.Position.Left,
                new StringParamLoc("Story/00/Exciting"))));

            // Show clueless player
            stateDefList.Add(new StoryStateDef(new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You",
                DialogEmotions.Neutral, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Right,
                new StringParamLoc("Story/00/NotExactly"))));
            
            // SHow bear agent walking into the garden with an item
            stateDefList.Add(new StoryStateDef("RustyGreenhouse_BearDrop", 0.5f, new StoryDialogMessage(
                "AvatarPartnerUnitTemplate", "Story/Name/Partner",
                DialogEmotions.Warning, StoryUtil.VOICE_PARTNER, UISpeechDialog.Position.Left,
                new StringParamLoc("Story/00/Bear"))));

            // Bear comes to gate
            stateDefList.Add(new StoryStateDef(new StoryDialogMessage("AvatarPartnerUnitTemplate", "Story/Name/Partner",
                DialogEmotions.Happy, StoryUtil.VOICE_PARTNER, UISpeechDialog.Position.Left,
                new StringParamLoc("Story/00/BearGate"))));
            
            // Player slots flowers
            stateDefList.Add(new StoryStateDef(new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You",
                DialogEmotions.Warning, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Right,
                new StringParamLoc("Story/00/FeedingFlowers"))));
            
            // Flowers grow
            stateDefList.Add(new StoryStateDef(new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You",
                DialogEmotions.Laughing, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Right,
                new StringParamLoc("Story/00/GrowFlowers"))));
            
            // The final screen; its steps are labelled "Dialog3-i".
            yield return storyView.PlayCutsceneAnimatedScreen(houseContext.game, houseContext.view, 
                bundle, "00_BG_RustyGreenhouse", stateDefList,
                i => LogNextTutorialStepStart($"Dialog3-{i}"));
        }
        
        /// <summary>
        /// Starts at -1 so the first pre-increment logs step 0. Steps number consecutively across
        /// all three screens, because no screen resets the counter.
        /// </summary>
        int currentTutorialStep = -1;
        private void LogNextTutorialStepStart(string stepName = "Start")
        {
            SkyAnalyticsSubManager.LogTutorialStep(GetGuideId(),
                ++currentTutorialStep, stepName);
        }

        /// <summary>
        /// Shared between the cutscene coroutine, which sets it, and ExecuteGuide's wait loop and
        /// skip callback, which read and clear it.
        /// </summary>
        private bool isPlaying = false;
        private IEnumerator PlayCutsceneCoroutine(StoryView storyView,HouseLogicContext houseContext)
        {
            // Unity's StartCoroutine runs the body up to the first yield at once, so the flag is
            // already true before ExecuteGuide reaches its wait loop.
            isPlaying = true;
            // Yielding the nested enumerator makes Unity run the whole cutscene before the next
            // line.
            yield return PlayCutscene(storyView, houseContext);
            // Not reached if the coroutine is stopped, but a skip has already cleared the flag by
            // then.
            isPlaying = false;
        }
        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            // Recording completion here makes the trigger check return false from now on.
            coreContext.Game.guideManager.SetGuideCompleted(GetGuideId());
        }
    }
}
