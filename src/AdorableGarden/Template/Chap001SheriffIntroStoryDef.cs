/*
 * Defines one story about the sheriff: its title key, unlock requirements, gem reward and special
 * guest template are fixed in the constructor, and its dialog coroutine plays a speech sequence
 * followed by a cutscene with narration. The base class wraps this coroutine with input and pause
 * locks, a dimmer and an end-of-story analytics event.
 */
using System.Collections;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using Miraren.View;

namespace Miraren.AdorableGarden.Template
{
    public class Chap001SheriffIntroStoryDef : LogicProjectStoryDef
    {
        /// <summary>
        /// Arguments go in base order: title key, unlock requirements (a chapter completion rate
        /// chest and a total crop level of 1000), rewards (one gem chest), then the special guest
        /// template id, which the base checks against known unit templates.
        /// </summary>
        public Chap001SheriffIntroStoryDef() : base("Story/01/SI/Title", new LootChest[]
        {
            LootChest.ChestChapCompletionRate(0, 3),
            LootChest.ChestTotalCropLevel(1000)
        }, new LootChest[]
        {
            LootChest.ChestGems(1)
        }, "SheriffStoryUnitTemplate")
        {
        }

        /// <summary>
        /// Called by the base TellStory after input is locked and the dimmer is created; when it
        /// ends, the base logs the analytics event and releases both.
        /// </summary>
        protected override IEnumerator TellStoryDialogsOnly(AI.LogicContext context, StoryView storyView,
            UIOverlay dimmer)
        {
            // Each yield return waits for its sequence to finish, so the cutscene starts only
            // after the last line here. The early lines use the hidden sheriff template with the
            // Unknown name key; after the player's reply the visible template is used, and the
            // Sheriff name key appears only from the introduction line on. Player lines sit on the
            // left, the sheriff's on the right.
            yield return storyView.ShowSpeechDialog(context.game, context.view, new DialogSequence(
                new StoryDialogMessage("SheriffHiddenStoryUnitTemplate", "Story/Name/Unknown", DialogEmotions.Normal,
                    StoryUtil.VOICE_SHERIFF, UISpeechDialog.Position.Right, new StringParamLoc("Story/01/SI/Knocks")),
                new StoryDialogMessage("SheriffHiddenStoryUnitTemplate", "Story/Name/Unknown", DialogEmotions.Worried,
                    StoryUtil.VOICE_SHERIFF, UISpeechDialog.Position.Right, new StringParamLoc("Story/01/SI/Sweetheart")),
                new StoryDialogMessage("SheriffHiddenStoryUnitTemplate", "Story/Name/Unknown", DialogEmotions.NeckSore,
                    StoryUtil.VOICE_SHERIFF, UISpeechDialog.Position.Right,
                    new StringParamLoc("Story/01/SI/StillSore")),
                new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You", DialogEmotions.Normal,
                    StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Left, new StringParamLoc("Story/01/SI/OpensDoor")),
                new StoryDialogMessage("SheriffStoryUnitTemplate", "Story/Name/Unknown", DialogEmotions.Confused,
                    StoryUtil.VOICE_SHERIFF, UISpeechDialog.Position.Right,
                    new StringParamLoc("Story/01/SI/AintDaisy")),
                new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You", DialogEmotions.Normal,
                    StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Left,
                    new StringParamLoc("Story/01/SI/Grandkid")),
                new StoryDialogMessage("SheriffStoryUnitTemplate", "Story/Name/Sheriff", DialogEmotions.Normal,
                    StoryUtil.VOICE_SHERIFF, UISpeechDialog.Position.Right,
                    new StringParamLoc("Story/01/SI/SheriffMarcus")),
                new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You", DialogEmotions.Sad,
                    StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Left,
                    new StringParamLoc("Story/01/SI/GranGran")),
                new StoryDialogMessage("SheriffStoryUnitTemplate", "Story/Name/Sheriff", DialogEmotions.Normal,
                    StoryUtil.VOICE_SHERIFF, UISpeechDialog.Position.Right,
                    new StringParamLoc("Story/01/SI/TheQuestion")),
                new StoryDialogMessage("SheriffStoryUnitTemplate", "Story/Name/Sheriff", DialogEmotions.Confused,
                    StoryUtil.VOICE_SHERIFF, UISpeechDialog.Position.Right,
                    new StringParamLoc("Story/01/SI/Unnatural"))
            ));

            // The cutscene loads its background from the given prefab path and name, passes 0.5f
            // as given, and plays five sheriff lines over it.
            yield return storyView.PlayCutsceneScreen(context.game, context.view, "meta/story/01/prefabs",
                "01_BG_GlowOnHorizon", 0.5f,
                new DialogSequence(
                    new StoryDialogMessage("SheriffStoryUnitTemplate", "Story/Name/Sheriff", DialogEmotions.Normal,
                        StoryUtil.VOICE_SHERIFF, UISpeechDialog.Position.Right,
                        new StringParamLoc("Story/01/SI/Patrolling")),
                    new StoryDialogMessage("SheriffStoryUnitTemplate", "Story/Name/Sheriff", DialogEmotions.NeckSore,
                        StoryUtil.VOICE_SHERIFF, UISpeechDialog.Position.Right,
                        new StringParamLoc("Story/01/SI/BlueLight")),
                    new StoryDialogMessage("SheriffStoryUnitTemplate", "Story/Name/Sheriff", DialogEmotions.Normal,
                        StoryUtil.VOICE_SHERIFF, UISpeechDialog.Position.Right,
                        new StringParamLoc("Story/01/SI/OldBones")),
                    new StoryDialogMessage("SheriffStoryUnitTemplate", "Story/Name/Sheriff",
                        DialogEmotions.Worried, StoryUtil.VOICE_SHERIFF, UISpeechDialog.Position.Right,
                        new StringParamLoc("Story/01/SI/Nowhere")),
                    new StoryDialogMessage("SheriffStoryUnitTemplate", "Story/Name/Sheriff",
                        DialogEmotions.Confused, StoryUtil.VOICE_SHERIFF, UISpeechDialog.Position.Right,
                        new StringParamLoc("Story/01/SI/SetFoot"))));
        }
    }
}
