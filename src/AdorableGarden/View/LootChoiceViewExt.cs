/*
 * Builds one loot choice card and turns its button clicks into a selection. Initialize places the
 * reward icon and adds info entries for resource rewards. It then either shows the free panel,
 * when there are no costs, or builds one pooled cost button per cost, kept in CostButtons in the
 * same order as the choice's costs. A click finds the button's position in that list, uses it as
 * the cost index, checks that the player can afford it, and raises onSelected with the choice
 * index and that cost index. The free button passes -1 instead. Unload releases the icon and the
 * pooled objects.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.View
{
    public static class LootChoiceViewExt
    {
        /** Constructor, invoke in OnInitialize once and only once */
        public static void Initialize(BaseGame game, BaseGameView gameView, LootChoiceView choiceView, LootChoice choice, int choiceIndex)
        {
            var icon = choice.rewardPrefab;
            if (icon != null)
            {
                choiceView.anchorIcon?.SetPrefab(icon);
                choiceView.anchorIcon?.AddChild();
            }

            int rewardCount = choice.GetRewardCount();
            for (int i = 0; i < rewardCount; i++)
            {
                var reward = choice.GetReward(i);
                // Rewards that are not resources get no info entry.
                if (reward.specType.IsResource())
                {
                    choiceView.rewardsPool.Get<UIResourceInfo>()
                        ?.Initialize(game, reward.specType, reward.dropCount);
                }
            }

            int costCount = choice.GetCostCount();
            // A cost count of zero or less means the choice is free: only the free panel is shown
            // and no cost buttons are built.
            if (costCount <= 0)
            {
                choiceView.freeButtonPanel.SetActive(true);
            }
            else
            {
                choiceView.freeButtonPanel.SetActive(false);
                // CostButtons is created on first use and cleared on later calls, and the pool is
                // released, so a repeat Initialize leaves no buttons from the previous choice.
                // Position i in this list must match cost index i for OnCostButtonClick.
                if (choiceView.CostButtons == null)
                {
                    choiceView.CostButtons = new System.Collections.Generic.List<UICostButton>();
                }
                else
                {
                    choiceView.CostButtons.Clear();
                }
                choiceView.costButtonPool.ReleaseAll();
                for (int i = 0; i < costCount; i++)
                {
                    var cost = choice.GetCost(i);
                    // A watch-ad cost is shown as a single ad view, whatever its own count. Other
                    // costs are shown as given. Both branches clear old listeners first, because
                    // pooled buttons can carry listeners from an earlier use.
                    if (cost.specType == SpecType.CurrencyWatchAd)
                    {
                        var uiCost = choiceView.costButtonPool.Get<UICostButton>();
                        uiCost.button.onClick.RemoveAllListeners();
                        uiCost.Initialize(game, gameView, LootChest.ChestWatchAd(1));
                        // The lambda captures this uiCost, so the click handler can find it in
                        // CostButtons.
                        uiCost.button.onClick.AddListener(() => { OnCostButtonClick(game, gameView, choiceView, uiCost); });
                        choiceView.CostButtons.Add(uiCost);
                    }
                    else
                    {
                        var uiCost = choiceView.costButtonPool.Get<UICostButton>();
                        uiCost.button.onClick.RemoveAllListeners();
                        uiCost.Initialize(game, gameView, cost);
                        uiCost.button.onClick.AddListener(() => { OnCostButtonClick(game, gameView, choiceView, uiCost); });
                        choiceView.CostButtons.Add(uiCost);
                    }
                }
            }
        }

        public static void Unload(BaseGame game, BaseGameView gameView, LootChoiceView choiceView)
        {
            choiceView.anchorIcon?.Unload();
            choiceView.rewardsPool?.ReleaseAll();
            foreach (var ele in choiceView.costButtonPool.GetActiveObjects<UICostButton>())
            {
                ele.button.onClick.RemoveListener(() => { OnCostButtonClick(game, gameView, choiceView, ele); });
                // Each active cost button is unloaded before the pool takes all of them back.
                ele.Unload();
            }
            choiceView.costButtonPool.ReleaseAll();
        }

        #region User Event

        public static void OnFreeButtonClick(LootChoiceView choiceView)
        {
            // A cost index of -1 marks the free pick.
            choiceView.onSelected?.Invoke(choiceView.ChoiceIndex, -1);
        }

        public static void OnCostButtonClick(BaseGame game, BaseGameView gameView, LootChoiceView choiceView, UICostButton button)
        {
            if (choiceView.CostButtons != null)
            {
                for (int i = 0; i < choiceView.CostButtons.Count; i++)
                {
                    // Buttons are matched by reference. The button's list position is the cost
                    // index, used both to pick the cost to check and as the value reported to
                    // onSelected.
                    if (choiceView.CostButtons[i] == button)
                    {
                        var targetCost = choiceView.LootChoice.costOptions[i];
                        // When the player cannot afford the cost, nothing is selected.
                        if (ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(game, gameView, targetCost))
                        {
                            choiceView.onSelected?.Invoke(choiceView.ChoiceIndex, i);
                        }
                        break;
                    }
                }
            }
        }

        #endregion
    }
}
