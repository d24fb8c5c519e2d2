/*
 * Wires the house tab to model events. Initialize runs the widget's own setup, attaches the
 * ad-unlock handler and, only when the game is a HouseGame, the decor owned and catalog handlers.
 * OnDisable detaches all three. Update feeds each frame's delta time into OnUpdate.
 */
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class StoreTabSubWidgetHouse
    {
        /// <summary>
        /// The house tab builds its own page (vouchers and the decor catalog) instead of the
        /// offer scroller. While it shows, a house's decor owned, ad-unlock counts and catalog
        /// unlocks reach it.
        /// </summary>
        public override void Initialize(BaseGame game, BaseGameView gameView, SkySpecialOfferType offerType, string startOfferId)
        {
            // Passes false for delay loading; OnInitialize also stores game, which OnDisable reads
            // later.
            OnInitialize(game, gameView, false);
            // Each handler is removed before it is added, so calling Initialize again still leaves
            // one subscription per event.
            game.ModelEventHouseWatchAdUnlockCountChanged -= OnModelEventHouseWatchAdUnlockCountChanged;
            game.ModelEventHouseWatchAdUnlockCountChanged += OnModelEventHouseWatchAdUnlockCountChanged;
            if (game is HouseGame houseGame)
            {
                houseGame.ModelEventHouseDecorOwnedCountChanged -= OnModelEventHouseDecorOwnedCountChanged;
                houseGame.ModelEventHouseDecorOwnedCountChanged += OnModelEventHouseDecorOwnedCountChanged;
                houseGame.ModelEventHouseDecorCatalogUnlocked -= OnModelEventHouseDecorCatalogUnlocked;
                houseGame.ModelEventHouseDecorCatalogUnlocked += OnModelEventHouseDecorCatalogUnlocked;
            }
        }

        void OnDisable()
        {
            // game stays null if Initialize never ran; the HouseGame pattern below is false for
            // null, so it needs no separate check.
            if (game != null)
            {
                game.ModelEventHouseWatchAdUnlockCountChanged -= OnModelEventHouseWatchAdUnlockCountChanged;
            }
            if (game is HouseGame houseGame)
            {
                houseGame.ModelEventHouseDecorOwnedCountChanged -= OnModelEventHouseDecorOwnedCountChanged;
                houseGame.ModelEventHouseDecorCatalogUnlocked -= OnModelEventHouseDecorCatalogUnlocked;
            }
        }

        void Update() => OnUpdate(Time.deltaTime);
    }
}
