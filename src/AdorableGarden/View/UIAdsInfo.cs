/*
 * Keeps a watch-ad button's state in step with the game. Initialize stores the game, view and
 * optional ads chest, then hands the setup to UIAdsInfoExt. Perk status changes from the game
 * reach UIAdsInfoExt through one subscribed handler. Only one game is ever subscribed, and
 * OnDestroy removes that subscription.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Shows whether an ad can be watched (or skipped, or paid with a ticket) on a watch-ad button.
    /// </summary>
    public class UIAdsInfo : MonoBehaviour
    {
        public SkyAssetSpriteRenderer icon;
        public UIButton button;
        public TMP_Text countText;
        public GameObject[] loadingShowPanels;
        public GameObject[] loadingHidePanels;
        public GameObject ticketCostPanel;
        public LootChest Chest;
        public bool IsAdsReady;
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, LootChest adsChest = null)
        {
            // Initialize can run again with another game, so the old game's handler is removed
            // first; without this both games would drive the same button.
            if (this.game != null)
            {
                this.game.ModelEventPerkStatusChanged -= OnModelEventPerkStatusChanged;
            }
            this.game = game;
            this.gameView = gameView;
            Chest = adsChest;
            // This subscribes before the Ext setup runs, so a perk change raised during that setup
            // is already handled.
            game.ModelEventPerkStatusChanged += OnModelEventPerkStatusChanged;
            UIAdsInfoExt.Initialize(game, gameView, this, adsChest);
        }

        void OnModelEventPerkStatusChanged(ModelEventPerkStatusChangedData eventData) => UIAdsInfoExt.OnModelEventPerkStatusChanged(game, gameView, this, eventData);

        /// <summary>
        /// Drops the subscription so the game no longer calls into a destroyed button.
        /// </summary>
        void OnDestroy()
        {
            if (game != null)
            {
                game.ModelEventPerkStatusChanged -= OnModelEventPerkStatusChanged;
            }
        }
    }
}
