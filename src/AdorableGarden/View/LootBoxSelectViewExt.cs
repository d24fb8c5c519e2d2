using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.Util;
using Miraren.UI;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using UnityEngine.Events;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Entry points for the loot box select screen. Each takes the game, its view and the screen so
    /// that it keeps no state of its own.
    /// </summary>
    public static class LootBoxSelectViewExt 
    { 
        /// <summary>
        /// Cap used only for the open-all label and the total. The keys actually opened come from
        /// LootboxUtil.GetMaxKeysToOpen.
        /// </summary>
        private const int MAX_BOX_COUNT = 250;

        public static void Initialize(GardenGame game, GardenGameView gameView, LootBoxSelectView selectView)
        {
            IdleNum totalCount = IdleNum.zero;
            // PromotionKey means no type has been chosen yet. If the player holds no boxes, the
            // single info is built with it.
            SpecType singleType = SpecType.PromotionKey;

            // Get box type from the lowest box type
            SpecType[] lootBoxBoxTypes = SpecTypeExt.GetLootBoxTypes();
            // Walks the types from the last index to the first. The first type found with a
            // positive count is kept for the single open, so that is the highest-index type the
            // player holds.
            for (int i = lootBoxBoxTypes.Length - 1; i >= 0; i--)
            {
                // Set amount of boxes this type
                SpecType type = lootBoxBoxTypes[i];
                IdleNum typeCount = game.GetResourceCount(type);
                if (typeCount > IdleNum.zero)
                {
                    totalCount += typeCount;

                    // Display loot box info
                    UIChestInfo chestInfo = selectView.multiLooBoxPool.Get<UIChestInfo>();
                    // The key carries this type's held count, so the info shows how many of it the
                    // player has.
                    var key = LootChest.ChestLootBoxKey(type, (int)(double)typeCount);
                    chestInfo.Initialize(game, gameView, key);

                    // Prepare type to add to fire open request on single open button click
                    // We use the lowest type
                    if (singleType == SpecType.PromotionKey)
                    {
                        singleType = type;
                    }
                }
            }

            // Prepare the open all button and prepare text
            string openAllButtonString = string.Empty;
            // Example: 300 boxes gives the label "open 250". 250 or fewer gives the plain open-all
            // text.
            if ((double)totalCount > MAX_BOX_COUNT)
            {
                totalCount = new IdleNum(MAX_BOX_COUNT);
                openAllButtonString = (string)(new StringParamLoc(I2.Loc.ScriptLocalization.LootBox.OpenCount, StringUtil.ToString((int)(double)totalCount)));
            }
            else
            {
                openAllButtonString = I2.Loc.ScriptLocalization.LootBox.OpenAll;
            }

            // Enable if player has any loot boxes available
            bool hasLootBoxes = totalCount > IdleNum.zero;
            selectView.multiBoxPanel.SetActive(hasLootBoxes);
            selectView.multiOpenButton.buttonState = hasLootBoxes ? ButtonState.Enabled : ButtonState.Disabled;
            selectView.multiOpenButton.buttonText.SetText(openAllButtonString);

            // Initialize single chest info and open button
            selectView.singleLootBoxInfo.Initialize(game, gameView, LootChest.ChestLootBoxKey(singleType, 1));
            selectView.singleOpenButton.buttonText.SetText((string)(new StringParamLoc(I2.Loc.ScriptLocalization.LootBox.OpenCount, 1)));
        }

        public static void OnMultiOpenButtonClick(GardenGame game, GardenGameView gameView, LootBoxSelectView selectView)
        {
            // Keys are recomputed from the game state when the button is clicked, not taken from
            // the label. With no keys, no request is sent.
            var maxKeys = LootboxUtil.GetMaxKeysToOpen(game);

            if (maxKeys.Count > 0)
            {
                gameView.ViewEventLootBoxOpenRequested?.Invoke(EventDataPool.instance.GetViewEventLootBoxOpenRequestedData(maxKeys));
            }
        }

        // Don't check if we pressed the exact box type we should have pressed
        // Just use the lowest box we have to make sure the player opens all boxes.
        public static void OnSingleOpenButtonClick(GardenGame game, GardenGameView gameView, LootBoxSelectView selectView)
        {
            // Uses whatever key LootboxUtil returns now, not the type shown on the single info.
            var lootChest = LootboxUtil.GetFirstAvailableKey(game);

            if (lootChest != null)
            {
                gameView.ViewEventLootBoxOpenRequested?.Invoke(EventDataPool.instance.GetViewEventLootBoxOpenRequestedData(new List<LootChest>() { lootChest }));
            }
        }

        public static void OnModelEventLootBoxOpened(GardenGame game, GardenGameView gameView, LootBoxSelectView selectView, ModelEventLootBoxOpenedData eventData)
        {
            // Any opened event closes this screen, whichever button raised the request.
            selectView.RequestClose();
        }
    }
}
