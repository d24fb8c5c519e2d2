/*
 * Drives a store overlay that has one tab per SkySpecialOfferType, where a tab's index and the
 * enum value are used interchangeably. OpenStore picks the starting tab, creates the overlay and
 * can scroll to an offer. Each tab's StoreScroller is built or refreshed on a tab change.
 * Selecting an offer becomes a purchase request, and offer sets scrolled into view are collected
 * and reported as seen on tab change or close. Model events arriving while the overlay is
 * unfocused only set IsDirty, so the next OnFocus refreshes the current tab once.
 */
using I2.Loc;
using Miraren.Loot;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class StoreOverlayController
    {
        /// <summary>
        /// Shows a toggle only for types that have offers, then picks a tab. That is pageType if it
        /// has offers, else the lowest-index type with offers, else Permanent with its toggle left
        /// hidden. If pageType comes after another active type, that type is picked first and then
        /// replaced when pageType is reached, so pageType still wins.
        /// </summary>
        public static void OnInitialize(CoreGame game, CoreGameView gameView, StoreOverlay overlay, SkySpecialOfferType pageType)
        {
            bool anyTabActive = false;
            bool anyTabActiveButZeroOffer = false;
            SkySpecialOfferType tabToSelect = SkySpecialOfferType.Permanent;

            var tabCount = overlay.tabWidget.tabBar.tabToggles.Count;
            for (int ii = 0; ii < tabCount; ii++)
            {
                // Assumes toggle order matches the enum order, since the loop index is cast
                // directly to the offer type.
                var tabType = (SkySpecialOfferType)ii;
                if (game.IsHaveStoreOffersByType(tabType)) //현재 탭에 활성화된 오퍼들이 있다.
                {
                    overlay.tabWidget.tabBar.tabToggles[ii].gameObject.SetActive(true);

                    if (pageType == tabType)
                    {
                        anyTabActive = true;
                        tabToSelect = tabType;
                    }
                    else if (!anyTabActive && !anyTabActiveButZeroOffer)
                    {
                        anyTabActiveButZeroOffer = true;
                        tabToSelect = tabType;
                    }
                }
                else //비활성화한다.
                {
                    overlay.tabWidget.tabBar.tabToggles[ii].gameObject.SetActive(false);
                }
            }

            SetTab(game, gameView, overlay, tabToSelect);
        }

        public static void OnUnload(CoreGame game, CoreGameView gameView, StoreOverlay overlay)
        {
            // Each page alert anchor is unloaded when the overlay unloads.
            foreach (UIAnchor uIAnchor in overlay.anchorPageAlerts)
            {
                uIAnchor.Unload();
            }
        }

        public static void OnFocus(CoreGame game, CoreGameView gameView, StoreOverlay overlay)
        {
            // Applies a refresh deferred by a model event that arrived while the overlay was out
            // of focus, then clears the flag so the next focus does not repeat it.
            if(overlay.IsDirty == true)
            {
                Refresh(game, gameView, overlay);
                overlay.IsDirty = false;
            }
        }

        public static void OnClose(CoreGame game, CoreGameView gameView, StoreOverlay overlay)
        {
            // Seen offer sets still collected at close are reported here, as no tab change will
            // flush them.
            MarkSeenOfferSets(game, gameView, overlay);
        }

        public static void OnUpdateFourFPS(CoreGame game, CoreGameView gameView, StoreOverlay overlay, float deltaTime)
        {
            // One alert anchor per offer type, indexed by enum value. Only Event can raise a New
            // alert and only Info an exclamation alert, so the second check just covers types
            // without a New set.
            for (int ii = 0; ii < overlay.anchorPageAlerts.Length; ii++)
            {
                SkySpecialOfferType offerType = (SkySpecialOfferType)ii;

                bool isHaveNewAlert = IsHaveNewAlertByType(game, gameView, offerType);

                if (isHaveNewAlert == false)
                {
                    isHaveNewAlert = IsHaveExclamationAlertByType(game, gameView, offerType);
                }

                // A single badge represents both alert kinds; it is added or removed every tick
                // from the combined result.
                overlay.anchorPageAlerts[ii].AddOrRemoveChild(isHaveNewAlert);
            }
        }

        public static void SetTab(CoreGame game, CoreGameView gameView, StoreOverlay overlay, SkySpecialOfferType pageType)
        {
            int tabIndex = (int)pageType;

            // Asking for the tab already shown does nothing.
            if (tabIndex != overlay.tabWidget.currentIndex)
            {
                overlay.tabWidget.SetTabDisplay(tabIndex, true);
            }
        }

        public static void OnTabChanged(CoreGame game, CoreGameView gameView, StoreOverlay overlay, int pageIndex)
        {
            // Flushes the sets seen on the previous tab before CurTabIndex moves to the new one.
            MarkSeenOfferSets(game, gameView, overlay);

            overlay.CurTabIndex = pageIndex;

            var scroller = overlay.tabWidget.GetTabWidget(pageIndex).GetComponent<StoreScroller>();
            // Each tab's scroller is built on its first visit; a later visit refreshes it, as its
            // lines unloaded when its page was hidden.
            if (scroller.IsInitialized == false)
            {
                // Removing before adding keeps exactly one subscription of the overlay's handler.
                scroller.onOfferSelected -= overlay.OnOfferSelected;
                scroller.onOfferSelected += overlay.OnOfferSelected;

                // The final argument is always true here, because this branch only runs while the
                // scroller is uninitialized.
                scroller.Initialize(game, gameView, (SkySpecialOfferType)pageIndex, scroller.IsInitialized == false);

                // Visibility reports from the scroller are routed into the overlay's SeenOfferSets
                // list through OnOfferSetVisible.
                scroller.onOfferSetVisible -= (string offerSetId) => OnOfferSetVisible(game, gameView, overlay, offerSetId);
                scroller.onOfferSetVisible += (string offerSetId) => OnOfferSetVisible(game, gameView, overlay, offerSetId);
            }
            else
            {
                // An already built tab is rebuilt from current model data rather than left as it
                // was on its last visit.
                StoreScrollerController.Refresh(game, gameView, scroller);
            }
        }

        public static void OnGeneralStoreSubManagerInitialized(CoreGame game, CoreGameView gameView, StoreOverlay overlay)
        {
            // Refresh now only if the overlay is focused; otherwise mark it dirty so OnFocus
            // refreshes later.
            if(overlay.isInFocus == true)
            {
                Refresh(game, gameView, overlay);
            }
            else
            {
                overlay.IsDirty = true;
            }
        }

        public static void OnOfferSelected(CoreGame game, CoreGameView gameView, StoreOverlay overlay, string offerId)
        {
            // Looks only in the current tab's type, so an id belonging to another type logs a
            // warning and nothing is purchased.
            SkySpecialOffer offer = game.GetStoreOfferById((SkySpecialOfferType)overlay.CurTabIndex, offerId);

            if (offer == null)
            {
                SkyDebug.LogWarning($"[{nameof(StoreOverlayController)}].{nameof(OnOfferSelected)}: Offer not found [{offerId}]");
                return;
            }

            // The purchase is sent to the view only when StoreUtil calls back, carrying whether
            // the user chose to watch an ad.
            StoreUtil.RequestOfferPurchase(game, gameView, offer, (isWatchAd) => OnPurchaseRequested(gameView, offer, isWatchAd));
        }

        public static void OnModelEventGeneralStorePurchaseDone(CoreGame game, CoreGameView gameView, StoreOverlay overlay, ModelEventGeneralStorePurchaseDoneData eventData)
        {
            // Same pattern as the sub-manager handler: refresh now if focused, otherwise defer to
            // OnFocus.
            if (overlay.isInFocus == true)
            {
                Refresh(game, gameView, overlay);
            }
            else
            {
                overlay.IsDirty = true;
            }
        }

        public static void OnModelEventPermanentOffersUpdated(CoreGame game, CoreGameView gameView, StoreOverlay overlay, ModelEventPermanentOffersUpdatedData eventData)
        {
            if (overlay.isInFocus == true)
            {
                Refresh(game, gameView, overlay);
            }
            else
            {
                overlay.IsDirty = true;
            }
        }

        //=====================================

        private static void Refresh(CoreGame game, CoreGameView gameView, StoreOverlay overlay)
        {
            // Only the visible tab is rebuilt here; other tabs rebuild through OnTabChanged when
            // they are next shown.
            var offerTypeScroller = GetScroller(overlay, (SkySpecialOfferType)overlay.CurTabIndex);
            StoreScrollerController.Refresh(game, gameView, offerTypeScroller);
        }

        /// <summary>
        /// Searches every offer type in enum order and returns the first one whose sets contain the
        /// offer. On a miss it outputs Permanent and returns false.
        /// </summary>
        private static bool FindOfferTypeById(CoreGame game, string offerId, out SkySpecialOfferType offerType)
        {
            var offerTypes = EnumUtil.GetValues<SkySpecialOfferType>();
            foreach (var tabType in offerTypes)
            {
                var offerSets = game.GetStoreOffersByType(tabType);
                foreach (var offerSet in offerSets)
                {
                    if (offerSet.FindOfferById(offerId) != null)
                    {
                        offerType = tabType;
                        return true;
                    }
                }
            }

            offerType = SkySpecialOfferType.Permanent;
            return false;
        }

        private static StoreScroller GetScroller(StoreOverlay overlay, SkySpecialOfferType offerType)
        {
            return overlay.tabWidget.GetTabWidget((int)offerType).GetComponent<StoreScroller>();
        }

        private static void OnPurchaseRequested(CoreGameView gameView, SkySpecialOffer offer, bool isWatchAd)
        {
            // A null offer sends a null id rather than throwing.
            gameView.OnViewEventGeneralStorePurchaseRequested(EventDataPool.instance.GetViewEventGeneralStorePurchaseRequestedData(offer?.id, isWatchAd));
        }

        private static bool IsHaveChest(global::LootData.Chest[] chests, SpecType specType)
        {
            // A null array, or one whose entries are all null or of another spec type, yields
            // false; null entries are skipped because the null-conditional comparison is false.
            if (chests != null)
            {
                foreach (global::LootData.Chest chest in chests)
                {
                    if (chest?.specType == specType)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static void OnOfferSetVisible(CoreGame game, CoreGameView gameView, StoreOverlay overlay, string offerSetId)
        {
            // The list is created lazily and duplicates are not filtered, so a set scrolled into
            // view twice is reported twice by MarkSeenOfferSets.
            if(overlay.SeenOfferSets == null)
            {
                overlay.SeenOfferSets = new List<string>();
            }
            overlay.SeenOfferSets.Add(offerSetId);
        }

        private static void MarkSeenOfferSets(CoreGame game, CoreGameView gameView, StoreOverlay overlay)
        {
            if(overlay.SeenOfferSets != null)
            {
                foreach(string offerSetId in overlay.SeenOfferSets)
                {
                    // One seen event is sent per collected id.
                    gameView.ViewEventSpecialOfferSeen(EventDataPool.instance.GetViewEventSpecialOfferSeenData(offerSetId));
                }
                // Clearing after reporting stops the next tab change or close from sending the
                // same ids again.
                overlay.SeenOfferSets.Clear();
            }
        }

        /// <summary>
        /// Picks the starting tab in priority order: the tab containing selectOfferId; then the
        /// first New Event set; then a tab with purchasable offers, randomly or Event first; else
        /// Info. Returns null when no overlay controller instance exists or the overlay cannot be
        /// created.
        /// </summary>
        public static StoreOverlay OpenStore(CoreGame game, CoreGameView gameView, string selectOfferId = null)
        {
            SkyAssetPrefab storeAssetPrefab = CoreGameSettings.GetSettings().storeOverlayPrefab;
            StoreOverlay storeOverlay = UIOverlayController.instance?.CreateOverlay<StoreOverlay>(storeAssetPrefab);

            if (storeOverlay != null)
            {
                SkySpecialOfferType tabType = SkySpecialOfferType.Event;

                bool foundById = false;
                string selectId = selectOfferId;

                if (string.IsNullOrEmpty(selectOfferId) == false)
                {
                    SkySpecialOfferType newTabType;
                    if (FindOfferTypeById(game, selectOfferId, out newTabType))
                    {
                        tabType = newTabType;
                        foundById = true;
                    }
                }

                if (foundById == false)
                {
                    // 탭 알림이 뜨는 아이템을 먼저 강조해서 보여준다.
                    // NOTE : Permanent skipped because there can be only 1 set in Permanent tab and we don't have to scroll to first offer bc it is always in view
                    SkySpecialOfferSetBase firstNewSet = GetFirstOfferSetWithNewState(game, gameView, SkySpecialOfferType.Event);
                    if (firstNewSet != null) // NEW 아이템이 있을 경우
                    {
                        foundById = true;

                        tabType = SkySpecialOfferType.Event;
                        // Targets the first offer of the set's first row, so the set is expected
                        // to have at least one row with one offer.
                        selectId = firstNewSet.offerRows[0].offers[0].id;
                    }
                }

                if (foundById == false)
                { // 아무 강조 정보도 없음.
                    // Available means at least one offer bought fewer times than its maximum.
                    var isHaveAvailable_Event = IsHaveAvailableOffer(game, SkySpecialOfferType.Event);
                    var isHaveAvailable_Permanent = IsHaveAvailableOffer(game, SkySpecialOfferType.Permanent);

                    var showableTypes = new List<SkySpecialOfferType>();

                    if (isHaveAvailable_Event == true)
                    {
                        showableTypes.Add(SkySpecialOfferType.Event);
                    }

                    if (isHaveAvailable_Permanent == true)
                    {
                        showableTypes.Add(SkySpecialOfferType.Permanent);
                    }

                    if (showableTypes.Count <= 0)
                    {
                        // Info is the fallback when neither Event nor Permanent has anything left
                        // to buy.
                        tabType = SkySpecialOfferType.Info;
                    }
                    else
                    {

                        if (ConfigUtil.IsRandomStoreTab() == true)
                        {
                            var cafeEntranceDecorSlot = game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId);

                            var lastOfferTypeValue = cafeEntranceDecorSlot.GetDataStoreValue<string>(nameof(StoreOverlayController) + ".LastOfferType");

                            // Draws up to ten times, keeping the first draw that differs from the
                            // type stored at the last opening; the tenth draw is kept regardless.
                            // For example, with Event and Permanent both showable and "Event"
                            // stored, each draw has half a chance of Permanent. Only when all nine
                            // earlier draws repeat Event is the tenth kept whatever it is. The
                            // chosen name is written back to the cafe entrance decor slot's data
                            // store.
                            for (int ii = 0; ii < 10; ii++)
                            {
                                tabType = showableTypes[UnityEngine.Random.Range(0, showableTypes.Count)];

                                if (tabType.ToString() != lastOfferTypeValue || ii >= 9)
                                {
                                    cafeEntranceDecorSlot.SetDataStoreValue(nameof(StoreOverlayController) + ".LastOfferType", tabType.ToString());
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Without randomness Event is preferred, since it is added to the list
                            // before Permanent.
                            tabType = showableTypes[0];
                        }
                    }
                }

                storeOverlay.Initialize(game, gameView, tabType);
                storeOverlay.Open();

                // The scroll is requested only after Initialize and Open; ScrollToOfferId does
                // nothing while the scroller's OfferData is null.
                if (foundById == true)
                {
                    var selectedScroller = GetScroller(storeOverlay, tabType);
                    StoreScrollerController.ScrollToOfferId(game, selectedScroller, selectId);
                }

                return storeOverlay;
            }
            return null;
        }

        /// <summary>
        /// Opens at the first offer, across all store sets, matching the spec type, optionally only
        /// if it can be purchased. Otherwise it opens with the default tab choice.
        /// </summary>
        public static StoreOverlay OpenStoreBySpecType(CoreGame game, CoreGameView gameView, SpecType specType, bool isCanPurchaseOnly = false)
        {
            var offerSets = game.GetStoreOffers();
            if (offerSets != null)
            {
                foreach (var offerSet in offerSets)
                {
                    var offer = offerSet.FindOfferBySpecType(specType, isCanPurchaseOnly);
                    if (offer != null)
                    {
                        return OpenStore(game, gameView, offer.id);
                    }
                }
            }

            return OpenStore(game, gameView, null);
        }

        /// <summary>
        /// Shows a "not enough" floating text for the chest. For spec types other than
        /// StoryResource it also opens the store at the first matching offer, if any. StoryResource
        /// gets its own message and never opens the store. Returns null in every case, so the
        /// opened overlay is not passed back.
        /// </summary>
        public static StoreOverlay OpenStoreByChestWhenNotEnough(CoreGame game, CoreGameView gameView, LootData.Chest chest)
        {
            if (chest == null)
            {
                return null;
            }

            SkySpecialOffer targetOffer = null;
            var offerSets = game.GetStoreOffers();
            if (offerSets != null)
            {
                foreach (var offerSet in offerSets)
                {
                    targetOffer = offerSet.FindOfferBySpecType(chest.specType, false);
                    if (targetOffer != null)
                    {
                        break;
                    }
                }
            }

            if (chest.specType == SpecType.StoryResource)
            {
                UIUtil.AddFloatingText(new StringParamLoc(I2.Loc.ScriptLocalization.GameError.NotEnoughStoryResource, chest.GetLootName()));
            }
            else
            {
                UIUtil.AddFloatingText(new StringParamLoc(ScriptLocalization.Common.NotEnough, chest.GetLootName()));

                if (targetOffer != null)
                {
                    OpenStore(game, gameView, targetOffer.id);
                }
            }

            return null;
        }

        /// <summary>
        /// Handles only the first chest the player lacks, and returns null from every path.
        /// </summary>
        public static StoreOverlay OpenStoreByChestsWhenNotEnough(CoreGame game, CoreGameView gameView, IEnumerable<LootData.Chest> chests)
        {
            if (chests == null)
            {
                return null;
            }

            foreach (LootData.Chest chest in chests)
            {
                if (game.IsHaveEnough(chest) == false)
                {
                    return OpenStoreByChestWhenNotEnough(game, gameView, chest);
                }
            }

            return null;
        }

        public static bool IsHaveNewAlertByType(CoreGame game, CoreGameView gameView, SkySpecialOfferType offerType)
        {
            // True only for Event, the only type GetFirstOfferSetWithNewState checks.
            return GetFirstOfferSetWithNewState(game, gameView, offerType) != null;
        }

        public static bool IsHaveExclamationAlertByType(CoreGame game, CoreGameView gameView, SkySpecialOfferType offerType)
        {
            // Only the Info tab raises an exclamation, when any of its offers is free and
            // purchasable. The break leaves the inner foreach, and the found flag in both loop
            // conditions stops the outer loops.
            if (offerType == SkySpecialOfferType.Info)
            {
                bool found = false;
                var offerSets = game.GetStoreOffersByType(offerType);
                for (int ii = 0; ii < offerSets.Count && found == false; ii++)
                {
                    var offerSet = offerSets[ii];
                    for (int jj = 0; jj < offerSet.offerRows.Length && found == false; jj++)
                    {
                        var offers = offerSet.offerRows[jj].offers;
                        foreach (var offer in offers)
                        {
                            if (game.IsStoreOfferFreeAndCanBePurchased(offer) == true)
                            {
                                found = true;
                                break;
                            }
                        }
                    }
                }

                return found;
            }

            return false;
        }

        //====================================

        private static SkySpecialOfferSetBase GetFirstOfferSetWithNewState(CoreGame game, CoreGameView gameView, SkySpecialOfferType offerType)
        {
            // Returns the first Event set, in model order, whose state is New; other types always
            // give null.
            if (offerType == SkySpecialOfferType.Event)
            {
                var offerSets = game.GetStoreOffersByType(offerType);
                foreach (var offerSet in offerSets)
                {
                    if (offerSet.isNewState == SkySpecialOfferNewState.New)
                    {
                        return offerSet;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// True when any offer still has purchases left. For example, boughtCount 1 with
        /// maxPurchaseCount 1 is sold out. A null set list yields false.
        /// </summary>
        private static bool IsHaveAvailableOffer(CoreGame game, SkySpecialOfferType offerType)
        {
            var offerSets = game.GetStoreOffersByType(offerType);

            if (offerSets != null)
            {
                foreach (var offerSet in offerSets)
                {
                    foreach (var offerRow in offerSet.offerRows)
                    {
                        foreach (var offer in offerRow.offers)
                        {
                            if (offer.boughtCount < offer.maxPurchaseCount)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }
    }
}
