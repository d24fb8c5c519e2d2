/*
 * Drives the merge event store overlay. It builds offer cells from the sky store's merge offer
 * sets into a single-item or multi-item pool and refreshes them when the merge currency changes or
 * an offer is bought. It closes the overlay when the event id changes, the event time runs out, or
 * the player closes it, and closing during the last-chance phase may first show a warning dialog.
 * A merge house view can be created into an anchor and cached on the house subview; unloading
 * destroys it, unregisters the store camera and releases both pools. Opening and closing notify
 * the active merge event controller.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using I2.Loc;
using System;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    public static class UIMergeEventStoreViewExt
    {
        public static void OnUnload(HouseGame game, HouseGameView gameView, UIMergeEventStoreView mergeView)
        {
            (gameView.GetSubView<CameraSubView>().cameraCtrl as HouseCameraControl).UnregisterCamera(HouseCategory.Merge, mergeView.houseCamera);

            // The house view is torn down only if one was created, and the removed event follows
            // DestroyHouseView, mirroring the created event that CreateHouseView sends.
            if (mergeView.HouseView != null)
            {
                HouseType type = HouseType.Merge;
                gameView.GetSubView<HouseSubView>().DestroyHouseView(type);
                gameView.ViewEventHouseViewRemoved?.Invoke(EventDataPool.instance.GetViewEventHouseViewRemovedData(type));
            }

            mergeView.anchorHouseRender.Unload();
            mergeView.anchorResourceList.Unload();
            mergeView.anchorHouseView.Unload();

            mergeView.decorSelectView.Unload();

            // Pooled offer cells are returned here so a later InitializeOffers starts from empty
            // pools.
            mergeView.offerSingleItemPool.ReleaseAll();
            mergeView.offerMultiItemPool.ReleaseAll();
        }

        public static void OnUpdateFourFPS(HouseGame game, HouseGameView gameView, UIMergeEventStoreView mergeView)
        {
            UpdateEventTimer(game, gameView, mergeView);
        }

        public static void OnOpen(HouseGame game, HouseGameView gameView, UIMergeEventStoreView mergeView)
        {
            var mergeEventController = MergeEventController.GetActiveMergeEventController(game);
            mergeEventController?.OnEventOverlayOpen(game);
        }

        public static void OnClose(HouseGame game, HouseGameView gameView, UIMergeEventStoreView mergeView)
        {
            var mergeEventController = MergeEventController.GetActiveMergeEventController(game);
            mergeEventController?.OnEventOverlayClose(game);
        }

        public static void OnCloseButtonClick(HouseGame game, HouseGameView gameView, UIMergeEventStoreView mergeView)
        {
            // Outside the last-chance phase the store simply closes. In that phase it closes at
            // once if the event house is fully decorated, or if no merge offer is affordable and
            // none has purchases left; otherwise it warns first.
            if (mergeView.IsLastChance) 
            {
                var eventDef = MergeEventDef.GetById(game.mergeEventManager.eventId);
                var mergeController = MergeEventController.GetMergeEventController(eventDef.eventType);

                // The current template id only gates this check; the template actually inspected
                // is chosen by the event definition's house index.
                if (mergeController.GetCurHouseTemplateId() != null)
                {
                    var houseTemplateIds = mergeController.GetHouseTemplateIds();
                    // Wraps the index so events outnumbering templates reuse them: house index 5
                    // with 3 templates picks template 2.
                    int houseIndex = eventDef.houseIndex % houseTemplateIds.Length;
                    var houseTemplateId = houseTemplateIds[houseIndex];
                    var houseTemplate = HouseTemplate.GetById(houseTemplateId);
                    if (houseTemplate != null)
                    {
                        bool houseIsNotFull = false;
                        // Each decorCount entry pairs a decor key with a required count; one decor
                        // owned below its count marks the house as not full.
                        for (int i = 0; i < houseTemplate.decorCount.Length; ++i) 
                        {
                            var item = houseTemplate.decorCount[i];
                            if (game.houseManager.GetHouseDecorOwnedCount(item.key) < item.value)
                            {
                                houseIsNotFull = true;
                                break;
                            }
                        }

                        if (!houseIsNotFull) 
                        {
                            mergeView.RequestClose();
                            return;
                        }
                    }
                }

                // The currency check runs first, and the purchase-count check only runs when no
                // offer is affordable; a match in either one is enough to warn.
                bool canAfford = false;
			    var offerSets = game.storeManager.skyStoreData.mergeOutfitAndSpawnerSets;
                
                //check we have enough currency
                foreach (var offerSet in offerSets)
                {
                    foreach (var offer in offerSet.offers) 
                    {
                        if (game.IsHaveEnough(offer.cost))
                        {
                            canAfford = true;
                            break;
                        }
                    }

                    if (canAfford)
                        break;
                }

                //check we have unlimited items
                if (!canAfford) 
                {
                    foreach (var offerSet in offerSets)
                    {
                        foreach (var offer in offerSet.offers)
                        {
                            // An offer counts here while its bought count is under its maximum,
                            // whatever its price.
                            if (offer.boughtCount < offer.maxPurchaseCount)
                            {
                                canAfford = true;
                                break;
                            }
                        }

                        if (canAfford)
                            break;
                    }
                }

                if (canAfford) 
                {
                    var overlayView = MetaManager.instance.view.GetSubView<OverlaySubView>();
                    var dialog = overlayView.Create<UIOverlayDialog>(mergeController.GetLastChanceWarningDialogPrefab());
                    // No first callback is passed and RequestClose is handed to the dialog, so in
                    // this case the store closes only through the warning dialog, not right away.
                    dialog.Initialize(null, mergeView.RequestClose);
                    overlayView.Open(dialog);
                }
                else
                    mergeView.RequestClose();
            }
            else
                mergeView.RequestClose();
        }

        public static void OnModelEventResourceUpdated(
            HouseGame game,
            HouseGameView gameView,
            UIMergeEventStoreView mergeView,
            ModelEventResourceUpdatedData eventData)
        {
            var eventDef = MergeEventDef.GetById(game.mergeEventManager.eventId);
            // Resource updates while the event is inactive, or with no controller for its type,
            // are ignored.
            if (!eventDef.IsActive())
                return;

            var eventController = MergeEventController.GetMergeEventController(eventDef.eventType);
            if (eventController == null)
                return;

            var currencyType = eventController.GetMergeCurrency();
            // Only changes to the event's merge currency refresh the cells; other resources leave
            // them as they are.
            if (eventData.specType == currencyType)
            {
                foreach(var storeItemCell in mergeView.offerSingleItemPool.GetActiveObjects<StoreItemCell>())
                {
                    storeItemCell?.Refresh();
                }

                foreach(var storeItemCell in mergeView.offerMultiItemPool.GetActiveObjects<StoreItemCell>())
                {
                    storeItemCell?.Refresh();
                }
            }

        }

        public static void OnModelEventMergeEventIdChanged(
            HouseGame game,
            HouseGameView gameView,
            UIMergeEventStoreView mergeView,
            ModelEventMergeEventIdChangedData eventData)
        {
            if (eventData.newId != mergeView.EventId)
            {
                mergeView.RequestClose();
            }
        }

        public static void OnModelEventSkyStoreUpdated(
            HouseGame game,
            HouseGameView gameView,
            UIMergeEventStoreView mergeView,
            ModelEventSkyStoreUpdatedData eventData)
        {
            InitializeOffers(game, gameView, mergeView);
        }

        public static void OnModelEventSkyStorePurchased(
            HouseGame game,
            HouseGameView gameView,
            UIMergeEventStoreView mergeView,
            ModelEventSkyStorePurchasedData eventData)
        {
            // At most one cell is refreshed: the single-item pool is searched first, and a match
            // there returns before the multi-item pool is scanned.
            foreach(var storeItemCell in mergeView.offerSingleItemPool.GetActiveObjects<StoreItemCell>())
            {
                if (storeItemCell.Offer.id == eventData.offerId)
                {
                    storeItemCell.Refresh();
                    return;
                }
            }

            foreach(var storeItemCell in mergeView.offerMultiItemPool.GetActiveObjects<StoreItemCell>())
            {
                if (storeItemCell.Offer.id == eventData.offerId)
                {
                    storeItemCell.Refresh();
                    break;
                }
            }
        }

        static void CreateHouseView(
            HouseGame game,
            HouseGameView gameView,
            UIMergeEventStoreView mergeView)
        {
            // Any previous child is removed before the prefab is swapped, so the anchor holds only
            // the view built from the merge house's current template.
            mergeView.anchorHouseView.RemoveChild();
            
            var houseType = HouseType.Merge;
            var house = game.houseManager.GetHouse(houseType);
            var houseTemplateId = house.houseTemplateId;
            var houseTemplate = HouseTemplate.GetById(houseTemplateId);

            mergeView.anchorHouseView.SetPrefab(houseTemplate.viewPrefab);
            var houseView = mergeView.anchorHouseView.AddOrGetChild<HouseView>();
            houseView.Initialize(game, gameView, houseTemplateId, houseType);
            mergeView.HouseView = houseView;

 
            // Cached on the house subview, whose DestroyHouseView is what OnUnload later calls for
            // the merge type.
            gameView.GetSubView<HouseSubView>().CacheHouseView(houseView);

            gameView.ViewEventHouseViewCreated?.Invoke(EventDataPool.instance.GetViewEventHouseViewCreatedData(houseType));
        }

        static void InitializeOffers(HouseGame game, HouseGameView gameView, UIMergeEventStoreView mergeView)
        {
            var offerSets = game.storeManager.skyStoreData.mergeOutfitAndSpawnerSets;
            // With no offer sets the current cells are kept; the pools are emptied only when there
            // is data to rebuild from.
            if (offerSets == null)
                return;
            mergeView.offerSingleItemPool.ReleaseAll();
            mergeView.offerMultiItemPool.ReleaseAll();
            foreach (var offerSet in offerSets) 
            {
                foreach (var offer in offerSet.offers) 
                {
                    StoreItemCell offerCell = null;
                    // Offers with more than one buy entry use the multi-item cell; a null or
                    // single-entry buy list uses the single-item cell.
                    if ((offer.buy != null && offer.buy.Length > 1)) 
                    {
                        offerCell = mergeView.offerMultiItemPool.Get<StoreItemCell>();
                    }
                    else
                    {
                        offerCell = mergeView.offerSingleItemPool.Get<StoreItemCell>();
                    }

                    offerCell.Initialize(game, gameView, offer);
                    // Pooled cells are reused, so the handler list is cleared before subscribing;
                    // otherwise one purchase request would ask for confirmation once for each
                    // earlier use of the cell.
                    offerCell.onPurchaseRequested = null;
                    offerCell.onPurchaseRequested += (offerId) => 
                    {
                        ViewStoreUtil.RequestOfferPurchaseWithConfirmation(game, gameView, offerId);
                    };
                }
            }
        }

        static void UpdateEventTimer(HouseGame game, HouseGameView gameView, UIMergeEventStoreView mergeView)
        {
            var eventDef = MergeEventDef.GetById(game.mergeEventManager.eventId);
            // The timer is hidden while the event is inactive or in last chance, and in those
            // cases the store is not closed by time.
            if (!eventDef.IsActive() || mergeView.IsLastChance) 
            {
                mergeView.uiTimer.gameObject.SetActive(false);
                return;
            }
            mergeView.uiTimer.gameObject.SetActive(true);

            // Seconds left against server UTC: endAt 1000 with server time 940 shows one minute. A
            // negative result closes the store, while exactly 0 still shows a zero timer.
            long timeLeft = eventDef.endAt - ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            if (timeLeft < 0) {
                mergeView.RequestClose();
                return;
            }
            mergeView.uiTimer.SetTimeSpan(TimeSpan.FromSeconds(timeLeft));
        }
    }
}
