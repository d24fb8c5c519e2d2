/*
 * Hooks for the store screen. Initialize attaches a resource list under the anchor, passes the
 * requested offer to the tab widget and sets the tab alert badges. Opening and closing toggle the
 * HUD under the "StoreView" key. A store update goes to the tab widget and recomputes the badges;
 * a purchase goes only to the tab widget. A tab gets a badge when one of its offers is free and
 * not sold out, or has an hourly alt cost that the player owns.
 */
using Miraren.AdorableGarden.Model;
using Miraren.Util.Config;
using Miraren.UI;
using Miraren.SkyStore;
using Miraren.Util;

namespace Miraren.AdorableGarden.View
{
    public static class StoreViewExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, StoreView storeView, string offerId)
        {
            // Without a resource anchor, setup stops here and neither the tabs nor the badges are
            // initialized.
            var anchorResource = storeView.anchorResourceView?.AddOrGetChild<ResourceViewList>();
            if (anchorResource == null)
            {
                return;
            }
            
            anchorResource.Initialize(game, gameView);

            storeView.tabWidget?.Initialize(game, gameView, offerId);
            
            // note: initialize is called before OnOpen, OnUpdate, etc
			UpdateAlert(game, gameView, storeView);
        }
        
        public static void OnOpen(BaseGame game, BaseGameView gameView, StoreView storeView)
        {
            storeView.tabWidget.OnOpen();
            // Open and close use the same key and differ only in the first flag: false on open,
            // true on close.
            gameView.SetHeadsUpDisplay("StoreView", false, false, true);
        }

        public static void OnClose(BaseGame game, BaseGameView gameView, StoreView storeView)
        {
            gameView.SetHeadsUpDisplay("StoreView", true, false, true);
        }

        public static void OnModelEventSkyStoreUpdated(BaseGame game, BaseGameView gameView, StoreView storeView,
            Miraren.AdorableGarden.EventsData.ModelEventSkyStoreUpdatedData eventData)
        {
            // pass this through to tab widget
            storeView.tabWidget?.OnModelEventSkyStoreUpdated(eventData);

            UpdateAlert(game, gameView, storeView);
        }

        /// <summary>
        /// A purchase does not recompute the badges here.
        /// </summary>
        public static void OnModelEventSkyStorePurchased(BaseGame game, BaseGameView gameView, StoreView storeView,
            Miraren.AdorableGarden.EventsData.ModelEventSkyStorePurchasedData eventData)
        {
            // pass this through to tab widget
            storeView.tabWidget?.OnModelEventSkyStorePurchased(eventData);
        }

		/// <summary>
		/// Tab badges are indexed through StoreTabWidgetExt.OfferTypeToTabIndex, so tabAlerts must
		/// follow the tab order.
		/// </summary>
		private static void UpdateAlert(BaseGame game, BaseGameView gameView, StoreView storeView)
		{
			// no data yet - clear alerts and skip
			if (game.storeManager.skyStoreData == null)
			{
				// With no store data, every badge is removed.
				foreach (UIAnchor alert in storeView.tabAlerts)
				{
					alert?.Unload();
				}
				return;
			}

			foreach (var tab in Miraren.Util.EnumUtil.GetValues<SkySpecialOfferType>())
            {
                if (tab != SkySpecialOfferType.None)
                {
                    // While the decoration tab is locked, its badge is neither added nor removed.
                    if (tab != SkySpecialOfferType.Decoration || game.houseManager.completedHouseCount.Count > 0)
                    {
                        bool hasAlert = false;
                        var setCollections = game.storeManager.skyStoreData.GetOffersByType(tab);
                        if (setCollections != null)
                        {
                            foreach (var offerSetList in setCollections)
                            {
                                // The break on a found alert only leaves the offer loop, so these
                                // checks stop the outer loops as well.
                                if (hasAlert)
                                {
                                    break;
                                }

                                if (offerSetList != null)
                                {
                                    foreach (var offerSet in offerSetList)
                                    {
                                        if (hasAlert)
                                        {
                                            break;
                                        }
                                        
                                        // Check free cost and alt cost store alert
                                        foreach (var offer in offerSet.offers)
                                        {
                                            if (offer == null)
                                            {
                                                continue;
                                            }
                                            // Check cost
                                            if (offer.cost?.specType == Miraren.AdorableGarden.Loot.SpecType.Free)
                                            {
                                                // Highlight it unless the content has expired
                                                if (offer.maxPurchaseCount <= 0 ||
                                                    offer.boughtCount < offer.maxPurchaseCount)
                                                {
                                                    // A maxPurchaseCount of 0 or less means no limit.
                                                    // With a limit of 3, bought 2 still alerts and
                                                    // bought 3 does not.
                                                    hasAlert = true;
                                                    break;
                                                }
                                            }
                                            // Check alt cost
                                            if (offer.altCost != null && Miraren.AdorableGarden.Loot.SpecType._FIRST_HOURLY_COST <= offer.altCost.specType && offer.altCost.specType <= Miraren.AdorableGarden.Loot.SpecType._LAST_HOURLY_COST)
                                            {
                                                // An hourly alt cost alerts only when the player
                                                // owns more than zero of it.
                                                if (game.GetPlayerOwnCount(offer.altCost) > 0.0)
                                                {
                                                    hasAlert = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        int tabIndex = StoreTabWidgetExt.OfferTypeToTabIndex(tab);
                        // AddOrRemoveChild shows the badge when hasAlert is true and removes it
                        // otherwise.
                        storeView.tabAlerts[tabIndex].AddOrRemoveChild(hasAlert);
                    }
                }
            }
        }
    }
}
