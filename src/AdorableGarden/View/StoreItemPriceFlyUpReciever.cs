using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreItemPriceFlyUpReciever; StoreItemPriceFlyUpRecieverExt holds its logic.
    /// </summary>
    public class StoreItemPriceFlyUpReciever : MonoBehaviour
    {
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
