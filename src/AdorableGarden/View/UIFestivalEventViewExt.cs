/*
 * Runs the festival event overlay of a house game: the event timer, the special guest status
 * panel, the daily offer cells, and the close flow with its last-chance warning. OnOpen and
 * OnClose report the overlay's opening and closing to the current festival controller.
 * OnUpdateFourFPS refreshes both timers, and the event timer closes the overlay itself once the
 * festival end has passed. Store events rebuild or refresh offer cells, a festival change to
 * another id closes the view, and OnUnload tears down the camera, the festival house views and the
 * pools.
 */
using I2.Loc;
using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.View;
using System;

namespace Miraren.AdorableGarden.View
{
    public static class UIFestivalEventViewExt
    {
        public static void OnUnload(HouseGame game, HouseGameView gameView, UIFestivalEventView festivalView)
        {
            var cameraCtrl = (HouseCameraControl)gameView.GetSubView<CameraSubView>().cameraCtrl;
            // The overlay's camera is registered under the Special category and is removed from it
            // here.
            cameraCtrl.UnregisterCamera(HouseCategory.Special, festivalView.houseCamera);
            
            if (festivalView.HouseViews != null)
            {
                HouseSubView houseView = gameView.GetSubView<HouseSubView>();
                
                HouseType houseType = HouseType.Festival;
                // Destroys the festival house view once per HouseViews slot and raises a removed
                // event each time. The slot contents are not read; only the array length counts.
                for (int i = 0; i < festivalView.HouseViews.Length; i++)
                {
                    houseView.DestroyHouseView(houseType);
                    gameView.ViewEventHouseViewRemoved?.Invoke(EventDataPool.instance.GetViewEventHouseViewRemovedData(houseType));
                }
            }
            
            festivalView.anchorResourceList.Unload();
            festivalView.anchorHouseView.Unload();
            festivalView.decorSelectView.Unload();
            festivalView.guestUnitInfo.Unload();
            // Releasing the pool returns every offer cell built by InitializeOffers.
            festivalView.offerPool.ReleaseAll();
        }

        public static void OnUpdateFourFPS(HouseGame game, HouseGameView gameView, UIFestivalEventView festivalView)
        {
            UpdateEventTimer(game, gameView, festivalView);
            UpdateGuestTimer(game, gameView, festivalView);
        }
        
        public static void OnOpen(HouseGame game, HouseGameView gameView, UIFestivalEventView festivalView)
        {
            FestivalController controller = FestivalController.GetCurFestivalController(game);
            controller?.OnEventOverlayOpen(game);
        }
        
        public static void OnClose(HouseGame game, HouseGameView gameView, UIFestivalEventView festivalView)
        {
            FestivalController controller = FestivalController.GetCurFestivalController(game);
            controller?.OnEventOverlayClose(game);
        }
        
        public static void OnCloseButtonClick(HouseGame game, HouseGameView gameView, UIFestivalEventView festivalView)
        {
            //상점에 구매 가능한 것이 있다면 마지막 오버레이 옵션 표시
            if (festivalView.IsLastChance)
            {
                // In the last-chance state, closing is held back if anything in the daily sets can
                // still be bought, and a warning dialog is shown instead.
                bool hasPurchasableOffer = false;
                // A null daily set list counts as empty, which leads straight to RequestClose.
                SkySpecialOfferSetBase[] festDailySets = game.storeManager.skyStoreData.festDailySets ?? Array.Empty<SkySpecialOfferSetBase>();
                //Daily enough
                foreach (SkySpecialOfferSetBase festDailySet in festDailySets)
                {
                    foreach (SkySpecialOffer offer in festDailySet.offers)
                    {
                        // First pass: any offer whose cost the player can pay, regardless of how
                        // many have been bought.
                        if (game.IsHaveEnough(offer.cost))
                        {
                            hasPurchasableOffer = true;
                            break;
                        }
                    }

                    if (hasPurchasableOffer)
                    {
                        break;
                    }
                }

                if (!hasPurchasableOffer)
                {
                    // Second pass: any offer with purchases left. Unlike the HUD alert, a
                    // maxPurchaseCount of zero never counts here: 0 bought of 0 is not below 0.
                    foreach (SkySpecialOfferSetBase festDailySet in festDailySets)
                    {
                        foreach (SkySpecialOffer offer in festDailySet.offers)
                        {
                            //구매 개수가 남아 있고
                            if (offer.boughtCount < offer.maxPurchaseCount)
                            {
                                hasPurchasableOffer = true;
                                break;
                            }
                        }

                        if (hasPurchasableOffer)
                        {
                            break;
                        }
                    }
                }

                if (hasPurchasableOffer)
                {
                    FestivalController curFestivalController = FestivalController.GetCurFestivalController(game);
                    OverlaySubView overlaySub = MetaManager.instance.view.GetSubView<OverlaySubView>();
                    var dialog = overlaySub.Create<UIOverlayDialog>(curFestivalController.GetLastChanceWarningDialogPrefab());
                    // RequestClose is handed to the dialog as its second argument, and the method
                    // then returns without closing. The dialog prefab comes from the current
                    // controller.
                    dialog.Initialize(null, festivalView.RequestClose);
                    UIUnitInfo guestUnitInfo = dialog.GetComponent<UIUnitInfo>();
                    // Guest info is filled in only if the dialog prefab carries a UIUnitInfo.
                    guestUnitInfo?.Initialize(game, gameView, curFestivalController.GetFestivalSpecialGuestTemplateId());
                    overlaySub.Open(dialog);
                    return;
                }

                festivalView.RequestClose();
            }
            else
            {
                festivalView.RequestClose();
            }
        }
        
        public static void OnModelEventResourceUpdated(HouseGame game, HouseGameView gameView, UIFestivalEventView festivalView, ModelEventResourceUpdatedData eventData)
        {
        }
        
        public static void OnModelEventFestivalChanged(HouseGame game, HouseGameView gameView, UIFestivalEventView festivalView, ModelEventFestivalChangedData eventData)
        {
            // A change event carrying the same id keeps the view open.
            if (eventData.newId != festivalView.FestivalId)
            {
                festivalView.RequestClose();
            }
        }
        
        public static void OnModelEventSkyStoreUpdated(HouseGame game, HouseGameView gameView, UIFestivalEventView festivalView, ModelEventSkyStoreUpdatedData eventData)
        {
            InitializeOffers(game, gameView, festivalView);
        }
        
        public static void OnModelEventSkyStorePurchased(HouseGame game, HouseGameView gameView, UIFestivalEventView festivalView, ModelEventSkyStorePurchasedData eventData)
        {
            // Only the first cell showing the purchased offer is refreshed; if no cell shows it,
            // nothing happens.
            foreach (StoreItemCell storeItem in festivalView.offerPool.GetActiveObjects<StoreItemCell>())
            {
                if (storeItem.Offer.id == eventData.offerId)
                {
                    storeItem.Refresh();
                    break;
                }
            }
        }

        private static void CreateHouseView(HouseGame game, HouseGameView gameView, UIFestivalEventView festivalView)
        {
            // Removes the previous house before the prefab is swapped for the template at
            // CurHouseIndex.
            festivalView.anchorHouseView.RemoveChild();

            // CurHouseIndex must be a valid index both for the controller's house template ids and
            // for HouseViews, or the array access throws.
            string houseTemplateId = FestivalController
                .GetFestivalController(FestivalDef.GetById(game.festivalManager.eventId).eventType)
                .GetHouseTemplateIds()[festivalView.CurHouseIndex];
            HouseType houseType = HouseType.Festival;
            HouseTemplate houseTemplate = HouseTemplate.GetById(houseTemplateId);
            festivalView.anchorHouseView.SetPrefab(houseTemplate.viewPrefab);

            HouseView houseView = festivalView.anchorHouseView.AddOrGetChild<HouseView>();
            houseView.Initialize(game, gameView, houseTemplateId, houseType);
            festivalView.HouseViews[festivalView.CurHouseIndex] = houseView;
            // The view is cached in the house sub-view and a created event is raised, matching the
            // per-slot destroy and removed event in OnUnload.
            gameView.GetSubView<HouseSubView>().CacheHouseView(houseView);
            gameView.ViewEventHouseViewCreated?.Invoke(EventDataPool.instance.GetViewEventHouseViewCreatedData(houseType));
        }
        
        private static void InitializeOffers(HouseGame game, HouseGameView gameView, UIFestivalEventView festivalView)
        {
            SkySpecialOfferSetBase[] dailySets = game.storeManager.skyStoreData.festDailySets;
            // A null list returns before the pool is released, so cells from the previous build
            // remain.
            if (dailySets == null) return;
            
            festivalView.offerPool.ReleaseAll();
            foreach (SkySpecialOfferSetBase sobs in dailySets)
            {
                foreach (SkySpecialOffer offer in sobs.offers)
                {
                    StoreItemCell storeItem = festivalView.offerPool.Get<StoreItemCell>();
                    storeItem.Initialize(game, gameView, offer);
                    // Pooled cells are reused, so the old handler is cleared before the new one is
                    // attached. Without this, a purchase request would fire once for each earlier
                    // build.
                    storeItem.onPurchaseRequested = null;
                    // Purchases go through the confirmation flow rather than buying directly.
                    storeItem.onPurchaseRequested += offerId => { ViewStoreUtil.RequestOfferPurchaseWithConfirmation(game, gameView, offerId); };
                }
            }
        }
        
        private static void UpdateEventTimer(HouseGame game, HouseGameView gameView, UIFestivalEventView festivalView)
        {
            FestivalDef festivalDef = FestivalDef.GetById(game.festivalManager.eventId);
            // The timer is hidden while the festival is inactive and while the view is in its
            // last-chance state.
            if (!festivalDef.IsActive() || festivalView.IsLastChance)
            {
                festivalView.uiTimer.gameObject.SetActive(false);
                return;
            }

            festivalView.uiTimer.gameObject.SetActive(true);
            
            long remainingTime = festivalDef.endAt - ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            // Both values are Unix seconds. For example, endAt 1,000 at server time 1,005 gives -5
            // and closes the view, while exactly zero still shows a zero timer.
            if (remainingTime < 0L)
            {
                festivalView.RequestClose();
                return;
            }

            festivalView.uiTimer.SetTimeSpan(TimeSpan.FromSeconds(remainingTime));
        }
        
        private static void UpdateGuestTimer(HouseGame game, HouseGameView gameView, UIFestivalEventView festivalView)
        {
            FestivalDef festivalDef = FestivalDef.GetById(game.festivalManager.eventId);
            if (!festivalDef.IsActive() || festivalView.IsLastChance)
            {
                festivalView.guestTimerPanel.SetActive(false);
                return;
            }

            FestivalController festivalController = FestivalController.GetFestivalController(festivalDef.eventType);
            string guestTemplateId = festivalController.GetFestivalSpecialGuestTemplateId();
            //기본 세팅 없다면 Skip
            if (string.IsNullOrEmpty(guestTemplateId))
            {
                festivalView.guestTimerPanel.SetActive(false);
                return;
            }

            festivalView.guestTimerPanel.SetActive(true);

            //정원에서 방문 중이라면 Visiting (곧 떠난다)
            if (game.IsGardenHaveUnitByTemplateId(guestTemplateId))
            {
                // The guest panel has three states. A guest in the garden shows the visiting text;
                // a positive visit chance shows that chance; otherwise a countdown to the next
                // show time appears.
                festivalView.guestReadyPanel.SetActive(true);
                festivalView.guestReadyText.SetText(ScriptLocalization.LiveEvent_Shared.GuestVisiting);
                festivalView.guestTimer.gameObject.SetActive(false);
            }
            else
            {
                // The chance is a fraction; 0.25, for example, is shown as 25 after multiplying by
                // 100 and rounding.
                float spawnChance = festivalController.GetSpecialGuestChance(game);
                if (spawnChance > 0)
                {
                    //방문 확률 표시
                    festivalView.guestReadyPanel.SetActive(true);
                    festivalView.guestReadyText.SetText(new StringParamLoc(ScriptLocalization.LiveEvent_Shared.GuestVisitChance, MathUtil.RoundToInt(spawnChance * 100f)));
                    festivalView.guestTimer.gameObject.SetActive(false);
                }
                //쿨타임
                else
                {
                    // The next show time is in Unix seconds, and the countdown is measured against
                    // serverTimeNow.
                    DateTimeOffset guestNextShowAt = DateTimeOffset.FromUnixTimeSeconds(festivalController.GetFestivalSpecialGuestNextShowAt(game));
                    festivalView.guestReadyPanel.SetActive(false);
                    festivalView.guestTimer.gameObject.SetActive(true);
                    TimeSpan timeSpan = guestNextShowAt - ServerTimeSubManager.serverTimeNow;
                    festivalView.guestTimer.SetTimeSpan(timeSpan);
                }
            }

            //BG Color 변경
            if (festivalView.guestReadyPanel.activeSelf)
            {
                // The background colour follows whether the ready panel was activated above. The
                // visiting and chance states get the ready colour, and the countdown gets the
                // not-ready colour.
                foreach (var bg in festivalView.guestTimerBgs)
                {
                    bg.SetColor(festivalView.bgColorReady);
                }
            }
            else
            {
                foreach (var bg in festivalView.guestTimerBgs)
                {
                    bg.SetColor(festivalView.bgColorNotReady);
                }
            }
        }
        
    }
}
