/*
 * Drives a decor slot's upgrade button. Initialize shows the upgrade cost, a thumbnail of a decor
 * the slot can offer at its current tier, and one star per tier step. It then sets the alert
 * marker according to whether the player can pay. A click checks funds through the store helper
 * and raises the upgrade request only if the player can pay. When the resource used for the cost
 * changes, the cost widget and the alert are refreshed.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.Localize;
using Miraren.AdorableGarden.Loot;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Miraren.UI;
using TMPro;

namespace Miraren.AdorableGarden.View
{
    public static class DecorSlotUpgradeButtonExt
    {
        public static void Initialize(YardGame game, YardGameView gameView, DecorSlotUpgradeButton upgradeButton, string decorSlotId, LootChoice upgradeChoice)
        {
            var upgradeCost = upgradeChoice.GetCost();

            upgradeButton.uiCost.Initialize(game, upgradeCost.specType, upgradeCost.dropCount);

            // A slot the manager doesn't know yields -1. The tier lookup below and the star count
            // both accept that value.
            int curTier = game.decorSlotsManager.GetDecorSlotById(decorSlotId)?.curTier ?? -1;

            // Get any reward choice to show thumbnail image.
            LootChoice[] lootChoices = DecorSlotTemplate.GetById(decorSlotId).GetDecorChoices(curTier);
            if(lootChoices != null)
            {
                // Only the first choice is looked at, and only its first DECOR reward supplies the
                // thumbnail.
                string nextDecorId = GetDecorFromDecorSlotChoice(lootChoices[0]);
                var nextDecorTemplate = DecorTemplate.GetById(nextDecorId);
                upgradeButton.anchorThumbnail.SetPrefab(nextDecorTemplate.thumbnailPrefab);
                upgradeButton.anchorThumbnail.AddChild();
            }
            else
            {
                upgradeButton.anchorThumbnail.RemoveChild();
            }

            // Show rarity stars.
            upgradeButton.starPool.ReleaseAll();

            // Worked values: tier 0 shows 2 stars, tier 2 shows 4, and an unknown slot (-1) shows
            // 1.
            int starCount = curTier + 2; // tier and rarity start at 0.
            for(int i = 0; i < starCount; ++i)
            {
                // Getting a star from the pool is enough to display it. ReleaseAll above returns
                // the previous stars first, so stars don't build up across calls.
                var star = upgradeButton.starPool.Get();
            }

            UpdateAlert(game, gameView, upgradeButton);
        }

        public static void OnButtonClick(YardGame game, YardGameView gameView, DecorSlotUpgradeButton upgradeButton)
        {
            // If the player can't afford the cost, the helper may open the store, and no upgrade
            // event is raised.
            if(!ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(game, gameView, upgradeButton.UpgradeChoice.GetCost())) return;

            gameView.ViewEventDecorSlotUpgradeRequested?.Invoke(EventDataPool.instance.GetViewEventDecorSlotUpgradeRequestedData(upgradeButton.DecorSlotId, upgradeButton.UpgradeChoice));
        }

        public static void OnModelEventResourceUpdated(YardGame game, YardGameView gameView, DecorSlotUpgradeButton upgradeButton, ModelEventResourceUpdatedData eventData)
        {
            if(eventData.specType == upgradeButton.UpgradeChoice.GetCost().specType)
            {
                // The widget is re-initialized with the type and count it already holds. The
                // displayed cost stays the same and the widget refreshes against the new resource
                // amount.
                upgradeButton.uiCost.Initialize(game, upgradeButton.uiCost.SpecType, upgradeButton.uiCost.Count);
                UpdateAlert(game, gameView, upgradeButton);
            }
        }

        private static void UpdateAlert(YardGame game, YardGameView gameView, DecorSlotUpgradeButton upgradeButton)
        {
            if(game.IsHaveEnough(upgradeButton.UpgradeChoice.GetCost())) upgradeButton.anchorAlert.AddChild();
            else                                                         upgradeButton.anchorAlert.RemoveChild();
        }

        /// <summary>
        /// Scans the rewards in order and returns the drop type of the first DECOR chest. Returns
        /// null if the choice has no DECOR reward.
        /// </summary>
        private static string GetDecorFromDecorSlotChoice(LootChoice choice)
        {
            int chestCount = choice.GetRewardCount();
            for(int i = 0; i < chestCount; ++i)
            {
                var chest = choice.GetReward(i);
                if(chest.specType == SpecType.DECOR)
                {
                    return chest.dropType;
                }
            }

            return null;
        }
    }
}
