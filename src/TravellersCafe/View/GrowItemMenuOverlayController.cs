/*
 * Runs the menu for choosing an item to grow in a decor slot. OnInitialize picks the selection
 * from the passed id, then the remembered LastSelectedItemId, then the first grow item, finds its
 * index for the scroller and fills the info panel. Clicking an item refreshes that panel: a locked
 * item's icon is grayed and faded, its name, count and duration are hidden, and its star
 * requirement is listed. The grow button checks the star count, then the plant cost. It sends a
 * plant request to the game view and closes, or opens the store when the cost is not covered.
 */
using I2.Loc;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class GrowItemMenuOverlayController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, GrowItemMenuOverlay overlay,
            string decorSlotId, string selectedItemId)
        {
            DecorSlotData decorSlotData = DecorSlotData.GetDecorSlotByTemplateId(decorSlotId);
            overlay.decorSlotNameText.SetText(decorSlotData.name);
            var items = GetGrowItems(game);

            overlay.SelectedItemId = selectedItemId;
            // LastSelectedItemId is static, so a selection survives from one opening of the
            // overlay to the next.
            if (string.IsNullOrEmpty(selectedItemId))
            {
                // try using previous view.
                var lastSelectedItemId = GrowItemMenuOverlay.LastSelectedItemId;
                if (!string.IsNullOrEmpty(lastSelectedItemId))
                {
                    overlay.SelectedItemId = lastSelectedItemId;
                }
            }

            int selectedIndex = -1;
            // The first-item fallback sets index 0 directly, so the search below is skipped.
            if (string.IsNullOrEmpty(overlay.SelectedItemId) && (items != null) && (items.Count > 0))
            {
                overlay.SelectedItemId = items[0].templateId;
                selectedIndex = 0;
            }
            // If the selected id is not in the list, selectedIndex stays -1 for the scroller while
            // SelectedItemId keeps the id.
            if ((selectedIndex < 0) && !string.IsNullOrEmpty(overlay.SelectedItemId) && (items != null) && (items.Count > 0))
            {
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i].templateId == overlay.SelectedItemId)
                    {
                        selectedIndex = i;
                        break;
                    }
                }
            }

            overlay.scroller.Initialize(game, gameView, true, items, selectedIndex);
            // With no items and no remembered id, SelectedItemId is empty and InitializeItemInfo
            // does nothing.
            InitializeItemInfo(game, gameView, overlay, overlay.SelectedItemId);
        }

        public static void OnGrowItemClicked(CoreGame game, CoreGameView gameView, GrowItemMenuOverlay overlay, string growItemId)
        {
            InitializeItemInfo(game, gameView, overlay, growItemId);
        }

        public static void OnGrowButtonClick(CoreGame game, CoreGameView gameView, GrowItemMenuOverlay overlay)
        {
            // The cast yields null both for an unknown id and for an item that is not a grow item;
            // either case is logged and ignored.
            GrowItemData growItem = ItemData.GetItemById(overlay.SelectedItemId) as GrowItemData;
            if (growItem == null)
            {
                SkyDebug.LogError("[GrowItemMenuOverlayController].OnGrowButtonClick: GrowItemData not found (" + overlay.SelectedItemId + ")");
                return;
            }

            // locked
            int curStarCount = game.CountPerkValue(SpecType.StarJar).RoundToInt();
            if (curStarCount < growItem.starsReq)
            {
                UIUtil.AddFloatingText(new StringParamLoc(ScriptLocalization.Common.UnlocksAt,
                    new StringParamLoc("{0}{1}", SpecType.StarJar.ToIconString(), growItem.starsReq)));
                return;
            }

            // enough items to plant.
            if (game.IsHaveEnough(growItem.plantCost))
            {
                // The plant request carries the slot id and the selected item, and the overlay
                // closes without waiting for the result.
                var viewEventData = EventDataPool.instance.GetViewEventSanctuaryPotGrowItemRequestedData(overlay.DecorSlotId, overlay.SelectedItemId);
                gameView.OnViewEventSanctuaryPotGrowItemRequested(viewEventData);
                overlay.Close();
            }
            else // not enough items
            {
                StoreOverlay.OpenStoreByChestWhenNotEnough(game, gameView, growItem.plantCost);
            }
        }

        private static void InitializeItemInfo(CoreGame game, CoreGameView gameView, GrowItemMenuOverlay overlay, string growItemId)
        {
            if (!string.IsNullOrEmpty(growItemId))
            {
                SkyDebug.Log("[GrowItemMenuOverlay].OnGrowItemClicked: " + growItemId, overlay);
                overlay.SelectedItemId = growItemId;
                // The scroller is scrolled to the item and selects it, using the barn scroller
                // controller.
                BarnItemMenuScrollerController.ScrollToAndSelectBarnItem(game, gameView, overlay.scroller, growItemId);
                overlay.itemInfo.Initialize(game, gameView, growItemId);
                overlay.itemInfoAnim.SetTrigger("Display");

                // only show items in the info panel when the item is unlocked to display any details(e.g. icon, min/max rewards, plant cost.)
                bool unlocked = game.IsGrowItemUnlocked(growItemId);

                // The icon may be missing; both the grayscale toggle and the alpha change are
                // skipped then.
                UIGrayscale icon = overlay.itemInfo.Find<BarnItemInfoIcon>().anchorIcon.GetChild<UIGrayscale>();
                if (icon != null)
                {
                    icon.active = !unlocked;
                }
                CanvasGroup iconCanvasGroup = icon != null ? icon.GetComponent<CanvasGroup>() : null;
                if (iconCanvasGroup != null)
                {
                    // A locked item's icon drops to a quarter opacity.
                    iconCanvasGroup.alpha = unlocked ? 1f : 0.25f;
                }

                // the name was displayed by UIItemIcon (which will replace by Locked)
                overlay.itemInfo.Find<BarnItemInfoName>().gameObject.SetActive(unlocked);
                // the count is not very useful before feeding the seed into pot....
                overlay.itemInfo.Find<BarnItemInfoCount>().gameObject.SetActive(unlocked);
                overlay.itemInfo.Find<GrowItemInfoDuration>().gameObject.SetActive(unlocked);

                // Unlock requirements
                GrowItemData growItem = ItemData.GetItemById(growItemId) as GrowItemData;
                if (growItem != null)
                {
                    // The requirement is wrapped as a star-only chest so the shared requirement
                    // display can show it.
                    LootData.Chest unlockRequirements = LootData.Chest.ChestStars(growItem.starsReq);
                    ViewUtil.DisplayUnlockRequirements(game, unlockRequirements, overlay.unlockReqPool);
                }

                // only overwrite last selected when the item is unlocked so we won't save the last focused locked item
                if (unlocked)
                {
                    GrowItemMenuOverlay.LastSelectedItemId = growItemId;
                }
            }
        }

        private static List<BarnItemData> GetGrowItems(CoreGame game)
        {
            // Copied into a new list rather than passing ItemData's collection to the scroller.
            return new List<BarnItemData>(ItemData.GetGrowItems());
        }
    }
}
