/*
 * Drives a request dialog in which the player picks one recipe toggle as the answer to a food
 * request. Button and toggle handlers set fields on the dialog: answerIndex and the select, hint
 * and quit click flags. SetFoodRequest, OnAnswerWrong and OnWaitToCollectRewards put those fields
 * back to their defaults for the next step. A round runs like this: SetFoodRequest lays out the
 * toggles, OnToggleSelected and OnSelectToggleOn record a choice and show the select button, and
 * OnAnswerCorrect or OnAnswerWrong reveal the outcome. OnWaitToCollectRewards reuses the hint and
 * quit buttons as double-rewards and collect. requestIndex of -1 means no request is active, which
 * changes how quitting behaves.
 */
using Miraren.Ads;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    public static class SpecialGuestMoonRabbitRequestDialogController
    {
        public static void Initialize(CoreGame game, CoreGameView gameView, SpecialGuestMoonRabbitRequestDialog requestDialog)
        {
            // Starting at -1 makes the first SetFoodRequest call play the RequestDisplay
            // animation.
            requestDialog.requestIndex = -1;

            requestDialog.onSelectButtonClick -= (() => { OnSelectButtonClick(requestDialog); });
            requestDialog.onSelectButtonClick += (() => { OnSelectButtonClick(requestDialog); });

            requestDialog.onShowHintButtonClick -= (() => { OnShowHintButtonClick(requestDialog); });
            requestDialog.onShowHintButtonClick += (() => { OnShowHintButtonClick(requestDialog); });

            requestDialog.onQuitButtonClick -= (() => { OnQuitButtonClick(requestDialog); });
            requestDialog.onQuitButtonClick += (() => { OnQuitButtonClick(requestDialog); });
        }

        public static void SetFoodRequest(
            CoreGame game, CoreGameView gameView,
            SpecialGuestMoonRabbitRequestDialog requestDialog,
            int requestIndex, UnitStateMoonRabbit.FoodRequest foodRequest,
            bool isShowRecipeName)
        {
            // The display animation only plays when the request index changes, so showing the same
            // request again does not replay it.
            if (requestIndex != requestDialog.requestIndex)
            {
                requestDialog.requestIndex = requestIndex;

                requestDialog.anim.SetTrigger("RequestDisplay");
            }

            // Each request starts with the toggles clickable, none required to be on, no answer
            // recorded, all click flags cleared, and the select button and action buttons hidden.
            requestDialog.toggleCanvasGroup.blocksRaycasts = true;
            requestDialog.selectToggleGroup.allowSwitchOff = true;
            requestDialog.curFoodRequest = foodRequest;
            requestDialog.answerIndex = -1;
            requestDialog.isSelectButtonClicked = false;
            requestDialog.selectButton.gameObject.SetActive(false);
            requestDialog.isShowHintButtonClicked = false;
            requestDialog.isQuitButtonClicked = false;
            requestDialog.buttons.SetActive(false);

            // ads cost
            requestDialog.watchAdCost.Initialize(game, gameView, LootData.Chest.ChestWatchAd(SkyAdsCategory.MoonRabbitHint));

            // arrow	
            if (requestIndex > 0)
            {
                requestDialog.rewardArrows[requestIndex - 1].SetActive(false);
            }
            requestDialog.rewardArrows[requestIndex].SetActive(true);

            // request text
            requestDialog.actionText.SetText((string)foodRequest.requestLine);
            requestDialog.questionText.gameObject.SetActive(true);

            // reset toggles
            int recipeCount = foodRequest.recipeIds.Length;
            int toggleIndex = 0;
            // toggleIndex pairs each toggle from the pool with recipeIds, isChosen and answerIndex
            // by position.
            foreach (SpecialGuestMoonRabbitSelectToggle toggle in requestDialog.selectTogglePool.GetAndReleaseRemaining<SpecialGuestMoonRabbitSelectToggle>(recipeCount))
            {
                string recipeId = foodRequest.recipeIds[toggleIndex];

                toggle.Initialize(requestDialog.selectToggleGroup, toggleIndex, recipeId, isShowRecipeName);
                toggle.toggle.isOn = false;
                // The animation offset decreases along the list. With 4 recipes the offsets are
                // 0.15, 0.10, 0.05 and 0, so the last toggle has none.
                toggle.animOffset.cycleOffset = (0.05f * (recipeCount - toggleIndex - 1));
                // Recipes already chosen for this request are locked and show whether they matched
                // the request's answerIndex. Unchosen recipes stay selectable with both result
                // panels off.
                if (foodRequest.isChosen[toggleIndex])
                {
                    toggle.toggle.buttonState = Miraren.UI.ButtonState.Locked;

                    if (foodRequest.answerIndex == toggleIndex)
                    {
                        toggle.correctPanel.SetActive(true);
                        toggle.incorrectPanel.SetActive(false);
                    }
                    else
                    {
                        toggle.correctPanel.SetActive(false);
                        toggle.incorrectPanel.SetActive(true);
                    }
                }
                else
                {
                    toggle.toggle.buttonState = Miraren.UI.ButtonState.Active;
                    toggle.correctPanel.SetActive(false);
                    toggle.incorrectPanel.SetActive(false);

                }

                // event handler
                toggle.onSelectedChanged -= ((int recipeIndex, bool isSelected) => { OnToggleSelected(game, gameView, requestDialog, toggle, foodRequest, recipeIndex, isSelected); });
                toggle.onSelectedChanged += ((int recipeIndex, bool isSelected) => { OnToggleSelected(game, gameView, requestDialog, toggle, foodRequest, recipeIndex, isSelected); });

                toggleIndex++;
            }
        }

        public static void OnSelectToggleOn(SpecialGuestMoonRabbitRequestDialog dialog, UIToggle toggle)
        {
            // Once a toggle is on, the group no longer allows every toggle to be off, so the
            // player can change the choice but not clear it.
            dialog.selectToggleGroup.allowSwitchOff = false;
            dialog.selectButton.gameObject.SetActive(true);
        }

        public static void OnAnswerCorrect(GameLogicContext context, SpecialGuestMoonRabbitRequestDialog dialog, int rewardIndex, int answerIndex, LootData.Chest rewardChest, string speechText)
        {
            ShowToggleCorrectness(dialog, answerIndex, true, speechText);
            RevealReward(context, dialog, rewardIndex, rewardChest);
        }

        public static void OnAnswerWrong(SpecialGuestMoonRabbitRequestDialog dialog, int answerIndex, bool isNameRevealed, string speechText)
        {
            ShowToggleCorrectness(dialog, answerIndex, false, speechText);

            // buttons
            dialog.toggleCanvasGroup.blocksRaycasts = false;
            dialog.isShowHintButtonClicked = false;
            dialog.isQuitButtonClicked = false;
            dialog.buttons.SetActive(true);
            dialog.buttons.GetComponent<CanvasGroup>().blocksRaycasts = true;
            // When the name is already revealed, the hint button offers to try again instead of
            // showing hints.
            if (isNameRevealed)
            {
                dialog.showHintButton.buttonText.SetText(I2.Loc.ScriptLocalization.Common.TryAgain);
            }
            else
            {
                dialog.showHintButton.buttonText.SetText(I2.Loc.ScriptLocalization.Common.ShowHints);
            }
        }

        public static void OnWaitToCollectRewards(SpecialGuestMoonRabbitRequestDialog dialog)
        {
            dialog.toggleCanvasGroup.blocksRaycasts = false;
            dialog.isShowHintButtonClicked = false;
            dialog.isQuitButtonClicked = false;
            // Clearing requestIndex means quitting from here skips the confirmation popup, and it
            // makes the next SetFoodRequest replay the display animation.
            dialog.requestIndex = -1;

            // buttons
            dialog.buttons.SetActive(true);
            dialog.buttons.GetComponent<CanvasGroup>().blocksRaycasts = true;
            dialog.showHintButton.buttonText.SetText(I2.Loc.ScriptLocalization.Common.DoubleRewards);
            dialog.quitButton.buttonText.SetText(I2.Loc.ScriptLocalization.Word.Collect);

            // The button sprites come from the A/B test client data.
            ClientData clientData = ABTestManager.instance.GetData();
            dialog.showHintButton.buttonImage.GetComponent<SkyAssetSpriteRenderer>().SetAndUpdateSprite(clientData.buttonRectSprite_G, null);
            dialog.quitButton.buttonImage.GetComponent<SkyAssetSpriteRenderer>().SetAndUpdateSprite(clientData.buttonRectSprite_Y, null);
        }

        private static void OnSelectButtonClick(SpecialGuestMoonRabbitRequestDialog dialog)
        {
            // The click only counts once a request is set and a toggle has recorded an answer,
            // because SetFoodRequest resets answerIndex to -1.
            if (dialog.curFoodRequest != null && dialog.answerIndex >= 0)
            {
                dialog.isSelectButtonClicked = true;
                dialog.selectButton.gameObject.SetActive(false);
            }
        }

        private static void OnShowHintButtonClick(SpecialGuestMoonRabbitRequestDialog dialog)
        {
            SkyDebug.Log("[SpecialGuestMoonRabbitRequestDialogController].OnShowHintButtonClick");

            dialog.isShowHintButtonClicked = true;
            // Raycasts on the action buttons are turned off after one click, so a second press is
            // not registered.
            dialog.buttons.GetComponent<CanvasGroup>().blocksRaycasts = false;
        }

        private static void OnQuitButtonClick(SpecialGuestMoonRabbitRequestDialog dialog)
        {
            SkyDebug.Log("[SpecialGuestMoonRabbitRequestDialogController].OnQuitButtonClick");

            // While a request is active, quitting needs confirmation with a warning that rewards
            // will be lost. The flag is only set if the player answers yes.
            if (dialog.requestIndex >= 0)
            {
                MonoBehaviourSingleton<PopupMessageManager>.instance.PopupMessage(
                    (StringParamLoc)(string)null,
                    (StringParamLoc)I2.Loc.ScriptLocalization.Common.AreYouSure, (StringParamLoc)I2.Loc.ScriptLocalization.Word.Yes,
                    new StringParamLoc(I2.Loc.ScriptLocalization.Common.WillLoseRewards, TooltipConstants.ColorType.Red),
                    true, I2.Loc.ScriptLocalization.Word.No,
                    null,
                    (() =>
                    {
                        dialog.isQuitButtonClicked = true;
                        dialog.buttons.GetComponent<CanvasGroup>().blocksRaycasts = false;
                    }),
                    null,
                    null);
            }
            else
            {
                dialog.isQuitButtonClicked = true;
                dialog.buttons.GetComponent<CanvasGroup>().blocksRaycasts = false;
            }
        }

        private static void OnToggleSelected(
            CoreGame game, CoreGameView gameView, SpecialGuestMoonRabbitRequestDialog requestDialog,
            SpecialGuestMoonRabbitSelectToggle toggle,
            UnitStateMoonRabbit.FoodRequest foodRequest, int answerIndex, bool isSelected)
        {
            toggle.selectedPanel.SetActive(isSelected);
            // Deselecting a toggle hides its highlight but leaves answerIndex as it was.
            if (isSelected)
            {
                SkyDebug.Log(
                    "[SpecialGuestMoonRabbitRequestDialogController].OnToggleSelected: " +
                    $"{answerIndex}, Recipe: {foodRequest.recipeIds[answerIndex]}");

                requestDialog.answerIndex = answerIndex;
            }
        }

        private static void ShowToggleCorrectness(SpecialGuestMoonRabbitRequestDialog dialog, int answerIndex, bool isCorrect, string speechText)
        {
            // The toggle is found by its recipe index, not by its position in the pool.
            SpecialGuestMoonRabbitSelectToggle toggle = GetToggleByRecipeIndex(dialog, answerIndex);
            if (isCorrect)
            {
                toggle.correctPanel.SetActive(true);
            }
            else
            {
                toggle.incorrectPanel.SetActive(true);
            }

            // answer request
            dialog.actionText.SetText(speechText);
            dialog.questionText.gameObject.SetActive(false);
        }

        private static void RevealReward(GameLogicContext context, SpecialGuestMoonRabbitRequestDialog dialog, int rewardIndex, LootData.Chest rewardChest)
        {
            // reward reveal
            SpecialGuestMoonRabbitRewardView rewardView = dialog.rewardViews[rewardIndex];
            rewardView.chestInfo.SetChest(context.game, context.view, rewardChest, null);
            rewardView.GetComponent<Animator>().SetTrigger("Reveal");

            // hide count
            UIChestInfoCount chestInfo = rewardView.chestInfo.GetChestInfoUI<UIChestInfoCount>();
            // The count is hidden only for a single MoonRabbitFlower. The drop count is truncated
            // to an int first, so 1.5 counts as 1, while 2 flowers keep the count visible.
            if (chestInfo != null && (int)(double)rewardChest.dropCount == 1 && rewardChest.specType == SpecType.MoonRabbitFlower)
            {
                chestInfo.gameObject.SetActive(false);
            }
            else if (chestInfo != null)
            {
                chestInfo.gameObject.SetActive(true);
            }
        }

        private static SpecialGuestMoonRabbitSelectToggle GetToggleByRecipeIndex(SpecialGuestMoonRabbitRequestDialog dialog, int recipeIndex)
        {
            // Searches only the pool's active toggles and returns null when none has the given
            // recipe index.
            foreach (SpecialGuestMoonRabbitSelectToggle toggle in dialog.selectTogglePool.GetActiveObjects<SpecialGuestMoonRabbitSelectToggle>())
            {
                if (toggle.RecipeIndex == recipeIndex)
                {
                    return toggle;
                }
            }

            return null;
        }
    }
}
