/*
 * Defines the chapter-one story keyed Story/01/HGL, giving the base class its title key,
 * completion-rate and crop-level chests, a one-gem chest and the Heather unit template. The
 * override runs three steps in sequence: first a four-line cutscene over the violet prefab, then a
 * two-line speech dialog. Last comes an animated cutscene whose state list drives a letter overlay
 * while five lines are spoken.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using Miraren.View;


namespace Miraren.AdorableGarden.Template
{
    public class Chap001HeatherGivesLetterStoryDef : LogicProjectStoryDef
    {
        /// <summary>
        /// Compared with the other chapter-one entries, this one passes (0,3) to the
        /// completion-rate chest and 200 to the crop-level chest. It shares the Heather unit
        /// template with the intro story.
        /// </summary>
        public Chap001HeatherGivesLetterStoryDef() : base(
            "Story/01/HGL/Title",
            new[]
            {
                LootChest.ChestChapCompletionRate(0,3),
                LootChest.ChestTotalCropLevel(200),
            },
           new[] { LootChest.ChestGems(1) }, "HeatherStoryUnitTemplate")
        {
        }

        /// <summary>
        /// The three yields run back to back, each waiting for the previous step to finish. In the
        /// final list only the first and last StoryStateDef entries name an overlay state:
        /// LetterOverlay_Display with 1.2f and LetterOverlay_Hide with 0. The three entries between
        /// them carry only a message, so new lines meant for while the letter is shown belong
        /// between those two ends. Moving either end changes which lines are spoken with the
        /// overlay up.
        /// </summary>
        protected override IEnumerator TellStoryDialogsOnly(LogicContext context, Miraren.View.StoryView storyView, UIOverlay dimmer)
        {
            // Cutscene
            yield return storyView.PlayCutsceneScreen(context.game, context.view,
                "meta/story/01/prefabs", "01_Item_AfricanViolet", 0.5f, new DialogSequence(
                    new StoryDialogMessage("HeatherStoryUnitTemplate", "Story/Name/Heather",
                                           DialogEmotions.NEUTRAL, StoryUtil.VOICE_HEATHER, UISpeechDialog.Position.RIGHT,
                                           "Story/01/HGL/StaresViolet"),
                    new StoryDialogMessage("HeatherStoryUnitTemplate", "Story/Name/Heather",
                                           DialogEmotions.NEUTRAL, StoryUtil.VOICE_HEATHER, UISpeechDialog.Position.RIGHT, 
                                           "Story/01/HGL/Sighs"),
                    new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You",
                                           DialogEmotions.CONCERNED, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.LEFT, 
                                           "Story/01/HGL/Threatened"),
                    new StoryDialogMessage("HeatherStoryUnitTemplate", "Story/Name/Heather",
                                           DialogEmotions.MAD, StoryUtil.VOICE_HEATHER, UISpeechDialog.Position.RIGHT, 
                                           "Story/01/HGL/NotAChance"))
                );
            
            // Dialogue
            yield return storyView.ShowSpeechDialog(context.game, context.view, new DialogSequence(new[]{
                new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You",
                    DialogEmotions.FRUSTRATED, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.LEFT,
                    "Story/01/HGL/NotAdmire"),
                new StoryDialogMessage("HeatherStoryUnitTemplate", "Story/Name/Heather",
                    DialogEmotions.PLEASANT, StoryUtil.VOICE_HEATHER, UISpeechDialog.Position.RIGHT,
                    "Story/01/HGL/OldDaisy")}), true);

            // Show person and letter, and show again as standalone. Dialogues 
            yield return storyView.PlayCutsceneAnimatedScreen(context.game, context.view,
                "meta/story/01/prefabs", "01_Letter_FlollowOldSong", new List<StoryStateDef> {
                    new StoryStateDef("LetterOverlay_Display", 1.2f,new StoryDialogMessage("HeatherStoryUnitTemplate", "Story/Name/Heather",
                        DialogEmotions.NEUTRAL, StoryUtil.VOICE_HEATHER, UISpeechDialog.Position.RIGHT, 
                        "Story/01/HGL/PassThis")),
                    new StoryStateDef(new StoryDialogMessage("HeatherStoryUnitTemplate", "Story/Name/Heather",
                        DialogEmotions.NEUTRAL, StoryUtil.VOICE_HEATHER, UISpeechDialog.Position.RIGHT, 
                        "Story/01/HGL/CrazyFool")),
                    new StoryStateDef(new StoryDialogMessage("HeatherStoryUnitTemplate", "Story/Name/Heather",
                        DialogEmotions.FRUSTRATED, StoryUtil.VOICE_HEATHER, UISpeechDialog.Position.RIGHT,
                        "Story/01/HGL/HereYouAre")),
                    new StoryStateDef(new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You",
                        DialogEmotions.SMUG, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.LEFT, 
                        "Story/01/HGL/WhyTrust")),
                    new StoryStateDef("LetterOverlay_Hide", 0,new StoryDialogMessage("HeatherStoryUnitTemplate", "Story/Name/Heather",
                        DialogEmotions.PLEASANT, StoryUtil.VOICE_HEATHER, UISpeechDialog.Position.RIGHT, "Story/01/HGL/WhyNot"))
                });
        }
    }
}
