/*
 * Sets up the tower bomb dialog, which lists the loot found so far and offers two ways to defuse:
 * watching an ad or paying gems. Each button handler asks its callback first. With no callback, or
 * one that returns true, the dialog closes; a callback returning false keeps it open.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;


namespace Miraren.AdorableGarden.View
{
    public static class UITowerBombDialogExt
    {
        public static void Initialize(GardenGame game, GardenGameView gameView, UITowerBombDialog bombDialog, EventsData.EventMediator mediator, PetTowerData gridData, bool isAdsAvaliable, int defuseGemsCost)
        {
            // Each discovered item is drawn from the pool with isCrossed set to true, so its red
            // cross shows.
            foreach (LootChest loot in gridData.Loot)
            {
                InitLootView(game, gameView, bombDialog.DiscoveredRewardsPool, loot);
            }

            // The ad button is initialized even when hidden and priced as one ad watch, while the
            // gem button is priced at defuseGemsCost gems.
            bombDialog.AdsButton.gameObject.SetActive(isAdsAvaliable);

            bombDialog.AdsButton.Initialize(game, gameView, LootChest.ChestWatchAd(1));
            bombDialog.GemsButton.Initialize(game, gameView, LootChest.ChestGems(defuseGemsCost));

            bombDialog.AnchorResourceList.AddOrGetChild<ResourceViewList>().Initialize(game, gameView); 
        }

        private static void InitLootView(GardenGame game, GardenGameView gameView, UI.UIObjectPool pool, LootChest loot)
        {
            UITowerItemView lootView = pool.Get<UITowerItemView>();

            lootView.Initialize(game, gameView, loot, true);
        }

        public static void OnUnload(GardenGame game, GardenGameView gameView, UITowerBombDialog exitDialog)
        {
        }
        
        public static void OnGiveUpButtonClick(GardenGame game, GardenGameView gameView, UITowerBombDialog bombDialog)
        {
            if (bombDialog.CloseBtnCallback == null || bombDialog.CloseBtnCallback())
            {
                bombDialog.RequestClose();
            }
        }

        public static void OnDefuseAdsButtonClick(GardenGame game, GardenGameView gameView, UITowerBombDialog bombDialog)
        {
            if (bombDialog.AdsBtnCallback == null || bombDialog.AdsBtnCallback())
            {
                bombDialog.RequestClose();
            }
        }

        public static void OnDefuseGemsButtonClick(GardenGame game, GardenGameView gameView, UITowerBombDialog bombDialog)
        {
            if (bombDialog.GemsDefuseBtnCallback == null || bombDialog.GemsDefuseBtnCallback())
            {
                bombDialog.RequestClose();
            }
        }
    }
}
