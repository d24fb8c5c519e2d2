/*
 * Runs the decor selection screen for a house request: a slot widget lists the requested decors,
 * and clicking one that is still short hides the slots and opens a buy widget for it. Buying
 * checks the cost, then raises an unlock event for the next free slot of that decor; model events
 * refresh the widgets and re-check whether the request can be completed. The description panel and
 * complete button swap visibility on that completion check. When the decor preview config flag is
 * on, opening the buy widget asks the house view for a preview and closing it removes the preview.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;
using Miraren.Util.Config;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UIHouseRequestDecorSelectViewExt
    {
        #region Lifecycle

        /// <summary>
        /// The description text comes from the template of the house built for the view's category;
        /// the slot click handler is cleared before subscribing so repeated initialization leaves
        /// one handler.
        /// </summary>
        public static void OnInitialize(HouseGame game, HouseGameView gameView, UIHouseRequestDecorSelectView decorSelectView)
        {
            var houseTemplate = HouseTemplate.GetById(game.houseManager.GetHouse(new HouseType(decorSelectView.HouseCategory)).houseTemplateId);
            decorSelectView.descText?.SetText(houseTemplate.reqDes);

            decorSelectView.slotWidget.Initialize(game, gameView, decorSelectView.HouseCategory, 0);
            decorSelectView.slotWidget.onDecorClick = null;
            decorSelectView.slotWidget.onDecorClick += decorId => OnDecorClick(game, gameView, decorSelectView, decorId);

            CheckCompletionAndUpdateUI(game, gameView, decorSelectView);
        }

        /// <summary>
        /// Creates the buy widget under its anchor on the first call and reuses it afterward,
        /// re-initializing it for the given decor each time.
        /// </summary>
        public static UIHouseDecorBuyWidget OpenBuyWidget(HouseGame game, HouseGameView gameView, UIHouseRequestDecorSelectView decorSelectView, string decorId)
        {
            if (decorSelectView.BuyWidget == null) {
                decorSelectView.BuyWidget = decorSelectView.anchorBuyWidget.AddOrGetChild<UIHouseDecorBuyWidget>();
            }

            decorSelectView.BuyWidget.Initialize(game, gameView, decorId);
            decorSelectView.BuyWidget.widget.Display();

            return decorSelectView.BuyWidget;
        }

        public static void OnHouseDecorEditEnd(HouseGame game, HouseGameView gameView, UIHouseRequestDecorSelectView decorSelectView)
        {
            // Undoes the buy step: closes the buy widget if one exists and shows the slot widget
            // that OnDecorClick hid.
            decorSelectView.BuyWidget?.Close();
            decorSelectView.slotWidget.Display();
        }

        #endregion

        #region Complete Button Click

        public static void OnCompleteButtonClick(
            HouseGame game,
            HouseGameView gameView,
            UIHouseRequestDecorSelectView decorSelectView)
        {
            // Does nothing unless the model says the house can be completed.
            if (!game.IsCanHouseComplete()) {
                return;
            }

            // With optional decors still left, the completion event is raised only from the
            // confirm dialog's callback; otherwise it is raised at once.
            if (game.IsHaveOptionalDecorLeft()) {
                SkyAssetPrefab  assetLocator = new SkyAssetPrefab(AssetLoadType.URL, "housegame/ui/prefabs", "HouseCompleteConfirmDialog");
                OverlaySubView  overlaySubView  = MetaManager.instance.view.GetSubView<OverlaySubView>();
                var dialog = overlaySubView.Create<HouseCompleteConfirmDialog>(assetLocator);
                dialog.Initialize(game, gameView, () => {
                    gameView.ViewEventHouseRequestCompleted?.Invoke(
                        EventDataPool.instance.GetViewEventHouseRequestCompletedData());
                });
                overlaySubView.Open(dialog);
            }
            else {
                gameView.ViewEventHouseRequestCompleted?.Invoke(
                    EventDataPool.instance.GetViewEventHouseRequestCompletedData());
            }
        }

        #endregion

        #region Events

        public static void OnModelEventResourceUpdated(
            HouseGame game,
            HouseGameView gameView,
            UIHouseRequestDecorSelectView decorSelectView,
            ModelEventResourceUpdatedData eventData)
        {
            decorSelectView.slotWidget.RefreshAlerts();
            decorSelectView.BuyWidget?.Refresh();
        }

        /// <summary>
        /// Events for other house types are ignored; the slots refresh, and the buy widget closes
        /// when it shows the decor just placed.
        /// </summary>
        public static void OnModelEventHouseDecorInstanceCreated(
            HouseGame game,
            HouseGameView gameView,
            UIHouseRequestDecorSelectView decorSelectView,
            ModelEventHouseDecorInstanceCreatedData eventData)
        {
            if (eventData.houseType != HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, decorSelectView.HouseCategory)) {
                return;
            }

            decorSelectView.slotWidget.Refresh();

            if (decorSelectView.BuyWidget?.DecorId == eventData.templateId) {
                decorSelectView.BuyWidget.OnCloseButtonClick();
            }

            // Placing a decor can make the request completable, so the panel and button are
            // updated here.
            CheckCompletionAndUpdateUI(game, gameView, decorSelectView);
        }

        public static void OnModelEventHouseWatchAdUnlockCountChanged(
            HouseGame game,
            HouseGameView gameView, 
            UIHouseRequestDecorSelectView decorSelectView, 
            ModelEventHouseWatchAdUnlockCountChangedData eventData)
        {
            decorSelectView.slotWidget.RefreshAlerts();
            decorSelectView.BuyWidget?.Refresh();
        }

        /// <summary>
        /// Shows the complete button and hides the description panel when completion is possible,
        /// and the reverse otherwise; either element may be missing.
        /// </summary>
        private static void CheckCompletionAndUpdateUI(HouseGame game, HouseGameView gameView, UIHouseRequestDecorSelectView decorSelectView)
        {
            bool isCanComplete = game.IsCanHouseComplete();

            if (decorSelectView.descPanel != null) {
                decorSelectView.descPanel.SetActive(!isCanComplete);
            }

            decorSelectView.completeButton?.gameObject.SetActive(isCanComplete);
        }

        #endregion

        #region Slot Widget Callback Handling

        /// <summary>
        /// Opens buying only for decors still short of the requested count: with 2 requested and 2
        /// in the house the click is ignored.
        /// </summary>
        private static void OnDecorClick(HouseGame game, HouseGameView gameView, UIHouseRequestDecorSelectView decorSelectView, string decorId)
        {
            HouseType houseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, decorSelectView.HouseCategory);

            House house = game.houseManager.GetHouse(houseType);

            HouseTemplate requestHouseTemplate = HouseTemplate.GetById(house.houseTemplateId);
            int requestDecorCount = requestHouseTemplate.GetDecorCount(decorId);

            int ownedDecorCount = house.CountHouseDecor(decorId);
            if (ownedDecorCount >= requestDecorCount) {
                return;
            }

            decorSelectView.slotWidget.Hide();

            var widget = decorSelectView.OpenBuyWidget(decorId);

            // Both callbacks are cleared before subscribing, since the buy widget is reused across
            // decors.
            widget.onBuyRequested = null;
            widget.onBuyRequested += a => OnBuyRequested(game, gameView, decorSelectView, a);

            widget.onCloseRequested = null;
            widget.onCloseRequested += () => OnBuyWidgetCloseRequested(game, gameView, decorSelectView);

            // The preview is placed at the placement point keyed by the decor id and its current
            // count; no event is raised when the house view or that point is missing.
            if (ConfigUtilExt.IsAugust2026_DecorPreview()) {
                HouseDecorTemplate houseDecorTemplate = HouseDecorTemplate.GetById(decorId);
                HouseView          houseView          = gameView.GetSubView<HouseSubView>().GetHouseView(houseType);
                if (houseView != null) {
                    string placementId = requestHouseTemplate.GetDecorPlacementId(decorId, ownedDecorCount);
                    PlacementPt pt = houseView.GetPlacementPoint(placementId);
                    if (pt != null) {
                        Vector2 position = pt.GetPositionInRoomSpace();
                        Vector2 scale    = pt.GetScale();
                        gameView.ViewEventHouseDecorPreviewCreateRequested?.Invoke(
                            EventDataPool.instance.GetViewEventHouseDecorPreviewCreateRequestedData(
                                houseType, decorId, position, scale));
                    }
                }
            }
        }

        private static void OnBuyRequested(HouseGame game, HouseGameView gameView, UIHouseRequestDecorSelectView decorSelectView, string decorId)
        {
            // The cost comes from the decor template; if the resource check fails the method
            // returns without requesting an unlock.
            LootChest lootChest = HouseDecorTemplate.GetById(decorId).GetCost(game.houseManager);
            if (!ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(game, gameView, lootChest, null)) {
                return;
            }

            HouseType houseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, decorSelectView.HouseCategory);
            // Targets the next available index of this decor in the current house.
            int targetDecorIndex = HouseViewUtil.GetNextAvailableDecorIndex(game, gameView, houseType, decorId);
            gameView.ViewEventHouseDecorUnlockRequested?.Invoke(
                EventDataPool.instance.GetViewEventHouseDecorUnlockRequestedData(
                    houseType,
                    decorId,
                    targetDecorIndex));
        }

        private static void OnBuyWidgetCloseRequested(HouseGame game, HouseGameView gameView, UIHouseRequestDecorSelectView decorSelectView)
        {
            // The preview is removed before the edit-end request is raised.
            if (ConfigUtilExt.IsAugust2026_DecorPreview()) {
                HouseType houseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, decorSelectView.HouseCategory);
                gameView.ViewEventHouseDecorPreviewRemoveRequested?.Invoke(
                    EventDataPool.instance.GetViewEventHouseDecorPreviewRemoveRequestedData(
                        houseType));
            }

            decorSelectView.onEditEndRequested?.Invoke();
        }


        #endregion

        private static HouseType GetHouseType(UIHouseRequestDecorSelectView decorSelectView)
        {
            return new HouseType(decorSelectView.HouseCategory);
        }
    }
}
