/*
 * Plays an intro story that ends in a paid-or-free choice. Three dialog sequences run one after
 * another before a two-option overlay appears. Option one costs 5 gems and records
 * "HomelessBearGotFlower" as 1. Option two is free and records it as 0. Around the overlay the
 * tutorial input lock is released and then restored, so the player can tap the options. After the
 * choice, the stored value is read back from the story manager to pick the closing line.
 */
using System.Collections;
using Miraren.AdorableGarden.AI;
using Miraren.Analytics;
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
  /// Each method call builds its own locals and closures, so no state is shared between runs except
  /// what is written to context.game.storyManager.
  /// </summary>
  public class Chap001HomelessBearIntroStoryDef : LogicProjectStoryDef
    {
        /// <summary>
        /// The second requirement asks for int.MaxValue total crop level, the largest value an int
        /// can hold. Any requirement check that compares an int-valued level with it can only pass
        /// at that exact maximum.
        /// </summary>
        public Chap001HomelessBearIntroStoryDef() : base( 
          task : (StringParamLoc)"Story/01/Bear/Title",
          requirements : new []
          {
            LootChest.ChestChapCompletionRate(chapter:0, storyEnum:2), // 0 index
            LootChest.ChestTotalCropLevel(int.MaxValue) // just to make locked
          },
          estimates : new []
          {
            LootChest.ChestGems(1) // fake rewards just for text
          },
          viewName : @"HomelessBearStoryUnitTemplate")
        {
        }
                
        /// <summary>
        /// The steps run strictly in order. Each yield waits on the previous dialog or overlay, and
        /// the choice must be stored before the final GetChoice read.
        /// </summary>
        protected override IEnumerator TellStoryDialogsOnly( 
          LogicContext context, 
          StoryView storyView, 
          UIOverlay dimmer)
        {

          // The player (left) and the partner (right) exchange two lines; this first sequence is
          // disposed before the next one is built.
          yield return storyView.ShowSpeechDialog( context.game, context.view, new DialogSequence( new []
          {
            new StoryDialogMessage(
              viewName : @"AvatarYouUnitTemplate",
              speakerName : @"Story/Name/You",
              voiceAudio : StoryUtil.VOICE_DEFAULT,
              speech : new StringParamLoc("Story/01/Bear/HelpMe"),
              expression : DialogEmotions.disoriented,
              anchor : UISpeechDialog.Position.left
              ),
            new StoryDialogMessage(
              viewName : @"AvatarPartnerUnitTemplate",
              speakerName : @"Story/Name/Partner",
              voiceAudio : StoryUtil.VOICE_PARTNER,
              speech : new StringParamLoc("Story/01/Bear/Exerting"),
              expression : DialogEmotions.neutral,
              anchor : UISpeechDialog.Position.right
              )
          }), destroyWhenFinished : true);
          
          // Four consecutive player-only lines, all anchored left with the player's avatar
          // template.
          yield return storyView.ShowSpeechDialog( context.game, context.view, new DialogSequence( new []
          {
            new StoryDialogMessage(
              viewName : @"AvatarYouUnitTemplate",
              speakerName : @"Story/Name/You",
              voiceAudio : StoryUtil.VOICE_DEFAULT,
              speech : new StringParamLoc("Story/01/Bear/PriesSunflower"),
              expression : DialogEmotions.neutral,
              anchor : UISpeechDialog.Position.left
              ),
            new StoryDialogMessage(
              viewName :@"AvatarYouUnitTemplate",
              speakerName : @"Story/Name/You",
              voiceAudio : StoryUtil.VOICE_DEFAULT,
              speech : new StringParamLoc("Story/01/Bear/HelianIs"),
              expression : DialogEmotions.disoriented,
              anchor : UISpeechDialog.Position.left
              ),
            new StoryDialogMessage(
              viewName :@"AvatarYouUnitTemplate",
              speakerName : @"Story/Name/You",
              voiceAudio : StoryUtil.VOICE_DEFAULT,
              speech : new StringParamLoc("Story/01/Bear/HelianRare"),
              expression : DialogEmotions.neutral,
              anchor : UISpeechDialog.Position.left
              ),
            new StoryDialogMessage(
              viewName : @"AvatarYouUnitTemplate",
              speakerName : @"Story/Name/You",
              voiceAudio : StoryUtil.VOICE_DEFAULT,
              speech : new StringParamLoc("Story/01/Bear/HelianPrize"),
              expression : DialogEmotions.starry,
              anchor : UISpeechDialog.Position.left
              )
          }), destroyWhenFinished : true);
          
          // Passes null as viewName with speaker key "Story/Name/Unknown", so this line has no
          // unit template. The speaker's proper name key only appears later, in the choice overlay
          // and the closing line.
          yield return storyView.ShowSpeechDialog( context.game, context.view, new DialogSequence( new []
          {
            new StoryDialogMessage(
              viewName : null,
              speakerName : @"Story/Name/Unknown",
              voiceAudio : StoryUtil.VOICE_HOMELESS_BEAR,
              speech : new StringParamLoc("Story/Shared/Bear/Thumping"),
              expression : DialogEmotions.neutral,
              anchor : UISpeechDialog.Position.right
              )
          }), destroyWhenFinished : true);
          
          // This single number feeds both the gem price and the parameter of the option-one label.
          // Changing it keeps the shown cost and the charged cost equal: with 5, the label gets 5
          // and ChestGems(count: 5) is charged.
          int sunflowerCost = 5;
          var needQuantity = context.ai;
          // The same price object is shown on the option, checked against the player's balance and
          // consumed, so all three use one amount.
          var price = LootChest.ChestGems( count : sunflowerCost);
          // Builds an analytics name from the title term by swapping '/' for '_'. For example, a
          // term of "Story/01/Bear/Title" becomes "Story_01_Bear_Title".
          var analyticsName = title.term.Replace('/', '_');
          
          // The tutorial view is looked up through the global MetaManager rather than through
          // context.view.
          var tutorial = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;
          var isLockInput = tutorial.IsInputLocked();
          if (isLockInput)
          {
            tutorial.EndInputLock();
          }

          // This local is captured by both option actions and by the isWaitingChoice predicate
          // below. The overlay keeps waiting while the predicate returns true, and only an action
          // that sets the flag to false lets the coroutine continue.
          bool isWaitingChoice = true;
          yield return StoryChoiceOverlayExt.ShowAndWaitForChoice( 
            baseGame: context.game, 
            baseView: context.view,
            storyView.CreateChoiceOverlay(),
            chooseData : new StoryChoiceOverlay.StoryChoiceData(
              partnerSpeakerName : (StringParamLoc)@"Story/Name/HomelessBear",
              viewName : @"HomelessBearSadStoryUnitTemplate",
              expression : DialogEmotions.neutral,
              speakerAudio : StoryUtil.VOICE_HOMELESS_BEAR,
              speech : new StringParamLoc("Story/Shared/Bear/ChoiceDesc"),
              renderOption1Task : new StringParamLoc("Story/01/Bear/ChoiceGive", sunflowerCost),
              option1Cost : price, 
              option1Action : () => 
              {
                // The cost is consumed and the choice recorded only when this check returns true.
                // If context.game is not a GardenGame, the "?." skips the charge but the choice is
                // still recorded and the overlay still closes.
                if(ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(
                      context.game, 
                      context.view, 
                      price
                      ))
                {
                  (context.game as GardenGame)?.ConsumeCost( price, AnalyticsSource.chapter_story, analyticsName);
                  // A stored value of 1 means the gift was paid for; the later GetChoice(...) > 0
                  // test depends on that.
                  context.game.storyManager.AddChoice( "HomelessBearGotFlower", 1);
                  isWaitingChoice = false;
                }
                // else stay in overlay to keep choosing
              },
              renderOption2Task : new StringParamLoc("Story/01/Bear/ChoiceIgnore"),
              option2Cost : null,
              option2Action : () =>
              {
                // The free option records 0 and closes the overlay without touching any cost.
                context.game.storyManager.AddChoice( "HomelessBearGotFlower", 0);
                isWaitingChoice = false;
              }), 
            isWaitingChoice : () => isWaitingChoice);
          
          // Runs only after the overlay has returned, so the lock comes back only once a choice
          // has ended the wait.
          if (isLockInput)
          {
            tutorial.StartInputLock();
          }

          // Reads the value just written back from storyManager, not the local flag. Any value
          // above 0 takes the first branch.
          if ( context.game.storyManager.GetChoice( "HomelessBearGotFlower" ) > 0 )
          {
            yield return storyView.ShowSpeechDialog( context.game, context.view, new DialogSequence( new []
            {
              new StoryDialogMessage(
                viewName : @"HomelessBearStoryUnitTemplate",
                speakerName : @"Story/Name/HomelessBear",
                voiceAudio : StoryUtil.VOICE_HOMELESS_BEAR,
                speech : new StringParamLoc("Story/Shared/Bear/LimpsAway"),
                expression : DialogEmotions.neutral,
                anchor : UISpeechDialog.Position.right
                )
            }), destroyWhenFinished : true);
          }
          else
          {
            yield return storyView.ShowSpeechDialog( context.game, context.view, new DialogSequence( new []
            {
              new StoryDialogMessage(
                viewName : @"HomelessBearStoryUnitTemplate",
                speakerName : @"Story/Name/HomelessBear",
                voiceAudio : StoryUtil.VOICE_HOMELESS_BEAR,
                speech : new StringParamLoc("Story/Shared/Bear/LimpsAway"),
                expression : DialogEmotions.neutral,
                anchor : UISpeechDialog.Position.right
                )
            }), destroyWhenFinished : true);
          }
          
        }
    }
}
