using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using TMPro;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The price label of a cost button as a loot fly-up target: it shows "owned/price" of the
    /// price's resource and keeps it current (StoreItemPriceFlyUpRecieverExt).
    /// </summary>
    public class StoreItemPriceFlyUpReciever : LootFlyUpReceiver
    {
        public TMP_Text Label;

        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, LootChest loot)
        {
            this.game = game;
            this.gameView = gameView;
            StoreItemPriceFlyUpRecieverExt.Initialize(game, gameView, this, loot);
        }

        public void OnModelEventResourceUpdated(LootChest loot) => StoreItemPriceFlyUpRecieverExt.OnModelEventResourceUpdated(game, gameView, this, loot);

        public void OnDestroy(LootChest loot) => StoreItemPriceFlyUpRecieverExt.OnDestroy(game, gameView, this, loot);
    }
}
