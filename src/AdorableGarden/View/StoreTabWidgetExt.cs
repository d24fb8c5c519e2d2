/*
 * Drives the store tab bar, where each tab index is the offer type's value minus one, to skip
 * None. Initialize first unlocks the decoration tab once a house is completed and sets that tab's
 * label. It then picks the tab from StartOfferId, or else the first type that has a non-null
 * offer, and shows it. OnTabChanged initializes the shown sub-widget with the start offer id and
 * then clears the id, so the id is used once. Store update and purchase events go only to the
 * current tab.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util.Config;
using I2.Loc;
using echo17.EnhancedUI.Helpers;
using Miraren.Util;
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.View
{
	public static class StoreTabWidgetExt
	{
		private const string HOUSE_TAB_TERM = "House/Decor";
		private const string FREE_TAB_TERM = "Word/Free";

		public static void Initialize(BaseGame game, BaseGameView gameView, StoreTabWidget tabWidget, string offerId)
		{
			if (tabWidget == null)
			{
				SkyDebug.LogError($"[StoreTabWidget].Initialize null tab widget");
				return;
			}

			// Any entry in completedHouseCount unlocks the decoration tab.
			bool isHouseTab = game.houseManager.completedHouseCount.Count > 0;
			if (isHouseTab)
			{
				tabWidget.tabWidget.EnableTab(
					OfferTypeToTabIndex(SkySpecialOfferType.Decoration));
				tabWidget.houseTabLock.SetActive(false);
				tabWidget.houseTabText.SetActive(true);
			}
			else
			{
				tabWidget.tabWidget.DisableTab(
					OfferTypeToTabIndex(SkySpecialOfferType.Decoration));
				tabWidget.houseTabLock.SetActive(true);
				tabWidget.houseTabText.SetActive(false);
			}

			// The decoration tab's label term switches to the free term while the daily decor shop
			// is enabled.
			tabWidget.SetHouseTabTerm(DailyDecorShopController.IsDecorShopEnabled() ? FREE_TAB_TERM : HOUSE_TAB_TERM);

			// Without store data, the lock state and label are set but no tab is selected.
			if (game.storeManager.skyStoreData == null)
			{
				SkyDebug.LogWarning($"[StoreTabWidget].Initialize skyStoreData is null (store not generated yet) - skipping tab selection");
				return;
			}

			// The lookup uses tabWidget.StartOfferId. A result of None starts the fallback search
			// below.
			var offerType = game.storeManager.skyStoreData.GetOfferTypeByOfferId(tabWidget.StartOfferId);

			// no offer ID specified, go to the first tab that has some content
			if (offerType == SkySpecialOfferType.None)
			{
				// Types are tried in enum order, and the decoration type is skipped while locked.
				// Each loop stops once a type is found. If nothing is found, the type stays None
				// and the tab index becomes -1.
				foreach (var type in EnumUtil.GetValues<SkySpecialOfferType>())
				{
					// select the first tab with at least 1 offer in it
					if (offerType != SkySpecialOfferType.None)
					{
						break;
					}

					if (type != SkySpecialOfferType.Decoration || isHouseTab)
					{
						var setCollections = game.storeManager.skyStoreData.GetOffersByType(type);
						if (setCollections != null)
						{
							foreach (var offerSetList in setCollections)
							{
								if (offerType != SkySpecialOfferType.None)
								{
									break;
								}

								if (offerSetList != null)
								{
									foreach (var offerSet in offerSetList)
									{
										if (offerType != SkySpecialOfferType.None)
										{
											break;
										}

										foreach (var offer in offerSet.offers)
										{
											if (offer != null)
											{
												offerType = type;
												break;
											}
										}
									}
								}
							}
						}
					}
				}
			}

			// select tab without animation
			int tabIndex = OfferTypeToTabIndex(offerType);
			{
				// When the target tab is already current, OnTabChanged is called directly so its
				// content is still initialized; otherwise SetTabDisplay switches to it.
				if (tabWidget.tabWidget.CurTabIndex == tabIndex)
				{
					OnTabChanged(game, gameView, tabWidget, tabIndex, true);
				}
				else
				{
					tabWidget.tabWidget.SetTabDisplay(tabIndex, true);
				}
			}
		}

		public static void OnOpen(BaseGame game, BaseGameView gameView, StoreTabWidget tabWidget)
		{
			// Opening the store asks for a store update, using event data taken from the shared
			// pool.
			gameView.ViewEventSkyStoreUpdateRequested?.Invoke(Miraren.AdorableGarden.EventsData.EventDataPool.instance.GetViewEventSkyStoreUpdateRequestedData());
		}

		public static StoreTabSubWidget GetTab(BaseGame game, BaseGameView gameView, StoreTabWidget tabWidget,
			SkySpecialOfferType offerType)
		{
			var tabIndex = OfferTypeToTabIndex(offerType);
			return (tabWidget.tabWidget.GetTabWidget(tabIndex) as StoreTabSubWidget);
		}

		public static void SetTab(BaseGame game, BaseGameView gameView, StoreTabWidget tabWidget,
			SkySpecialOfferType offerType)
		{
			int tabIndex = OfferTypeToTabIndex(offerType);
			// The same rule as in Initialize: re-selecting the current tab re-initializes its
			// content directly.
			if (tabIndex != tabWidget.tabWidget.CurTabIndex)
			{
				tabWidget.tabWidget.SetTabDisplay(tabIndex, true);
			}
			else
			{
				OnTabChanged(game, gameView, tabWidget, tabIndex, true);
			}
		}

		public static void OnTabChanged(BaseGame game, BaseGameView gameView, StoreTabWidget tabWidget,
			int tabIndex, bool isDisplay)
		{
			// Hiding a tab does nothing. Only showing a tab initializes it and uses up
			// StartOfferId.
			if (isDisplay)
			{
				(tabWidget.tabWidget.GetTabWidget(tabIndex) as StoreTabSubWidget).Initialize(game, gameView,
					TabIndexToSkySpecialOfferType(tabIndex), tabWidget.StartOfferId);

				// right now, this can only happen on initialize.
				// if we want it to be specified separately, just replace this with a singleton
				tabWidget.StartOfferId = null;
			}
		}

		public static void OnModelEventSkyStoreUpdated(BaseGame game, BaseGameView gameView, StoreTabWidget tabWidget,
			Miraren.AdorableGarden.EventsData.ModelEventSkyStoreUpdatedData eventData)
		{
			// An index of -1 means no tab is selected, so the event is dropped.
			if (tabWidget.tabWidget.CurTabIndex >= 0)
			{
				(tabWidget.tabWidget.GetTabWidget(tabWidget.tabWidget.CurTabIndex) as StoreTabSubWidget)
					.OnModelEventSkyStoreUpdated(eventData);
			}
		}

		public static void OnModelEventSkyStorePurchased(BaseGame game, BaseGameView gameView, StoreTabWidget tabWidget,
			Miraren.AdorableGarden.EventsData.ModelEventSkyStorePurchasedData eventData)
		{
			if (tabWidget.tabWidget.CurTabIndex >= 0)
			{
				(tabWidget.tabWidget.GetTabWidget(tabWidget.tabWidget.CurTabIndex) as StoreTabSubWidget)
					.OnModelEventSkyStorePurchased(eventData);
			}
		}

		/// <summary>
		/// Type value 1 maps to tab 0, while None (0) maps to -1, which means no tab.
		/// </summary>
		public static int OfferTypeToTabIndex(SkySpecialOfferType offerType)
		{
			// -1 to correct for SkySpecialOfferType.None
			return (int)offerType - 1;
		}

		private static SkySpecialOfferType TabIndexToSkySpecialOfferType(int tabIndex)
		{
			// +1 to correct for SkySpecialOfferType.None
			return (SkySpecialOfferType)(tabIndex + 1);
		}
	}
}
