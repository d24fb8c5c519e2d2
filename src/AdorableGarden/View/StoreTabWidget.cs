using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.Util;
using TMPro;
using UnityEngine;
using echo17.EnhancedUI.Helpers;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The store's tab bar: the house tab's lock and label, the opening tab, and the store
    /// events passed on to the shown tab (StoreTabWidgetExt).
    /// </summary>
    public partial class StoreTabWidget : MonoBehaviour
    {
        public UITabWidget tabWidget;
        public GameObject houseTabLock;
        public GameObject houseTabText;
        /// <summary>
        /// The offer to open the store at; cleared once its tab is built.
        /// </summary>
        public string StartOfferId;

        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// Opens at the tab of offerId; a tab the player picks is built as it shows.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, string offerId)
        {
            this.game = game;
            this.gameView = gameView;
            StartOfferId = offerId;
            tabWidget.onTabChanged -= OnTabDisplayed;
            tabWidget.onTabChanged += OnTabDisplayed;
            StoreTabWidgetExt.Initialize(game, gameView, this, offerId);
        }

        void OnTabDisplayed(int tabIndex) => OnTabChanged(tabIndex, true);

        /// <summary>
        /// Labels the house tab with the translation of term.
        /// </summary>
        public void SetHouseTabTerm(string term)
        {
            var label = houseTabText.GetComponentInChildren<TMP_Text>(true);
            if (label != null)
            {
                label.SetText(LocalizationManager.GetTranslation(term));
            }
        }

        public void OnOpen() => StoreTabWidgetExt.OnOpen(game, gameView, this);

        public StoreTabSubWidget GetTab(SkySpecialOfferType offerType) => StoreTabWidgetExt.GetTab(game, gameView, this, offerType);

        public void SetTab(SkySpecialOfferType offerType) => StoreTabWidgetExt.SetTab(game, gameView, this, offerType);

        public void OnTabChanged(int tabIndex, bool isDisplay) => StoreTabWidgetExt.OnTabChanged(game, gameView, this, tabIndex, isDisplay);

        public void OnModelEventSkyStoreUpdated(Miraren.AdorableGarden.EventsData.ModelEventSkyStoreUpdatedData eventData) => StoreTabWidgetExt.OnModelEventSkyStoreUpdated(game, gameView, this, eventData);

        public void OnModelEventSkyStorePurchased(Miraren.AdorableGarden.EventsData.ModelEventSkyStorePurchasedData eventData) => StoreTabWidgetExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);
    }
}
