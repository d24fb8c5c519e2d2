/*
 * Plays a letter scene. One player line is shown first. Then PlayLetterScreen receives a prefab
 * path and name, two image keys and an ordered list of StoryStateDef steps, each pairing a dialog
 * message with optional state data. No choices or stored values are involved.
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
  public class Chap001LetterSongHomeStoryDef : LogicProjectStoryDef
    {
        public Chap001LetterSongHomeStoryDef() : base( 
          task : (StringParamLoc)"Story/Shared/Letter/Title",
          requirements : new []
          {
            LootChest.ChestChapCompletionRate(chapter:0, storyEnum:3), // 0+2 index
            LootChest.ChestTotalCropLevel(500) // stage after bear + 1
          },
          estimates : new []
          {
            LootChest.ChestGems(1) // fake rewards just for text
          },
          viewName : @"DiaryStoryUnitTemplate")
        {
        }
                
        protected override IEnumerator TellStoryDialogsOnly( 
          LogicContext context, 
          StoryView storyView, 
          UIOverlay dimmer)
        {
          // A one-line sequence that must finish before the letter screen starts.
          yield return storyView.ShowSpeechDialog( context.game, context.view, new DialogSequence( new DialogMessage[]
            {
              new StoryDialogMessage(
                viewName : @"AvatarYouUnitTemplate",
                speakerName : @"Story/Name/You",
                voiceAudio:StoryUtil.VOICE_DEFAULT,
                speech : new StringParamLoc("Story/01/LS/WhyTrust"),
                expression : DialogEmotions.stance_ok,
                anchor : UISpeechDialog.Position.left
                )
            }), destroyWhenFinished : true);
          
          // Locals are gathered here so the PlayLetterScreen call below stays readable. The prefab
          // path and name select the asset to load, and the two image paths are keys of the same
          // shape as the dialog keys.
          var game = context.game;
          var gameView = context.view;
          string pathToPrefab = @"meta/story/01/prefabs";
          string prefabName = @"01_Letter_FlollowOldSong";
          string  baseImagePath = @"Story/01/LetterFarmHouse";
          string  backCoverImagePath = @"Story/Shared/Letter/GrandmaSign";
          // List order is the order the steps are handed over. Three entries pass a state name and
          // a float (1.2, 1, 0) along with their message; the third entry passes only a message.
          var stateMachine = new System.Collections.Generic.List<StoryStateDef>();
          stateMachine.Add(new StoryStateDef("LetterOverlay_Display", 1.2f, new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You", DialogEmotions.diagonal_lines, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.left, new StringParamLoc("Story/01/LS/WhatHiding"))));
          // This step uses a null view and an empty speaker name, so its "Close" line is attached
          // to no avatar template.
          stateMachine.Add(new StoryStateDef("LetterOverlay_Open", 1f, new StoryDialogMessage(null, "", DialogEmotions.neutral, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.left, new StringParamLoc("Story/Shared/Letter/Close"))));
          stateMachine.Add(new StoryStateDef(new StoryDialogMessage("AvatarPartnerUnitTemplate", "Story/Name/Partner", DialogEmotions.stance_ok, StoryUtil.VOICE_PARTNER, UISpeechDialog.Position.right, new StringParamLoc("Story/01/LS/WhatMeans"))));
          stateMachine.Add(new StoryStateDef("LetterOverlay_Hide", 0f, new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You", DialogEmotions.neutral, StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.left, new StringParamLoc("Story/01/LS/Playful"))));
          // The final argument is passed as null.
          yield return storyView.PlayLetterScreen( game, gameView, pathToPrefab, prefabName, baseImagePath, backCoverImagePath, stateMachine, null);
        }
    }
}
