/*
 * Sets up the tower exit dialog with two reward lists, loot already discovered and loot still
 * possible, and reports the player's choice through OnClaimConfirmationResult. Exit reports true
 * and continue reports false, and each then closes the dialog. Items here are drawn without the
 * red cross.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using System.Collections.Generic;
using UnityEngine;


namespace Miraren.AdorableGarden.View
{
    public static class UITowerExitDialogExt
    {
        public static void Initialize(GardenGame game, GardenGameView gameView, UITowerExitDialog exitDialog, PetTowerData gridData, List<LootChest> potentialLoot)
        {
            List<LootChest> discoveredLootList = gridData.Loot;
            foreach (LootChest loot in discoveredLootList)
            {
                InitLootView(game, gameView, exitDialog.DiscoveredRewardsPool, loot);
            }

            foreach (LootChest loot in potentialLoot)
            {
                InitLootView(game, gameView, exitDialog.PossibleRewardsPool, loot);
            }

            // Each group is toggled by its list's count: with no discovered loot the zero-rewards
            // group replaces the discovered group, and the possible group hides when potentialLoot
            // is empty.
            exitDialog.PotentialRewardsGroup.SetActive(potentialLoot.Count > 0);
            exitDialog.ZeroRewardsGroup.SetActive(discoveredLootList.Count == 0);
            exitDialog.DiscoveredRewardsGroup.SetActive(discoveredLootList.Count > 0);
            exitDialog.ZeroRewardView.Initialize(game, gameView, UITowerGameUtils.GetFoodLootChest(0), false);

            exitDialog.AnchorResourceList.AddOrGetChild<ResourceViewList>().Initialize(game, gameView);
        }

        private static void InitLootView(GardenGame game, GardenGameView gameView, UI.UIObjectPool pool, LootChest loot)
        {
            UITowerItemView lootView = pool.Get<UITowerItemView>();

            lootView.Initialize(game, gameView, loot, false);
        }

        public static void OnUnload(GardenGame game, GardenGameView gameView, UITowerExitDialog exitDialog)
        {
        }

        public static void OnExitButtonClick(GardenGame game, GardenGameView gameView, UITowerExitDialog exitDialog)
        {
            // The result is invoked before RequestClose, so the listener runs while the dialog is
            // still open.
            exitDialog.OnClaimConfirmationResult?.Invoke(true);
            exitDialog.RequestClose();
        }

        public static void OnContinueButtonClick(GardenGame game, GardenGameView gameView, UITowerExitDialog exitDialog)
        {
            exitDialog.OnClaimConfirmationResult?.Invoke(false);
            exitDialog.RequestClose();
        }
    }
}
