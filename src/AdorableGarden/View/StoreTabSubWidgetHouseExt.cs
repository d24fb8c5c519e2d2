/*
 * Runs the house section of the store: voucher offer cells, and a tabbed catalog of house decor
 * that can be bought through a confirmation dialog. The catalog is hidden, and its tabs left
 * unbuilt, while the daily decor shop check returns true. Model events update this section in
 * different ways. Owned-count changes mark decor types dirty, and OnUpdate later refreshes those
 * types' tabs. Voucher purchases refresh the matching cell. Catalog unlocks play a chest-opening
 * sequence in a coroutine. BuyConfirmDialog holds the one open confirmation dialog; a new click
 * replaces it and ownership changes close it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class StoreTabSubWidgetHouseExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, StoreTabSubWidgetHouse houseWidget, bool isDelayLoad)
        {
            // Without store data, nothing in the section is built, including the resource view.
            if (game.storeManager.skyStoreData == null)
            {
                return;
            }

            houseWidget.resourceView.Initialize(game, gameView);

            InitializeVouchers(game, gameView, houseWidget, isDelayLoad);

            bool isCatalogHidden = IsDecorCatalogHidden();

            if (houseWidget.decorCatalogRoot != null)
            {
                houseWidget.decorCatalogRoot.SetActive(!isCatalogHidden);
            }

            // Decor tabs are set up only while the catalog is shown, matching the root's
            // visibility set just above.
            if (!isCatalogHidden)
            {
                InitializeHouseDecors(game, gameView, houseWidget, isDelayLoad);
            }
        }

        public static void Refresh(BaseGame game, BaseGameView gameView, StoreTabSubWidgetHouse houseWidget)
        {
        }

        public static void OnUpdate(BaseGame game, BaseGameView gameView, StoreTabSubWidgetHouse houseWidget, float deltaTime)
        {
            // Refresh dirty decor scrollers
            foreach (var decorType in houseWidget.DirtyTypes)
            {
                OnDecorUpdated(game, gameView, houseWidget, decorType);
            }

            houseWidget.DirtyTypes.Clear();
        }

        public static Vector2 GetScreenPosByOfferId(BaseGame game, BaseGameView gameView, StoreTabSubWidgetHouse houseWidget, string offerId)
        {
            // Always the screen center, whatever the offer id.
            return new Vector2(Screen.width / 2f, Screen.height / 2f);
        }

        public static void OnModelEventSkyStoreUpdated(BaseGame game, BaseGameView gameView, StoreTabSubWidgetHouse houseWidget, ModelEventSkyStoreUpdatedData eventData)
        {
            InitializeVouchers(game, gameView, houseWidget, false);
        }

        public static void OnModelEventSkyStorePurchased(BaseGame game, BaseGameView gameView, StoreTabSubWidgetHouse houseWidget, ModelEventSkyStorePurchasedData eventData)
        {
            if (game.storeManager.skyStoreData.voucherOfferSets == null)
            {
                return;
            }

            // Refresh voucher
            foreach (var cell in houseWidget.voucherCellPool.GetActiveObjects<StoreItemCell>())
            {
                // Only the first cell whose offer id matches is refreshed.
                if (cell.Offer.id == eventData.offerId)
                {
                    cell.Refresh();
                    return;
                }
            }
        }

        public static void OnModelEventResourceUpdated(BaseGame game, BaseGameView gameView, StoreTabSubWidgetHouse houseWidget, ModelEventResourceUpdatedData eventData)
        {
        }

        public static void OnModelEventHouseDecorOwnedCountChanged(BaseGame game, BaseGameView gameView, StoreTabSubWidgetHouse houseWidget, ModelEventHouseDecorOwnedCountChangedData eventData)
        {
            var decorTemplate = HouseDecorTemplate.GetById(eventData.houseDecorTemplateId);
            if (decorTemplate != null)
            {
                // Marks the type only; the matching tab is refreshed on the next OnUpdate.
                SetDecorTypeDirty(houseWidget, decorTemplate.decorType);
            }

            // Close confirmation dialog
            if (houseWidget.BuyConfirmDialog != null)
            {
                // Buying changes ownership, so any open confirmation dialog is closed and the
                // reference dropped.
                houseWidget.BuyConfirmDialog.RequestClose();
                houseWidget.BuyConfirmDialog = null;
            }
        }

        public static void OnModelEventHouseWatchAdUnlockCountChanged(BaseGame game, BaseGameView gameView, StoreTabSubWidgetHouse houseWidget, ModelEventHouseWatchAdUnlockCountChangedData eventData)
        {
            var catalogTemplate = HouseDecorTemplate.GetById(eventData.houseDecorTemplateId);
            if (catalogTemplate != null && !IsDecorCatalogHidden())
            {
                // Tab lookup uses the decor type offset described at HouseDecorTypeToTabIndex.
                // Tabs not yet initialized are skipped, since they load fresh data when first
                // opened.
                int widgetIndex = HouseDecorTypeToTabIndex(catalogTemplate.decorType);
                var decorWidget = houseWidget.decorTabWidget.GetTabWidget(widgetIndex) as StoreHouseDecorSlotWidget;
                if (decorWidget != null && decorWidget.IsInitialized)
                {
                    decorWidget.scroller.Refresh();
                }
            }

            // Update confirmation dialog when ad complete
            if (houseWidget.BuyConfirmDialog != null)
            {
                // The cost comes from the house manager, so it can change after an ad is watched;
                // the open dialog reprices itself.
                RefreshBuyConfirmDialogCost(game, gameView, houseWidget.BuyConfirmDialog);
            }
        }

        public static void OnModelEventHouseDecorCatalogUnlocked(BaseGame game, BaseGameView gameView, StoreTabSubWidgetHouse houseWidget, ModelEventHouseDecorCatalogUnlockedData eventData)
        {
            houseWidget.StartCoroutine(PlayCatalogUnlocked(game, gameView, houseWidget, eventData));
        }

        private static IEnumerator PlayCatalogUnlocked(BaseGame game, BaseGameView gameView, StoreTabSubWidgetHouse houseWidget, ModelEventHouseDecorCatalogUnlockedData eventData)
        {
            // The chest-opening screen shows the unlocked decor as a one-item chest, followed by
            // the event's reward.
            LootChest chestForDisplay = LootChest.ChestHouseDecor(eventData.decorTemplateId, 1);
            var chestLootList = new LootChest[] { chestForDisplay, eventData.reward };
            var chestOpeningView = UIChestOpeningViewExt.PlayChestOpening(
                game,
                gameView,
                chestLootList,
                null,
                null,
                false,
                true);

            // Waits first for the opening animation and then for the view to close, before showing
            // the reward fly-up.
            while (chestOpeningView.IsPlaying)
            {
                yield return null;
            }

            while (chestOpeningView?.IsOpen == true)
            {
                yield return null;
            }

            var reward = eventData.reward;
            if (reward != null)
            {
                // The reward flies up from the screen center, and only for reward types the
                // loot-gain view supports.
                Vector2? centerPoint = new Vector2(Screen.width / 2, Screen.height / 2);
                var lootGainView = global::MetaManager.instance.view.GetSubView<LootGainSubView>();
                if (lootGainView.IsSupportFlyUp(reward.specType))
                {
                    lootGainView.FlyUpLoot(game, gameView, reward, centerPoint.Value);
                }
            }

        }

        private static void InitializeVouchers(BaseGame game, BaseGameView gameView, StoreTabSubWidgetHouse houseWidget, bool isDelayLoad)
        {
            var voucherSets = game.storeManager.skyStoreData.voucherOfferSets;
            if (voucherSets == null)
            {
                return;
            }

            // Cells are rebuilt from scratch, one per offer across all voucher sets.
            houseWidget.voucherCellPool.ReleaseAll();
            foreach (var offerSet in voucherSets)
            {
                foreach (var offer in offerSet.offers)
                {
                    var cell = houseWidget.voucherCellPool.Get<StoreItemCell>();
                    cell.Initialize(game, gameView, offer);
                    // The handler is reset before being added, so a reused pooled cell does not
                    // send several purchase requests.
                    cell.onPurchaseRequested = null;
                    cell.onPurchaseRequested += (offerId) =>
                    {
                        ViewStoreUtil.RequestOfferPurchaseWithConfirmation(game, gameView, offerId);
                    };
                }
            }
        }

        private static bool IsDecorCatalogHidden()
        {
            // The catalog counts as hidden exactly while the daily decor shop is enabled.
            return DailyDecorShopController.IsDecorShopEnabled();
        }

        private static void InitializeHouseDecors(BaseGame game, BaseGameView gameView, StoreTabSubWidgetHouse houseWidget, bool isDelayLoad)
        {
            string houseTemplateId = "CatalogHouseTemplate";
            // Only the selected tab is fully initialized now; the rest are initialized when first
            // opened through OnTabChanged.
            int selectedTabIndex = SetDefaultTab(game, gameView, houseWidget);
            var currentView = houseWidget.decorTabWidget.GetTabWidget(selectedTabIndex) as StoreHouseDecorSlotWidget;
            if (currentView != null && !currentView.IsInitialized)
            {
                currentView.Initialize(game, gameView, houseTemplateId, TabIndexToHouseDecorType(selectedTabIndex));
            }

            // Each decor type except None has one tab. Tab i holds decor type value i + 1.
            var decorTypeCount = EnumUtil.GetValueCount<HouseDecorType>() - 1; // Minus 1 to exclude None
            for (int i = 0; i < decorTypeCount; i++)
            {
                var widget = houseWidget.decorTabWidget.GetTabWidget(i) as StoreHouseDecorSlotWidget;
                if (widget != null)
                {
                    if (!widget.IsInitialized)
                    {
                        widget.PreInitialize(houseTemplateId);
                    }

                    // The click handler is reset before being added, so calling this again does
                    // not open several dialogs per click.
                    widget.onDecorClick = null;
                    widget.onDecorClick += (decorId) => {
                        OnDecorCellClick(game, gameView, houseWidget, houseTemplateId, decorId);
                    };
                }
            }
        }

        public static void OnTabChanged(BaseGame game, BaseGameView gameView, StoreTabSubWidgetHouse houseWidget, int tabIndex, bool isDisplay)
        {
            if (IsDecorCatalogHidden())
            {
                return;
            }

            var decorView = houseWidget.decorTabWidget.GetTabWidget(tabIndex) as StoreHouseDecorSlotWidget;
            if (decorView != null && !decorView.IsInitialized)
            {
                // Tabs are built lazily on first display, using the same house template id as
                // InitializeHouseDecors.
                decorView.Initialize(game, gameView, "CatalogHouseTemplate", TabIndexToHouseDecorType(tabIndex));
            }
        }

        public static int HouseDecorTypeToTabIndex(HouseDecorType decorType)
        {
            // Tab indices are enum values shifted down by one. For example, a type with value 3
            // maps to tab 2, and TabIndexToHouseDecorType maps tab 2 back to 3.
            return (int)decorType - 1;
        }

        private static HouseDecorType TabIndexToHouseDecorType(int tabIndex)
        {
            return (HouseDecorType)(tabIndex + 1);
        }

        private static HouseDecorType GetStartingDecorType(BaseGame game, BaseGameView gameView)
        {
            return HouseDecorType.Topper;
        }

        private static int SetDefaultTab(BaseGame game, BaseGameView gameView, StoreTabSubWidgetHouse houseWidget)
        {
            // A negative current index means no tab has been chosen yet, so the Topper tab is
            // selected and displayed.
            if (houseWidget.decorTabWidget.CurTabIndex < 0)
            {
                int startingTabIndex = HouseDecorTypeToTabIndex(GetStartingDecorType(game, gameView));
                houseWidget.decorTabWidget.SetTabDisplay(startingTabIndex, true);
                return startingTabIndex;
            }

            return houseWidget.decorTabWidget.CurTabIndex;
        }

        private static void SetDecorTypeDirty(StoreTabSubWidgetHouse houseWidget, HouseDecorType decorType)
        {
            houseWidget.DirtyTypes.Add(decorType);
        }

        private static void OnDecorCellClick(BaseGame game, BaseGameView gameView, StoreTabSubWidgetHouse houseWidget, string houseTemplateId, string decorId)
        {
            // Any earlier dialog is closed before the new one opens, so only one confirmation
            // dialog is tracked.
            if (houseWidget.BuyConfirmDialog != null)
            {
                houseWidget.BuyConfirmDialog.RequestClose();
            }

            var dialog = OpenBuyConfirmDialog(game, gameView, decorId, () =>
            {
                // Cost and affordability are checked again when the player accepts, not when the
                // dialog opens. If the player cannot pay, a "not enough" message naming the cost's
                // loot is shown instead of an unlock request.
                var cost = HouseDecorTemplate.GetById(decorId).GetCost(game.houseManager);
                if (game.IsHaveEnough(cost))
                {
                    gameView.ViewEventHouseDecorCatalogUnlockRequested?.Invoke(EventDataPool.instance.GetViewEventHouseDecorCatalogUnlockRequestedData(decorId));
                }
                else
                {
                    MetaManager.instance.view.GetSubView<SystemTextSubView>()?.ShowSystemText(new Localize.StringParamLoc(ScriptLocalization.Common.NotEnough, cost.GetLootName()));
                }
            });

            houseWidget.BuyConfirmDialog = dialog;
        }

        private static void OnDecorUpdated(BaseGame game, BaseGameView gameView, StoreTabSubWidgetHouse houseWidget, HouseDecorType decorType)
        {
            if (IsDecorCatalogHidden())
            {
                return;
            }

            int index = HouseDecorTypeToTabIndex(decorType);
            var widget = houseWidget.decorTabWidget.GetTabWidget(index) as StoreHouseDecorSlotWidget;
            if (widget != null)
            {
                if (widget.IsInitialized)
                {
                    widget.Refresh();
                }
            }
        }

        private static StoreBuyConfirmDialog OpenBuyConfirmDialog(BaseGame game, BaseGameView gameView, string decorTemplateId, Action acceptCallback = null)
        {
            // The dialog prefab is loaded from Resources and created inside the overlay sub-view.
            var dialogAsset = new SkyAssetPrefab(AssetLoadType.Resources, "meta/store/prefabs", "StoreBuyConfirmDialog_HouseDecor");

            OverlaySubView overlayView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var buyConfirmDialog = overlayView.Create<StoreBuyConfirmDialog>(dialogAsset);
            // BuyId must be set before the cost refresh, because the refresh looks up the decor
            // template by BuyId.
            buyConfirmDialog.BuyId = decorTemplateId;
            buyConfirmDialog.AcceptCallback = acceptCallback;
            RefreshBuyConfirmDialogCost(game, gameView, buyConfirmDialog);

            // The dialog previews the decor as a one-item chest.
            var offerItemInfo = buyConfirmDialog.offerItemInfoPool.Get<UIChestInfo>();
            var lootChest = LootChest.ChestHouseDecor(decorTemplateId, 1);
            offerItemInfo.Initialize(game, gameView, lootChest);

            overlayView.Open(buyConfirmDialog);
            return buyConfirmDialog;
        }

        private static void RefreshBuyConfirmDialogCost(BaseGame game, BaseGameView gameView, StoreBuyConfirmDialog confirmDialog)
        {
            if (confirmDialog == null)
            {
                return;
            }

            var currentHouseDecorTemplate = HouseDecorTemplate.GetById(confirmDialog.BuyId);
            if (currentHouseDecorTemplate == null)
            {
                return;
            }

            // The price is recalculated from the template against the current house manager state,
            // so repeated calls can show a changed cost.
            LootChest cost = currentHouseDecorTemplate.GetCost(game.houseManager);
            confirmDialog.buyButton.Initialize(game, gameView, cost);
        }
    }
}
