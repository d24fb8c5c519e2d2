/*
 * Static logic for one barn item menu cell. It fills the cell's info for an item id, then greys
 * and fades the icon when the item is locked. An alert marker appears only for unlocked craft
 * items whose every cost the player can currently pay. SetIsSelected toggles the icon outline and
 * enlarges the cell, and a button click forwards the item id to whoever subscribed to the cell's
 * onBarnItemClicked.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
public static class BarnItemMenuCellViewController
{
    //-----------------------------------------------
    // Initialize
    //-----------------------------------------------

    public static void OnInitialize(CoreGame game, CoreGameView gameView, BarnItemMenuCellView cellView, string itemId, bool isUnlocked)
    {
        cellView.itemInfo.Initialize(game, gameView, itemId);

        var itemInfoIcon = cellView.itemInfo.Find<BarnItemInfoIcon>();
        // The icon anchor may be empty, so grayscale and alpha are only touched when it holds a
        // child; locked icons drop to a quarter opacity.
        if (itemInfoIcon.anchorIcon.hasChild)
        {
            itemInfoIcon.anchorIcon.GetChild<UIGrayscale>().active = !isUnlocked;
            itemInfoIcon.anchorIcon.GetChild<CanvasGroup>().alpha = (isUnlocked ? 1.0f : 0.25f);
        }

        //---
        if (isUnlocked)
        {
            CraftItemData itemData = ItemData.GetItemById(itemId) as CraftItemData;
            if (itemData != null)
            {
                // The alert starts on and is turned off at the first cost the player cannot cover;
                // a craft item with an empty cost list therefore shows the alert.
                bool hasEnough = true;
                foreach (var itemCost in itemData.cost)
                {
                    if (!game.IsHaveEnough(itemCost))
                    {
                        hasEnough = false;
                        break;
                    }
                }

                cellView.anchorAlert?.AddOrRemoveChild(hasEnough);
            }
            else
            {
                // Unlocked items that are not craft items have no cost list to check here, so
                // their alert is cleared.
                cellView.anchorAlert?.RemoveChild();
            }
        }
        else
        {
            cellView.anchorAlert?.RemoveChild();
        }
    }

    //--------------------------------------
    public static void SetIsSelected(CoreGame game, CoreGameView gameView, BarnItemMenuCellView cellView, string itemId, bool isSelected)
    {
        var itemInfoIcon = cellView.itemInfo.Find<BarnItemInfoIcon>();
        if (itemInfoIcon.anchorIcon.hasChild)
            itemInfoIcon.anchorIcon.GetChild<UIOutline>().enableOutline = isSelected;

        // A selected cell is scaled uniformly to 1.33 times its size, and deselecting returns it
        // to exactly 1.
        float newScale = isSelected ? 1.33f : 1.0f;
        cellView.transform.localScale = new UnityEngine.Vector3(newScale, newScale, newScale);
    }

    //--------------------------------------
    public static void OnButtonClick(CoreGame game, CoreGameView gameView, BarnItemMenuCellView cellView, string itemId)
    {
        cellView.onBarnItemClicked?.Invoke(itemId);
    }
}
}
