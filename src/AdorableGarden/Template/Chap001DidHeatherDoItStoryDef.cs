/*
 * Defines one chapter-one story entry. The constructor hands the base class a title key, a pair of
 * chests built from chapter completion rate and total crop level, a one-gem chest and a unit
 * template name. The override plays the story as a two-line speech dialog followed by a three-line
 * cutscene.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.View;
using Miraren.UI;


namespace Miraren.AdorableGarden.Template
{
    public class Chap001DidHeatherDoItStoryDef : LogicProjectStoryDef
    {
        /// <summary>
        /// The crop-level chest gets int.MaxValue here, while the sibling chapter-one stories pass
        /// 30 and 200.
        /// </summary>
        public Chap001DidHeatherDoItStoryDef() : base(
            "Story/01/DH/Title",
            new[] {
                LootChest.ChestChapCompletionRate(0,1),
                LootChest.ChestTotalCropLevel(int.MaxValue)
            },
           new [] { LootChest.ChestGems(1) }, "DiaryStoryUnitTemplate")
        {
        }

        /// <summary>
        /// Each yield return hands a step to the coroutine runner, so the cutscene starts only once
        /// the speech dialog has finished. Swapping the two yields changes the order the player
        /// sees them in.
        /// </summary>
        protected override IEnumerator TellStoryDialogsOnly(LogicContext context, Miraren.View.StoryView storyView, UIOverlay dimmer)
        {
            // Dialogue
            yield return storyView.ShowSpeechDialog(context.game, context.view, new DialogSequence(new[]{
                new StoryDialogMessage("AvatarPartnerUnitTemplate", "Story/Name/Partner",
                    DialogEmotions.NEUTRAL, StoryUtil.VOICE_PARTNER, UISpeechDialog.Position.RIGHT,
                    "Story/01/DH/Trouble"),
                new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You",
                    DialogEmotions.HAPPY, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.LEFT,
                    "Story/01/DH/HopeAlright")
                }), true);
            
            // Cutscene
            yield return storyView.PlayCutsceneScreen(context.game, context.view,"meta/story/01/prefabs", "01_BG_GrandmaFall", 0.5f, 
                new DialogSequence(
                    new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You",
                        DialogEmotions.CONCERNED, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.LEFT, "Story/01/DH/DidShe"),
                    new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You",
                        DialogEmotions.NEUTRAL, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.LEFT, "Story/01/DH/NotThatFar"),
                    new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You",
                        DialogEmotions.CONCERNED, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.LEFT, "Story/01/DH/WouldShe"))
            );
        }
    }
}
