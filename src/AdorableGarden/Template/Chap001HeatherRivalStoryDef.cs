/*
 * Defines one chapter-one story unit. The constructor passes four things to the
 * LogicProjectStoryDef base: the title key, two unlock requirements (chapter 0 completion at story
 * index 2 and a total crop level of 200), a one-gem estimate and the "HeatherStoryUnitTemplate"
 * view. The TellStoryDialogsOnly override plays a single nine-line conversation and then ends. The
 * conversation has no branches, no choices and no state of its own.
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
  /// <summary>
  /// Holds no fields, so every instance plays the same conversation with the same requirements.
  /// </summary>
  public class Chap001HeatherRivalStoryDef : LogicProjectStoryDef
    {
        /// <summary>
        /// The two requirements sit in one array and are handed to the base together. Raising the
        /// crop level from 200 or changing storyEnum from 2 moves where this story unlocks relative
        /// to the other chapter-one stories.
        /// </summary>
        public Chap001HeatherRivalStoryDef() : base( 
          task : (StringParamLoc)"Story/01/HR/Title",
          requirements : new []
          {
            LootChest.ChestChapCompletionRate(chapter:0, storyEnum:2),
            LootChest.ChestTotalCropLevel(200)
          },
          estimates : new []
          {
            LootChest.ChestGems(1) // fake rewards just for text
          },
          viewName : @"HeatherStoryUnitTemplate")
        {
        }
                
        /// <summary>
        /// Yields exactly once, on the value ShowSpeechDialog returns. Whatever drives this
        /// coroutine therefore sees it end only after that dialog sequence is done. The dimmer
        /// argument is passed in but never touched here.
        /// </summary>
        protected override IEnumerator TellStoryDialogsOnly( 
          LogicContext context, 
          StoryView storyView, 
          UIOverlay dimmer)
        {
          // The messages play in array order. Heather's lines always use her template, her voice
          // and the right anchor, while the player's and partner's lines use their avatar
          // templates on the left. A reordered or inserted entry should keep that side pairing so
          // speakers stay on consistent sides. destroyWhenFinished is true, so the dialog view is
          // asked to be torn down after the last line.
          yield return storyView.ShowSpeechDialog( context.game, context.view, new DialogSequence( new DialogMessage[]
          {
            new StoryDialogMessage( viewName:@"HeatherStoryUnitTemplate",
              speakerName : @"Story/Name/Heather",
              voiceAudio : StoryUtil.VOICE_HEATHER, 
              speech : new StringParamLoc("Story/01/HR/Expanded"),
              expression : DialogEmotions.stance_ok,
              anchor : UISpeechDialog.Position.right
              ),
            new StoryDialogMessage( viewName:@"HeatherStoryUnitTemplate",
              speakerName : @"Story/Name/Heather",
              voiceAudio : StoryUtil.VOICE_HEATHER, 
              speech : new StringParamLoc("Story/01/HR/SlowClap"),
              expression : DialogEmotions.diagonal_lines,
              anchor : UISpeechDialog.Position.right
              ),
            new StoryDialogMessage( viewName:@"AvatarYouUnitTemplate",
              speakerName : @"Story/Name/You",
              voiceAudio : StoryUtil.VOICE_DEFAULT, 
              speech : new StringParamLoc("Story/01/HR/DaisyMissing"),
              expression : DialogEmotions.question,
              anchor : UISpeechDialog.Position.left
              ),
            new StoryDialogMessage( viewName:@"HeatherStoryUnitTemplate",
              speakerName : @"Story/Name/Heather",
              voiceAudio : StoryUtil.VOICE_HEATHER, 
              speech : new StringParamLoc("Story/01/HR/Terrible"),
              expression : DialogEmotions.sad,
              anchor : UISpeechDialog.Position.right
              ),
            new StoryDialogMessage( viewName:@"HeatherStoryUnitTemplate",
              speakerName : @"Story/Name/Heather",
              voiceAudio : StoryUtil.VOICE_HEATHER, 
              speech : new StringParamLoc("Story/01/HR/Uncontested"),
              expression : DialogEmotions.satisfied,
              anchor : UISpeechDialog.Position.right
              ),
            new StoryDialogMessage( viewName:@"HeatherStoryUnitTemplate",
              speakerName : @"Story/Name/Heather",
              voiceAudio : StoryUtil.VOICE_HEATHER, 
              speech : new StringParamLoc("Story/01/HR/ClaimPrize"),
              expression : DialogEmotions.stance_idle,
              anchor : UISpeechDialog.Position.right
              ),
            new StoryDialogMessage( viewName:@"AvatarPartnerUnitTemplate",
              speakerName : @"Story/Name/Partner",
              voiceAudio : StoryUtil.VOICE_PARTNER, 
              speech : new StringParamLoc("Story/01/HR/ForgotUs"),
              expression : DialogEmotions.disoriented,
              anchor : UISpeechDialog.Position.left
              ),
            new StoryDialogMessage( viewName :@"AvatarYouUnitTemplate",
              speakerName : @"Story/Name/You",
              voiceAudio : StoryUtil.VOICE_DEFAULT, 
              speech : new StringParamLoc("Story/01/HR/BetterRose"),
              expression : DialogEmotions.embarrassed,
              anchor : UISpeechDialog.Position.left
              ),
            new StoryDialogMessage( viewName:@"HeatherStoryUnitTemplate",
              speakerName : @"Story/Name/Heather",
              voiceAudio : StoryUtil.VOICE_HEATHER, 
              speech : new StringParamLoc("Story/01/HR/HobbyGarden"),
              expression : DialogEmotions.stance_idle,
              anchor : UISpeechDialog.Position.right
              )
          }), destroyWhenFinished : true);
        }
    }
}
