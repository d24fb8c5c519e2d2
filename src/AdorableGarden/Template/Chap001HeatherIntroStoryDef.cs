/*
 * Defines the chapter-one story keyed Story/01/HI, giving the base class its title key, chests
 * built from completion rate (0,1) and total crop level 30, a one-gem chest and the Heather unit
 * template. The override tells the story in three steps that run one after another. They are a
 * three-line speech dialog, a three-line cutscene over the HeatherFirstPlace background prefab,
 * and a closing two-line speech dialog.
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
    public class Chap001HeatherIntroStoryDef : LogicProjectStoryDef
    {
        public Chap001HeatherIntroStoryDef() : base(
            "Story/01/HI/Title",
            new[] {
                LootChest.ChestChapCompletionRate(0,1),
                LootChest.ChestTotalCropLevel(30)
            },
            new [] { LootChest.ChestGems(1) }, "HeatherStoryUnitTemplate")
        {
        }

        /// <summary>
        /// Each yield waits for its step to finish before the next begins, so the cutscene sits
        /// between the two speech dialogs exactly as ordered here.
        /// </summary>
        protected override IEnumerator TellStoryDialogsOnly(LogicContext context, Miraren.View.StoryView storyView, UIOverlay dimmer)
        {
            // The first line uses the Heather avatar template with the Story/Name/Unknown name key
            // rather than Heather's name key. The partner's line that follows also sits on the
            // right, leaving only the player's line on the left.
            yield return storyView.ShowSpeechDialog(context.game, context.view, new DialogSequence(new[]{
                new StoryDialogMessage("HeatherStoryUnitTemplate", "Story/Name/Unknown",
                    DialogEmotions.PLEASANT, StoryUtil.VOICE_HEATHER, UISpeechDialog.Position.RIGHT,
                    "Story/01/HI/LittlePea"),
                new StoryDialogMessage("AvatarPartnerUnitTemplate", "Story/Name/Partner",
                    DialogEmotions.CONCERNED, StoryUtil.VOICE_PARTNER, UISpeechDialog.Position.RIGHT,
                    "Story/01/HI/WhoIsThis"),
                new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You",
                    DialogEmotions.EXCITED, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.LEFT,
                    "Story/01/HI/BestFriend")
                }), true);
            
            // Cutscene
            yield return storyView.PlayCutsceneScreen(context.game, context.view,
                "meta/story/01/prefabs", "01_BG_HeatherFirstPlace", 0.5f, new DialogSequence(
                    new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You",
                        DialogEmotions.SHOCKED, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.LEFT, 
                        "Story/01/HI/Sabotaged"),
                    new StoryDialogMessage("HeatherStoryUnitTemplate", "Story/Name/Heather",
                        DialogEmotions.NEUTRAL, StoryUtil.VOICE_HEATHER, UISpeechDialog.Position.RIGHT, 
                        "Story/01/HI/Saving"),
                    new StoryDialogMessage("HeatherStoryUnitTemplate", "Story/Name/Heather",
                        DialogEmotions.PLEASANT, StoryUtil.VOICE_HEATHER, UISpeechDialog.Position.RIGHT, 
                        "Story/01/HI/Embarassement")));
            
            // Dialogue
            yield return storyView.ShowSpeechDialog(context.game, context.view, new DialogSequence(new[]{
                new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You",
                    DialogEmotions.CONCERNED, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.LEFT,
                    "Story/01/HI/WhyHere"),
                new StoryDialogMessage("HeatherStoryUnitTemplate", "Story/Name/Heather",
                    DialogEmotions.SMUG, StoryUtil.VOICE_HEATHER, UISpeechDialog.Position.RIGHT,
                    "Story/01/HI/CrushNursery")}), true);
        }
    }
}
