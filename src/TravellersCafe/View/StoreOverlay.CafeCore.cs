using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    public partial class StoreOverlay
    {
        /// <summary>
        /// Opens the store where the player can get what is missing of chest.
        /// </summary>
        public static StoreOverlay OpenStoreByChestWhenNotEnough(CoreGame game, CoreGameView gameView, LootData.Chest chest)
        {
            return StoreOverlayController.OpenStoreByChestWhenNotEnough(game, gameView, chest);
        }
    }
}
