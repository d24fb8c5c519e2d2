/*
 * Opens the store overlays and drives offer purchases. The store view and the offer details view
 * are reused when already open, while confirm dialogs and offer popups are created anew on each
 * call. Purchases go out as a SkyStore purchase-requested view event. Before that,
 * CheckIsHaveEnoughAndOpenStoreIfNeeded tests the cost and the alternate cost; on failure it
 * searches the store data for an offer that sells the missing spec type, opens the store on that
 * offer and shows a not-enough message. RequestOfferPurchaseWithConfirmation buys directly when
 * the cost is NonPremium or the alternate cost is affordable, and otherwise asks through a confirm
 * dialog first.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;

namespace Miraren.AdorableGarden.View
{
    public static partial class ViewStoreUtil
    {
        /// <summary>
        /// An already open StoreView is reused, so calling this while the store is showing
        /// re-initializes that view instead of creating a second one.
        /// </summary>
        public static StoreView OpenStoreView(BaseGame game, BaseGameView gameView, string offerId = null)
        {
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var storeView = overlaySubView.GetOpenedOverlay<StoreView>();
            if (storeView == null) {
                var prefab = GetStoreViewPrefab();
                storeView = overlaySubView.Create<StoreView>(prefab);
            }

            // A store update request is raised on every open, before Initialize, whether the view
            // is new or reused.
            gameView.ViewEventSkyStoreUpdateRequested?.Invoke(EventDataPool.instance.GetViewEventSkyStoreUpdateRequestedData());

            storeView.Initialize(game, gameView, offerId);
            overlaySubView.Open(storeView);

            return storeView;
        }
        /// <summary>
        /// Follows the same flow as the overload above but passes no offer id, then selects the tab
        /// for offerType after Initialize.
        /// </summary>
        public static StoreView OpenStoreView(BaseGame game, BaseGameView gameView, SkySpecialOfferType offerType)
        {
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var storeView = overlaySubView.GetOpenedOverlay<StoreView>();
            if (storeView == null) {
                var prefab = GetStoreViewPrefab();
                storeView = overlaySubView.Create<StoreView>(prefab);
            }

            gameView.ViewEventSkyStoreUpdateRequested?.Invoke(EventDataPool.instance.GetViewEventSkyStoreUpdateRequestedData());

            storeView.Initialize(game, gameView, null);
            storeView.tabWidget.SetTab(offerType);
            overlaySubView.Open(storeView);

            return storeView;
        }

        /// <summary>
        /// Tells whether paying this cost should be confirmed. Null, NonPremium and FreeTicket
        /// costs, and costs with a drop count of zero or less, need no confirmation; anything else
        /// does, so a Jewel cost of 50 returns true.
        /// </summary>
        public static bool IsCostNeedConfirmation(LootChest cost)
        {
            if (cost == null) {
                return false;
            }

            if (cost.specType == SpecType.NonPremium || cost.specType == SpecType.FreeTicket) {
                return false;
            }

            if (cost.dropCount <= IdleNum.zero) {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Returns true only when the offer can still be bought and either its cost or alternate
        /// cost is NonPremium, or its cost needs no confirmation and the player can pay it.
        /// </summary>
        public static bool IsHaveEnoughForNonPremiumOffer(BaseGame game, SkySpecialOffer offer)
        {
            var isNonPremiumFreePurchase = false;
            // A maxPurchaseCount of zero or less is treated as no limit. Otherwise boughtCount
            // must be below the limit, so with a limit of 3 and 3 already bought the result is
            // false.
            if (offer.maxPurchaseCount <= 0 || offer.boughtCount < offer.maxPurchaseCount) {
                if (offer.cost.specType == SpecType.NonPremium || (offer.altCost != null && offer.altCost.specType == SpecType.NonPremium)) {
                    isNonPremiumFreePurchase = true;
                } else if (!ViewStoreUtil.IsCostNeedConfirmation(offer.cost) && game.IsHaveEnough(offer.cost)) {
                    isNonPremiumFreePurchase = true;
                }
            }

            return isNonPremiumFreePurchase;
        }
        public static StoreBuyConfirmDialog OpenBuyConfirmDialog(BaseGame game, BaseGameView gameView, string offerId, System.Action acceptCallback = null)
        {
            // Returns null without opening anything when store data is missing or the id matches
            // no offer.
            var offerData = game.storeManager.skyStoreData?.GetOfferById(offerId);
            if (offerData == null) {
                return null;
            }

            var storeBuyConfirmDialogPrefab = new SkyAssetPrefab(AssetLoadType.Resources, "meta/store/prefabs", "StoreBuyConfirmDialog");
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            // A new dialog is created on each call; it is not looked up among open overlays.
            var storeBuyConfirmDialog = overlaySubView.Create<StoreBuyConfirmDialog>(storeBuyConfirmDialogPrefab);
            storeBuyConfirmDialog.BuyId = offerId;
            storeBuyConfirmDialog.AcceptCallback = acceptCallback;
            storeBuyConfirmDialog.buyButton.Initialize(game, gameView, offerData.cost, offerData.altCost);

            // One pooled UIChestInfo entry is taken for each item the offer grants.
            foreach (var buyData in offerData.buy) {
                storeBuyConfirmDialog.offerItemInfoPool.Get<UIChestInfo>().Initialize(game, gameView, buyData);
            }

            overlaySubView.Open(storeBuyConfirmDialog);
            return storeBuyConfirmDialog;
        }
        /// <summary>
        /// Builds the same dialog from explicit items and costs instead of from a store offer;
        /// buyId may stay null.
        /// </summary>
        public static StoreBuyConfirmDialog OpenBuyConfirmDialog(BaseGame game, BaseGameView gameView, IEnumerable<LootChest> buy, LootChest cost, LootChest altCost = null, string buyId = null, System.Action acceptCallback = null)
        {
            var storeBuyConfirmDialogPrefab = new SkyAssetPrefab(AssetLoadType.Resources, "meta/store/prefabs", "StoreBuyConfirmDialog");
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var storeBuyConfirmDialog = overlaySubView.Create<StoreBuyConfirmDialog>(storeBuyConfirmDialogPrefab);
            storeBuyConfirmDialog.BuyId = buyId;
            storeBuyConfirmDialog.AcceptCallback = acceptCallback;
            storeBuyConfirmDialog.buyButton.Initialize(game, gameView, cost, altCost);

            foreach (var buyData in buy) {
                storeBuyConfirmDialog.offerItemInfoPool.Get<UIChestInfo>().Initialize(game, gameView, buyData);
            }

            overlaySubView.Open(storeBuyConfirmDialog);
            return storeBuyConfirmDialog;
        }
        public static StoreOfferDetailsView OpenDetailsView(BaseGame game, BaseGameView gameView, SkySpecialOffer offer)
        {
            if (offer == null) {
                return null;
            }

            var prefab = GetStoreOfferDetailsViewPrefab();
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            // An already open details view is reused and re-initialized with the new offer.
            var offerView = overlaySubView.GetOpenedOverlay<StoreOfferDetailsView>();
            if (offerView == null) {
                offerView = overlaySubView.Create<StoreOfferDetailsView>(prefab);
            }
            offerView.Initialize(game, gameView, offer);
            overlaySubView.Open(offerView);

            return offerView;
        }
        public static StoreOfferPopupView OpenPopupView(BaseGame game, BaseGameView gameView, SkySpecialOffer offer, bool isLastChance)
        {
            if (offer == null) {
                return null;
            }

            // Popups depend on the offer's generator for both the prefab and the setup, so a
            // missing generator or prefab throws a UnityException instead of returning null.
            var offerGenerator = SkyOfferGenerator.GetGeneratorByOfferId(offer.id);
            if (offerGenerator == null) {
                throw new UnityException($"[ViewStoreUtil].GetGeneratorByOfferId No offer generator found: {offer.id}");
            }

            var prefab = offerGenerator.GetPopupPrefab();
            if (prefab == null) {
                throw new UnityException($"[ViewStoreUtil].GetGeneratorByOfferId No popup prefab found: {offer.id}");
            }

            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var offerView = overlaySubView.Create<StoreOfferPopupView>(prefab);
            // The view's own Initialize runs before the generator's InitializePopupView, and the
            // last-chance flag is set after both, just before the view opens.
            offerView.Initialize(game, gameView, offer);
            offerGenerator.InitializePopupView(game, gameView, offerView);
            offerView.SetIsLastChance(isLastChance);
            overlaySubView.Open(offerView);

            return offerView;
        }

        public static void RequestOfferPurchase(BaseGame game, BaseGameView gameView, string offerId, System.Action failedCallback = null)
        {
            var offerData = game.storeManager.skyStoreData.GetOfferById(offerId);
            // An unknown id logs a warning and returns without calling failedCallback.
            if (offerData == null) {
                SkyDebug.LogWarning("[ViewStoreUtil].PurchaseOffer Null offer");
                return;
            }
            
            var isEnough = CheckIsHaveEnoughAndOpenStoreIfNeeded(game, gameView, offerData.cost, offerData.altCost);

            // Only an affordable cost raises the purchase-requested event. Otherwise the store may
            // have been opened, and failedCallback runs.
            if (isEnough) {
                gameView.ViewEventSkyStorePurchaseRequested?.Invoke(EventDataPool.instance.GetViewEventSkyStorePurchaseRequestedData(offerData.id));
            } else {
                failedCallback?.Invoke();
            }
        }
        public static void RequestOfferPurchaseWithConfirmation(BaseGame game, BaseGameView gameView, string offerId)
        {
            var offerData = game.storeManager.skyStoreData?.GetOfferById(offerId);
            if (offerData == null) {
                return;
            }

            // NonPremium costs and affordable alternate costs skip the dialog. Every other case
            // asks first, even when the main cost could be paid.
            if (offerData.cost?.specType == SpecType.NonPremium || (offerData.altCost != null && game.IsHaveEnough(offerData.altCost))) {
                RequestOfferPurchase(game, gameView, offerId);
            } else {
                var confirmDialog = OpenBuyConfirmDialog(game, gameView, offerId);
                // The accept callback is replaced so that accepting closes the dialog and then
                // goes through RequestOfferPurchase, which checks funds again.
                confirmDialog.AcceptCallback = () => {
                    confirmDialog.RequestClose();
                    RequestOfferPurchase(game, gameView, offerId);
                };
            }
        }
        public static bool CheckIsHaveEnoughAndOpenStoreIfNeeded(BaseGame game, BaseGameView gameView, LootChest cost, LootChest altCost = null)
        {
            // A null cost counts as free, and either the cost or the alternate cost being
            // affordable is enough.
            if (cost == null || game.IsHaveEnough(cost) || (altCost != null && game.IsHaveEnough(altCost))) { 
                return true;
            }

            // open store if failed
            var offerId = GetOfferIdBySpecType(game, cost.specType);
            // The store opens only when some offer sells the missing spec type, but the not-enough
            // message is shown either way.
            if (!string.IsNullOrEmpty(offerId)) {
                OpenStoreView(game, gameView, offerId);
            }

            // show system text
            MetaManager.instance.view.GetSubView<SystemTextSubView>()?.ShowSystemText(new StringParamLoc(ScriptLocalization.Common.NotEnough, cost.GetLootName()));

            return false;
        }

        private static SkyAssetPrefab GetStoreViewPrefab()
        {
            // The store view and the buy confirm dialog both load from the Resources folder
            // meta/store/prefabs.
            return new SkyAssetPrefab(AssetLoadType.Resources, "meta/store/prefabs", "StoreView");
        }

        private static SkyAssetPrefab GetStoreOfferDetailsViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Resources, "meta/store/offers/prefabs", "StoreOfferDetailsView");
        }

        private static string GetOfferIdBySpecType(BaseGame game, SpecType specType)
        {
            // Jewel, Golden, MeritCandy and CookingTicket are looked for among Permanent offers
            // first; every other spec type starts with Daily.
            var offerType = SkySpecialOfferType.Daily;
            switch (specType) {
                case SpecType.Jewel:
                case SpecType.Golden:
                case SpecType.MeritCandy:
                case SpecType.CookingTicket:
                    offerType = SkySpecialOfferType.Permanent;
                    break;
                case SpecType.None:
                    offerType = SkySpecialOfferType.Daily;
                    break;
            }

            // None has no offer to buy, so it returns null before any search.
            if (specType == SpecType.None) {
                return null;
            }

            // Find in priority offer type first
            if (offerType != SkySpecialOfferType.None) {
                var offerId = FindOfferInOfferType(game, offerType, specType);
                if (!string.IsNullOrEmpty(offerId)) {
                    return offerId;
                }
            }

            // Find in other offer types
            var otherOfferTypes = EnumUtil.GetValues<SkySpecialOfferType>();
            // When the priority type has no match, the remaining types are tried in the order
            // EnumUtil returns them, skipping None and the type already searched.
            foreach (var otherOfferType in otherOfferTypes) {
                if (otherOfferType == SkySpecialOfferType.None || otherOfferType == offerType) {
                    continue;
                }

                var offerId = FindOfferInOfferType(game, otherOfferType, specType);
                if (!string.IsNullOrEmpty(offerId)) {
                    offerType = otherOfferType;
                    return offerId;
                }
            }

            return null;
        }
        /// <summary>
        /// Returns the id of the first offer of this type whose buy list contains the spec type,
        /// skipping null entries. Returns null when store data is missing or the type lists no offers.
        /// </summary>
        private static string FindOfferInOfferType(BaseGame game, SkySpecialOfferType offerType, SpecType specType)
        {
            if (offerType == SkySpecialOfferType.None || specType == SpecType.None || game.storeManager?.skyStoreData == null) {
                return null;
            }

            // A null result from GetOffersByType becomes an empty list, so the loop simply finds
            // nothing.
            var typeOffers = game.storeManager.skyStoreData.GetOffersByType(offerType) ?? new List<SkySpecialOfferSetBase[]>();
            foreach (var typeOffer in typeOffers) {
                if (typeOffer == null) {
                    continue;
                }

                // The search goes list, then set, then offer, then buy entry, so the earliest
                // offer in that order wins.
                foreach (var setBase in typeOffer) {
                    if (setBase == null) {
                        continue;
                    }

                    foreach (var offerData in setBase.offers) {
                        if (offerData == null) {
                            continue;
                        }

                        foreach (var buyData in offerData.buy) {
                            if (buyData.specType == specType) {
                                return offerData.id;
                            }
                        }
                    }
                }
            }

            return null;
        }
    }
}
