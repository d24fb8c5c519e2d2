using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.AI
{
    public class DailyDecorShopHouseAISubControllerExt
    {
        // Template ID used for temp house creation.
        private const string DECOR_SHOP_HOUSE_TEMPLATE_ID = "DecorShopHouseTemplate";

        public static void OnFirstUpdate(DailyDecorShopHouseAISubController ctrl, HouseLogicContext context)
        {
            // Runs before CheckAndResetEvent, which returns early while a purchase is in progress.
            ctrl.purchaseInProgress = false;
            ClearPersistedHouse(context);
            CheckAndResetEvent(context);
        }

        // UpdateFourFPS is fine for checking event period
        // Update is too many call and there is too many other things in Update to call this function
        public static void OnUpdateFourFPS(DailyDecorShopHouseAISubController ctrl, HouseLogicContext context, float deltaTime)
        {
            // Calling Event reset logic
            CheckAndResetEvent(context);
        }

        private static void CheckAndResetEvent(HouseLogicContext context)
        {
            // Kill-switch: while the decor shop is disabled there is no offer window to resolve.
            if (!DailyDecorShopController.IsDecorShopEnabled()) return;

            // Skipped while a purchase is in progress or the overlay is open. This runs four times
            // per second, so the refresh happens on a later tick once both clear.
            if (DailyDecorShopController.IsPurchaseInProgress(context)) return;

            // Overlay open? Return now.
            if (DailyDecorShopController.IsOverlayOpen(context)) return;

            string currentWindowId = DailyDecorShopController.GetShopWindowId();
            DailyDecorShopManager dailyDecorShopManager = context.Game.dailyDecorShopManager;

            // A new window regenerates with true and stops there. Within the same window, offers
            // are rebuilt with false only when they are null or empty.
            if (dailyDecorShopManager.offersWindowId != currentWindowId) {
                DailyDecorShopController.GetWindowOffers(context.Game, true);
                return;
            }

            else if (dailyDecorShopManager.windowOffers == null || dailyDecorShopManager.windowOffers.Count == 0) {
                DailyDecorShopController.GetWindowOffers(context.Game, false);
            }
        }

        // Drops a DecorShop house still in the save, unless the shop overlay is open.
        private static void ClearPersistedHouse(HouseLogicContext context) {
            if (DailyDecorShopController.IsOverlayOpen(context)) return;
            HouseManager houseManager = context.Game.houseManager;
            if (houseManager.houseV2 == null || 
                !houseManager.houseV2.TryGetValue(HouseCategory.DecorShopInteractHouse, out var houses) ||
                houses == null) return;

            // Null entries alone do not count. Only a real house triggers the reset, which clears
            // the whole category.
            bool hasAny = false;
            foreach (House house in houses)
            {
                if (house == null) continue;
                hasAny = true;
                break;
            }
            
            if (!hasAny) return;
            SkyDebug.Log("[DailyDecorShopHouseAISubControllerExt].ClearPersistedHouse " +
                         "dropping persisted DecorShop house");
            ClearTempHouse(context.Game);
        }

        public static House CreateTempHouse(HouseGame game)
        {
            House house = new House(HouseType.DecorShop, DECOR_SHOP_HOUSE_TEMPLATE_ID);
            game.SetHouse(HouseType.DecorShop, house);
            return house;
        }

        public static void ClearTempHouse(HouseGame game)
        {
            game.houseManager.ResetHouseByType(HouseCategory.DecorShopInteractHouse);
        }
    }
}
