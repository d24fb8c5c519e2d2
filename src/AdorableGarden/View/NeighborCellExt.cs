/*
 * Fills one neighbor row in a list. The row has two avatars, either gear slot views or an outfit
 * bonus line, and one action button out of three: free, cost or watch-ads.
 * ConfigUtilExt.IsGear_Outfit picks which of the two display modes is used. Every button, and the
 * invite request from an opened info view, ends in the cell's onClick callback. The cost path
 * fires onClick only when the player has enough.
 */
using I2.Loc;
using Miraren;
using Miraren.View;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;
using Miraren.Util;
using Miraren.Util.Config;

namespace Miraren.AdorableGarden.View
{
    #region Initialize

    public static partial class NeighborCellExt
    {
        /// <summary>
        /// Expects cell.Neighbor to be set before this call, because the Initialize* helpers read
        /// the neighbor from the cell and not from the argument.
        /// </summary>
        public static void Initialize(GardenGame game, GardenGameView gameView, NeighborCell cell, Neighbor neighbor)
        {
            bool isOutfit = ConfigUtilExt.IsGear_Outfit();
            // The last argument is the opposite of the outfit mode, so both avatars are rendered
            // the same way for the current mode.
            RenderObjectToUIUtil.RenderAvatar(game, gameView, cell.anchorAvatar0, neighbor.neighbor01, !isOutfit);
            RenderObjectToUIUtil.RenderAvatar(game, gameView, cell.anchorAvatar1, neighbor.neighbor02, !isOutfit);


            if (isOutfit)
            {
                InitializeOutfit(game, gameView, cell);
            }
            else
            {
                InitializeGear(game, gameView, cell);
            }
            // The choice of button comes only from the neighbor's cost, whatever the display mode.
            InitializeButtons(game, gameView, cell, neighbor.cost);
        }
    }

    #endregion

    #region Event Handles

    public static partial class NeighborCellExt
    {
        /// <summary>
        /// Keeps the opened info view on the cell, so that an invite from that view can reach this
        /// row.
        /// </summary>
        public static void OnInfoButtonClick(GardenGame game, GardenGameView gameView, NeighborCell cell)
        {
            cell.InfoView = NeighborHudButtonExt.OpenNeighborInfoView(game, gameView, cell.Neighbor);
            // Clearing the delegate before adding means repeated info clicks leave a single invite
            // handler, not one handler per click.
            cell.InfoView.onInviteRequested = null;
            cell.InfoView.onInviteRequested += () => { OnInviteRequested(game, gameView, cell); };
        }

        public static void OnFreeButtonClick(GardenGame game, GardenGameView gameView, NeighborCell cell)
        {
            cell.onClick?.Invoke();
        }

        /// <summary>
        /// When the player lacks the cost, onClick is not raised. The store opening is left to
        /// ViewStoreUtil.
        /// </summary>
        public static void OnCostButtonClick(GardenGame game, GardenGameView gameView, NeighborCell cell)
        {
            if (ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(game, gameView, cell.Neighbor.cost))
            {
                cell.onClick?.Invoke();
            }
        }

        public static void OnAdsButtonClick(GardenGame game, GardenGameView gameView, NeighborCell cell)
        {
            cell.onClick?.Invoke();
        }
    }

    #endregion

    #region Privatness

    #endregion

    #region Callbacks

    #endregion

    #region Helpers

    public static partial class NeighborCellExt
    {
        /// <summary>
        /// Binds each slot view of one avatar to that avatar. Each slot view works out its own
        /// contents.
        /// </summary>
        private static void InitializeAvatarGears(GardenGame game, GardenGameView gameView, NeighborCell cell, NeighborAvatar avatar, NeighborGearSlotView[] slotViews)
        {
            // gears
            foreach (var gsv in slotViews)
            {
                gsv.Initialize(game, gameView, avatar);
            }
        }

        private static void InitializeOutfit(GardenGame game, GardenGameView gameView, NeighborCell cell)
        {
            Neighbor neighbor = cell.Neighbor;
            // Adds the two neighbors' additive profit bonuses into a single chest, so the label
            // shows one combined perk. For example, bonuses of 0.1 and 0.2 are described as one
            // 0.3 bonus.
            LootChest lootAdd = LootChest.ChestOutfitAllCoinMulAdditive(neighbor.neighbor01.neighborProfitBonusAdditive + neighbor.neighbor02.neighborProfitBonusAdditive);
            cell.totalLvlText.SetText(GearUtil.GetGearPerkDescription(lootAdd));

        }

        private static void InitializeGear(GardenGame game, GardenGameView gameView, NeighborCell cell)
        {
            Neighbor neighbor = cell.Neighbor;

            InitializeAvatarGears(game, gameView, cell, neighbor.neighbor01, cell.gearSlots0);
            InitializeAvatarGears(game, gameView, cell, neighbor.neighbor02, cell.gearSlots1);

            // A total of zero or less hides the level label, rather than showing a zero level.
            var totalLvl = neighbor.GetTotalGearLevelDisplay();
            if (totalLvl > 0)
            {
                cell.totalLvlText.gameObject.SetActive(true);
                cell.totalLvlText.SetText(new StringParamLoc(ScriptLocalization.Common.LevelNum, StringUtil.ToString(totalLvl)));
            }
            else
            {
                cell.totalLvlText.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The checks run in a fixed order. A watch-ads cost comes first, even if its drop count is
        /// zero. Next, a missing or non-positive cost shows the free button, and anything else
        /// shows the cost button. Exactly one of the three buttons is active afterwards.
        /// </summary>
        private static void InitializeButtons(GardenGame game, GardenGameView gameView, NeighborCell cell, LootChest cost)
        {
            if (cost != null && cost.specType == SpecType.GrantingWatchAds)
            {
                cell.buttonFree.gameObject.SetActive(false);
                cell.buttonCost.gameObject.SetActive(false);
                cell.buttonAds.gameObject.SetActive(true);
                cell.buttonAds.Initialize(game, gameView, LootChestExt.ChestWatchAds);
            }
            else if (cost == null || cost.dropCount <= IdleNum.zero)
            {
                cell.buttonFree.gameObject.SetActive(true);
                cell.buttonCost.gameObject.SetActive(false);
                cell.buttonAds.gameObject.SetActive(false);
            }
            else
            {
                cell.buttonFree.gameObject.SetActive(false);
                cell.buttonCost.gameObject.SetActive(true);
                cell.buttonAds.gameObject.SetActive(false);
                cell.buttonCost.Initialize(game, gameView, cost);
            }
        }


        /// <summary>
        /// Uses the same branch order as InitializeButtons, so an invite from the info view acts
        /// like pressing whichever button the row shows.
        /// </summary>
        private static void OnInviteRequested(GardenGame game, GardenGameView gameView, NeighborCell cell)
        {
            if (cell.Neighbor == null)
                return;

            var cost = cell.Neighbor.cost;
            if (cost != null && cost.specType == SpecType.GrantingWatchAds)
            {
                OnAdsButtonClick(game, gameView, cell);
            }
            else if (cost == null || cost.dropCount <= IdleNum.zero)
            {
                OnFreeButtonClick(game, gameView, cell);
            }
            else
            {
                OnCostButtonClick(game, gameView, cell);
            }
        }
    }

    #endregion

}
