/*
 * Plays a memory scene in several stages. A three-line partner sequence comes first, then a
 * cutscene prefab with seven player lines. Another player line follows, and then the dimmer is
 * asked to close. After that a tutorial tapping hand points at the garden prestige HUD button, and
 * a last player line ends the story. Each stage is yielded in turn, so none starts before the
 * previous one has returned.
 */
using System.Collections;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.Model;
using Miraren.View;
using Miraren.AdorableGarden.Loot;
using UnityEngine;
using UnityEngine.UI;
using Miraren.UI;

namespace Miraren.AdorableGarden.Template
{
  public class Chap001MemoryLaneStoryDef : LogicProjectStoryDef
    {
        /// <summary>
        /// Requires chapter 0 completion at story index 3, the same as the letter story, but a
        /// higher total crop level of 1500 instead of 500.
        /// </summary>
        public Chap001MemoryLaneStoryDef() : base( 
          task : (StringParamLoc)"Story/01/ML/Title",
          requirements : new []
          {
            LootChest.ChestChapCompletionRate(chapter:0, storyEnum:3),
            LootChest.ChestTotalCropLevel(1500) // fresh garden
          },
          estimates : new []
          {
            LootChest.ChestGems(1) // fake rewards just for text
          },
          viewName : @"DiaryStoryUnitTemplate")
        {
        }
                
        /// <summary>
        /// The dimmer parameter is used only once, near the end, to request closing.
        /// </summary>
        protected override IEnumerator TellStoryDialogsOnly( 
          LogicContext context, 
          StoryView storyView, 
          UIOverlay dimmer)
        {

          // Three partner lines, all with the partner's avatar template on the right.
          yield return storyView.ShowSpeechDialog( context.game, context.view, new DialogSequence( new DialogMessage[]
            {
              new StoryDialogMessage(
                viewName : @"AvatarPartnerUnitTemplate",
                speakerName : @"Story/Name/Partner",
                voiceAudio : StoryUtil.VOICE_PARTNER,
                speech : new StringParamLoc("Story/01/ML/LikePlace"),
                expression : DialogEmotions.neutral,
                anchor : UISpeechDialog.Position.right
                ),
              new StoryDialogMessage(
                viewName : @"AvatarPartnerUnitTemplate",
                speakerName : @"Story/Name/Partner",
                voiceAudio : StoryUtil.VOICE_PARTNER,
                speech : new StringParamLoc("Story/01/ML/Pointing"),
                expression : DialogEmotions.neutral,
                anchor : UISpeechDialog.Position.right
                ),
              new StoryDialogMessage(
                viewName : @"AvatarPartnerUnitTemplate",
                speakerName : @"Story/Name/Partner",
                voiceAudio : StoryUtil.VOICE_PARTNER,
                speech : new StringParamLoc("Story/01/ML/Cozy"),
                expression : DialogEmotions.satisfied,
                anchor : UISpeechDialog.Position.right
                )
            }), destroyWhenFinished : true);
            
            // Plays the "01_BG_MemoryGranKettle" prefab from the chapter-one prefab folder with
            // seven player lines. The 0.5f and the trailing null and true are passed positionally.
            yield return storyView.PlayCutsceneScreen( context.game, context.view, pathToPrefab : @"meta/story/01/prefabs", prefabName : @"01_BG_MemoryGranKettle", 0.5f, 
              new DialogSequence( new DialogMessage[]
              {
                new StoryDialogMessage(
                  viewName : @"AvatarYouUnitTemplate",
                  speakerName : @"Story/Name/You",
                  voiceAudio : StoryUtil.VOICE_DEFAULT,
                  speech : new StringParamLoc("Story/01/ML/FarmPhoto"),
                  expression : DialogEmotions.neutral,
                  anchor : UISpeechDialog.Position.left
                  ),
                new StoryDialogMessage(
                  viewName : @"AvatarYouUnitTemplate",
                  speakerName : @"Story/Name/You",
                  voiceAudio : StoryUtil.VOICE_DEFAULT,
                  speech : new StringParamLoc("Story/01/ML/MorningTea"),
                  expression : DialogEmotions.satisfied,
                  anchor : UISpeechDialog.Position.left
                  ),
                new StoryDialogMessage(
                  viewName : @"AvatarYouUnitTemplate",
                  speakerName : @"Story/Name/You",
                  voiceAudio : StoryUtil.VOICE_DEFAULT,
                  speech : new StringParamLoc("Story/01/ML/Crackling"),
                  expression : DialogEmotions.stance_idle,
                  anchor : UISpeechDialog.Position.left
                  ),
                new StoryDialogMessage(
                  viewName : @"AvatarYouUnitTemplate",
                  speakerName : @"Story/Name/You",
                  voiceAudio : StoryUtil.VOICE_DEFAULT,
                  speech : new StringParamLoc("Story/01/ML/Symphony"),
                  expression : DialogEmotions.diagonal_lines,
                  anchor : UISpeechDialog.Position.left
                  ),
                new StoryDialogMessage(
                  viewName : @"AvatarYouUnitTemplate",
                  speakerName : @"Story/Name/You",
                  voiceAudio : StoryUtil.VOICE_DEFAULT,
                  speech : new StringParamLoc("Story/01/ML/EyesWiden"),
                  expression : DialogEmotions.disoriented,
                  anchor : UISpeechDialog.Position.left
                  ),
                new StoryDialogMessage(
                  viewName : @"AvatarYouUnitTemplate",
                  speakerName : @"Story/Name/You",
                  voiceAudio : StoryUtil.VOICE_DEFAULT,
                  speech : new StringParamLoc("Story/01/ML/Kiss"),
                  expression : DialogEmotions.kiss,
                  anchor : UISpeechDialog.Position.left
                  ),
                new StoryDialogMessage(
                  viewName : @"AvatarYouUnitTemplate",
                  speakerName : @"Story/Name/You",
                  voiceAudio : StoryUtil.VOICE_DEFAULT,
                  speech : new StringParamLoc("Story/01/ML/OldSong"),
                  expression : DialogEmotions.stance_idle,
                  anchor : UISpeechDialog.Position.left
                  )
              }), null, true);

            // A single line yielded right after the cutscene returns and before the dimmer is
            // closed.
            yield return storyView.ShowSpeechDialog( context.game, context.view, new DialogSequence( new DialogMessage[]
            {
              new StoryDialogMessage(
                viewName : @"AvatarYouUnitTemplate",
                speakerName : @"Story/Name/You",
                voiceAudio : StoryUtil.VOICE_DEFAULT,
                speech : new StringParamLoc("Story/01/ML/NeedToGo"),
                expression : DialogEmotions.neutral,
                anchor : UISpeechDialog.Position.left
                )
            }), destroyWhenFinished : true);

            // The close is only requested, not awaited, before the HUD lookup and the tapping
            // hand.
            dimmer.RequestClose();
            // The HUD sub-view and its GardenPrestigeHudButton are fetched once here. The lambda
            // below reads hudButton.button each time it is invoked rather than capturing the
            // button itself.
            var hud = context.view.GetSubView<HeadsUpDisplaySubView>();
            var hudButton = hud.GetButton<GardenPrestigeHudButton>();

            var tutorial = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;
            // Points the hand at the prestige button, offset by localPos (90, -30) with no
            // rotation, with no message text and no onBegin callback. The story resumes only when
            // the value ShowTappingHand returns has completed.
            yield return tutorial.ShowTappingHand( context.game, context.view, 
              () => hudButton.button,
              new TutorialViewExt.Placement( localPos : new Vector2(90,-30),zRot : 0),
              messages : null, messagePosition : null, 
              onBegin: null);
            

            // The closing line plays only after the tapping hand step has returned.
            yield return storyView.ShowSpeechDialog( context.game, context.view, new DialogSequence( new DialogMessage[]
            {
              new StoryDialogMessage(
                viewName : @"AvatarYouUnitTemplate",
                speakerName : @"Story/Name/You",
                voiceAudio : StoryUtil.VOICE_DEFAULT,
                speech : new StringParamLoc("Story/01/ML/FinishReno"),
                expression : DialogEmotions.neutral,
                anchor : UISpeechDialog.Position.left
                )
            }), destroyWhenFinished : true);
            


        }
    }
}
