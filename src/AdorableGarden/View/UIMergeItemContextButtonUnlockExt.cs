/*
 * Drives the unlock button in a merge item's context menu for bubble-locked items. OnInitialize
 * asks IsVisible whether the button should appear, then builds a loot chest for the cost (gems
 * priced by the AI helper, or an ad watch) and hands it to the cost button. OnClick raises the
 * unlock-bubble request event with the item's board cell and the button's cost type, and OnUnload
 * releases the cost button.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public class UIMergeItemContextButtonUnlockExt
    {
        /// <summary>
        /// The button is hidden before any cost is built, so a hidden button never initializes its
        /// cost button.
        /// </summary>
        public static void OnInitialize(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonUnlock buttonView, MergeItem item, MergeBoard board)
        {
            var canShow = IsVisible(game, gameView, buttonView, item, board);
            buttonView.gameObject.SetActive(canShow);
            if (!canShow)
            {
                return;
            }
            LootChest lootChest = null;
            if (buttonView.costSpec == SpecType.Gem)
            {
                // The gem price is recomputed on each initialize from the current game, item and
                // board, and is passed through an int cast.
                lootChest = LootChest.ChestGems((int)MergeHouseAISubControllerExt.GetBubbleUnlockCost(game, item, board));
            }
            else if (buttonView.costSpec == SpecType.AdForSwarm)
            {
                lootChest = LootChest.ChestWatchAd();
            }

            if (lootChest != null)
            {
                buttonView.costButton.Initialize(game, gameView, lootChest);
            }
            else
            {
                buttonView.gameObject.SetActive(false);
            }
        }

        private static bool IsVisible(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonUnlock buttonView, MergeItem item, MergeBoard board)
        {
            if (item == null)
            {
                return false;
            }

            if (item.status != MergeItemStatus.LockedBubble)
            {
                return false;
            }

            // Ad unlocks are offered only when the AI check allows them, gem unlocks are always
            // offered for a bubble, and any other cost type hides the button.
            if (buttonView.costSpec == SpecType.AdForSwarm)
            {
                return MergeHouseAISubControllerExt.IsCanBubbleUnlockWithAds(game, item, board);
            }

            if (buttonView.costSpec == SpecType.Gem)
            {
                return true;
            }

            return false;
        }

        public static void OnClick(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonUnlock buttonView, MergeItem item, MergeBoard board)
        {
            Vector2Int pos = board.GetItemCoordinate(item.uuid);
            // The event data comes from a shared pool; with no subscriber the null-conditional
            // invoke does nothing.
            gameView.ViewEventMergeUnlockBubbleDataRequested?.Invoke(EventDataPool.instance.GetViewEventMergeUnlockBubbleRequestedData(pos.x, pos.y, item, buttonView.costSpec));
        }

        public static void OnUnload(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonUnlock buttonView, MergeItem item, MergeBoard board)
        {
            buttonView.costButton.Unload();
        }
    }
}
