/*
 * Keeps the HUD loot box button in step with the player's keys. While any keys are held, it shows
 * the button with one key type's icon and the total count; otherwise it hides the button. On click
 * it either opens a box directly or lets the player choose. It refreshes on initialization and on
 * every resource change that concerns a key type.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class LootBoxHudButtonExt
    {
        #region public
        
        public static void OnInitialize(GardenGame game, GardenGameView gameView,
            LootBoxHudButton hudButton)
        {
            UpdateLootBox(game, gameView, hudButton);
        }

        public static void OnButtonClick(GardenGame game, GardenGameView gameView, LootBoxHudButton hudButton)
        {
            IdleNum totalKeys = LootboxUtil.GetTotalAvailableKeys(game);
            // With no keys, the button hides itself instead of opening anything.
            if (totalKeys <= IdleNum.zero)
            {
                SkyDebug.LogWarning("[LootBoxHudButtonExt].OnButtonClick No more keys left");
                hudButton.button.gameObject.SetActive(false);
                return;
            }
            // A single key opens a box straight away; more keys open a selection overlay.
            if (totalKeys == IdleNum.one)
            {
                gameView.ViewEventLootBoxOpenRequested?.Invoke(EventDataPool.instance.GetViewEventLootBoxOpenRequestedData(LootboxUtil.GetMaxKeysToOpen(game)));
            }
            else
            {
                OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
                LootBoxSelectView selectView = overlaySubView.Create<LootBoxSelectView>(hudButton.viewPrefab);
                selectView.Initialize(game, gameView);
                overlaySubView.Open(selectView);
            }
        }
        
        public static void OnModelEventResourceUpdated(GardenGame game, GardenGameView gameView,
            LootBoxHudButton hudButton, ModelEventResourceUpdatedData eventData)
        {
            if (!eventData.specType.IsLootBoxKey())
            {
                return;
            }

            UpdateLootBox(game, gameView, hudButton);
        }
        
        #endregion
        
        #region private
        
        private static void UpdateLootBox(GardenGame game, GardenGameView gameView,
            LootBoxHudButton hudButton)
        {
            SpecType firstKeyType = default;
            IdleNum totalKeysCount = IdleNum.zero;
            var keyTypes = SpecTypeExt.GetLootBoxTypes();
            // Walks the key types from last to first. The icon therefore shows the last type in
            // that order that has keys, while the count adds up all types. For example, 2 of the
            // first type and 1 of the last show the last type's icon and a count of 3.
            for (int i = keyTypes.Length - 1; i >= 0; --i)
            {
                SpecType keyType = keyTypes[i];
                IdleNum keyCount = game.GetResourceCount(keyType);
                if (keyCount > IdleNum.zero)
                {
                    totalKeysCount += keyCount;
                    if (firstKeyType == default)
                    {
                        firstKeyType = keyType;
                    }
                }
            }

            if (totalKeysCount > IdleNum.zero)
            {
                hudButton.button.gameObject.SetActive(true);

                hudButton.iconRndr.SetAndUpdateSprite(firstKeyType.GetSpriteAsset());
                // The total is cast to int for display.
                hudButton.countText.SetText(StringUtil.ToString((int)totalKeysCount));
            }
            else
            {
                hudButton.button.gameObject.SetActive(false);
                // The icon's sprite is unloaded while the button is hidden.
                hudButton.iconRndr.Unload();
            }
        }
        #endregion
    }
}
