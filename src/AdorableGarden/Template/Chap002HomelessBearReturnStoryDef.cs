/*
 * Plays a story that ends in a paid choice: two speech sequences, then a choice overlay whose
 * result is stored in the story manager and selects one of two closing lines. The choice blocks
 * until an option callback clears a local flag, and the tutorial input lock held by the base class
 * is lifted while the overlay is up.
 */
using System.Collections;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.UI;
using Miraren.View;

namespace Miraren.AdorableGarden.Template
{
    public class Chap002HomelessBearReturnStoryDef : LogicProjectStoryDef
    {
        /// <summary>
        /// Unlock requirements are a chapter completion rate chest and a total crop level of 50;
        /// the reward is one gem chest.
        /// </summary>
        public Chap002HomelessBearReturnStoryDef() : base("Story/02/Bear/Title", new LootChest[]
        {
            LootChest.ChestChapCompletionRate(1, 1),
            LootChest.ChestTotalCropLevel(50)
        }, new LootChest[]
        {
            LootChest.ChestGems(1)
        }, "HomelessBearStoryUnitTemplate")
        {
        }

        protected override IEnumerator TellStoryDialogsOnly(AI.LogicContext context, StoryView storyView,
            UIOverlay dimmer)
        {
            yield return storyView.ShowSpeechDialog(context.game, context.view, new DialogSequence(
                new StoryDialogMessage("AvatarPartnerUnitTemplate", "Story/Name/Partner", DialogEmotions.Normal,
                    StoryUtil.VOICE_PARTNER, UISpeechDialog.Position.Right,
                    new StringParamLoc("Story/02/Bear/Exerting")),
                new StoryDialogMessage("AvatarPartnerUnitTemplate", "Story/Name/Partner", DialogEmotions.Worried,
                    StoryUtil.VOICE_PARTNER, UISpeechDialog.Position.Right,
                    new StringParamLoc("Story/02/Bear/LookWhat")),
                new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You", DialogEmotions.Smile,
                    StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Left,
                    new StringParamLoc("Story/02/Bear/Mandraccoli")),
                new StoryDialogMessage("AvatarYouUnitTemplate", "Story/Name/You", DialogEmotions.WorriedNotForPlayer,
                    StoryUtil.VOICE_DEFAULT, UISpeechDialog.Position.Left,
                    new StringParamLoc("Story/02/Bear/SuperRare"))
            ));

            // This line passes no unit template, only the Unknown name key.
            yield return storyView.ShowSpeechDialog(context.game, context.view, new DialogSequence(
                new StoryDialogMessage(null, "Story/Name/Unknown", DialogEmotions.Normal,
                    StoryUtil.VOICE_HOMELESS_BEAR, UISpeechDialog.Position.Right,
                    new StringParamLoc("Story/Shared/Bear/Thumping"))
            ));

            // The count is used only as the amount of the gem chest that the give option costs.
            var curStrawberriesNeeded = 50;

            var price = LootChest.ChestGems(curStrawberriesNeeded);
            // E.g. a title term of "Story/02/Bear/Title" becomes "Story_02_Bear_Title".
            var analyticsName = title.term.Replace('/', '_');

            var tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;
            // The base TellStory started an input lock before this coroutine; it is ended so the
            // player can pick an option, and restarted after the choice only if it was running.
            var isInputLockRunning = tutorialView.IsInputLocked();
            if (isInputLockRunning) tutorialView.EndInputLock();

            bool isWaitingChoice = true;

            var choiceOverlay = storyView.CreateChoiceOverlay();
            // The overlay stays up while the last lambda returns true; only the two option
            // callbacks clear isWaitingChoice.
            var choice = StoryChoiceOverlayExt.ShowAndWaitForChoice(context.game, context.view, choiceOverlay,
                new StoryChoiceOverlay.StoryChoiceData("Story/Name/HomelessBear",
                    "HomelessBearSadStoryUnitTemplate",
                    DialogEmotions.Normal, StoryUtil.VOICE_HOMELESS_BEAR,
                    new StringParamLoc("Story/Shared/Bear/ChoiceDesc"),
                    new StringParamLoc("Story/02/Bear/ChoiceGive"), price, () =>
                    {
                        // Without enough gems this returns before clearing the flag, so the
                        // overlay keeps waiting for another pick; the helper may open the store
                        // here.
                        if (!ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(context.game, context.view, price))
                            return;
                            
                        (context.game as GardenGame)?.ConsumeCost(price, AnalyticsSource.Unknown,
                            analyticsName);

                        // The cost is taken only when the game is a GardenGame, but the choice
                        // value 1 is recorded either way.
                        context.game.storyManager.AddChoice("HomelessBearGotStrawberry", 1);

                        isWaitingChoice = false;
                    }, new StringParamLoc("Story/02/Bear/ChoiceKeep"), null, () =>
                    {
                        // Keeping the item records 0 at no cost.
                        context.game.storyManager.AddChoice("HomelessBearGotStrawberry", 0);
                        isWaitingChoice = false;
                    }), () => isWaitingChoice);

            yield return choice;

            if (isInputLockRunning) tutorialView.StartInputLock();

            // The branch reads the stored choice back: any value above zero plays the OmNom line,
            // otherwise the LimpsAway line.
            if (context.game.storyManager.GetChoice("HomelessBearGotStrawberry") > 0)
            {
                yield return storyView.ShowSpeechDialog(context.game, context.view, new DialogSequence(
                    new StoryDialogMessage("HomelessBearStoryUnitTemplate", "Story/Name/HomelessBear",
                        DialogEmotions.Normal, StoryUtil.VOICE_HOMELESS_BEAR, UISpeechDialog.Position.Right,
                        new StringParamLoc("Story/Shared/OmNom"))));
            }
            else
            {
                yield return storyView.ShowSpeechDialog(context.game, context.view, new DialogSequence(
                    new StoryDialogMessage("HomelessBearStoryUnitTemplate", "Story/Name/HomelessBear",
                        DialogEmotions.Normal, StoryUtil.VOICE_HOMELESS_BEAR, UISpeechDialog.Position.Right,
                        new StringParamLoc("Story/Shared/Bear/LimpsAway"))));
            }
        }
    }
}
