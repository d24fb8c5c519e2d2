/*
 * Runs the main merge-event screen. Initialize checks that the requested event is the one the
 * merge event manager is running. It logs an analytics entry the first time the event is opened,
 * then starts PlayInitialize. That coroutine keeps the view hidden behind a screen transition,
 * builds all sub-views through HandleInitialize, then reveals the view. Model events are forwarded
 * to the board view and the order scroller. A completed order also plays a coroutine that flies
 * the used items to the order cell and the rewards out of it. Offer buttons are rebuilt from
 * mergeOfferSets on store updates and on purchases of a shown offer.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Analytics;
using Miraren.SkyStore;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UIMergeEventViewExt
    {
        // Initialization.

        public static void Initialize(HouseGame game, HouseGameView gameView, UIMergeEventView mergeView, string eventId)
        {
            // IsInitialized stays false until HandleInitialize finishes. If a check below fails,
            // it stays false and no coroutine starts.
            mergeView.IsInitialized = false;

            MergeEventDef mergeEventDef = MergeEventDef.GetById(eventId);
            if (mergeEventDef == null)
            {
                SkyDebug.LogError($"[{nameof(UIMergeEventViewExt)}].{nameof(Initialize)}: No {nameof(MergeEventDef)} found for event ID [{eventId}]");
                return;
            }

            // The requested event must be the one currently held by the manager. With no manager
            // the right side is null, so a definition that has an id fails this check.
            if (mergeEventDef.id != game.mergeEventManager?.eventId)
            {
                SkyDebug.LogError($"[{nameof(UIMergeEventViewExt)}].{nameof(Initialize)}: Event ID mismatch [{mergeEventDef.id} vs {eventId}]");
                return;
            }

            // After the check above, this equals the requested id. The entry event is logged only
            // while wasEventOpened is false.
            string prevEventId = game.mergeEventManager.eventId;
            if (!string.IsNullOrEmpty(prevEventId) && !game.mergeEventManager.wasEventOpened)
            {
                SkyAnalyticsSubManager.LogCustomEvent("MergeEventEntered",
                    new KeyValuePair<string, object>("eventId", AnalyticsEventIdUtil.Normalize(prevEventId, false)));
            }

            // The rest of setup continues in a coroutine run by the view itself.
            mergeView.StartCoroutine(PlayInitialize(game, gameView, mergeView));
        }

        /// <summary>
        /// Called four times a second, and fans out to the board, the item description and the
        /// store button. StoreButton is null until HandleInitialize has run, hence the null check.
        /// </summary>
        public static void OnUpdateFourFPS(HouseGame game, HouseGameView gameView, UIMergeEventView mergeView)
        {
            UIMergeBoardViewExt.OnUpdateFourFPS(game, gameView, mergeView.boardView);
            UIMergeItemDescriptionViewExt.OnUpdateFourFPS(game, gameView, mergeView.itemDescriptionView);
            if (mergeView.StoreButton != null)
            {
                UIMergeEventStoreButtonExt.OnUpdateFourFPS(game, gameView, mergeView.StoreButton);
            }

            UpdateGardenAlert(game, gameView, mergeView);
        }

        /// <summary>
        /// storeButton and StoreButton are separate members. storeButton is unloaded and removed
        /// from the HUD. StoreButton is the child spawned under anchorStoreButton, and is unloaded
        /// with that anchor and cleared.
        /// </summary>
        public static void OnUnload(HouseGame game, HouseGameView gameView, UIMergeEventView mergeView)
        {
            mergeView.anchorScreenTransition.Unload();
            mergeView.itemDescriptionView.Unload();
            mergeView.storeButton.Unload();
            mergeView.anchorResourceList.Unload();
            mergeView.offerButtonPool.ReleaseAll();
            mergeView.queueButton.Unload();
            mergeView.orderScroller.Unload();
            mergeView.boardView.Unload();
            mergeView.anchorGardenAlert.Unload();

            if (mergeView.StoreButton != null)
            {
                mergeView.anchorStoreButton.Unload();
                mergeView.StoreButton = null;
            }

            // Without this, the button will stay on the scene even after the event ends.
            gameView.GetSubView<HeadsUpDisplaySubView>().RemoveButton(mergeView.storeButton);

            mergeView.IsInitialized = false;
        }

        /// <summary>
        /// Called only from PlayInitialize once the transition reports it is displayed. The
        /// definition is fetched again without a null check, so this relies on the validation done
        /// in Initialize.
        /// </summary>
        private static void HandleInitialize(HouseGame game, HouseGameView gameView, UIMergeEventView mergeView)
        {
            string eventId = mergeView.EventId;
            MergeEventDef mergeEventDef = MergeEventDef.GetById(eventId);

            // Energy
            ResourceViewList resourceList = mergeView.anchorResourceList.AddOrGetChild<ResourceViewList>();
            resourceList.Initialize(game, gameView);

            // Board
            mergeView.boardView.Initialize(game, gameView, game.mergeEventManager?.board, mergeView.EventId);

            // Item description
            UIMergeItemAttachmentUtil.Initialize(mergeEventDef);
            // This takes boardView.Board, so the board view must be initialized above before it.
            mergeView.itemDescriptionView.Initialize(game, gameView, mergeView.boardView.Board, mergeView.boardView);

            // Queue Button
            mergeView.queueButton.Initialize(game, gameView);

            // Orders
            mergeView.orderScroller.Initialize(game, gameView, eventId);

            // Store
            SkyAssetPrefab storeButtonPrefab = MergeEventController.GetMergeEventController(mergeEventDef.eventType).GetStoreButtonPrefab();
            // The store button prefab depends on the event type, through that type's controller.
            mergeView.anchorStoreButton.SetPrefab(storeButtonPrefab);
            mergeView.StoreButton = mergeView.anchorStoreButton.AddOrGetChild<UIMergeEventStoreButton>();
            mergeView.StoreButton.Initialize(game, gameView, eventId);
            // Assigning null drops any handler set earlier, so repeated initialization never
            // stacks click handlers. Only the local handler, which opens the event store overlay,
            // remains.
            mergeView.StoreButton.onClick = null; // Do not redirect to the store. Show the store UI here.
            mergeView.StoreButton.onClick += () => OnStoreButtonClick(game, gameView, mergeView);

            // Registers storeButton with the HUD. OnUnload removes it again.
            gameView.GetSubView<HeadsUpDisplaySubView>().AddButton(mergeView.storeButton);

            // Offer bundles
            gameView.ViewEventSkyStoreUpdateRequested?.Invoke(EventDataPool.instance.GetViewEventSkyStoreUpdateRequestedData());

            // This is the only place IsInitialized becomes true.
            mergeView.IsInitialized = true;
        }

        /// <summary>
        /// All pooled buttons are released first, so each call rebuilds the list from current store
        /// data. Missing data leaves no buttons. Only special offer sets that are not expired and
        /// have a purchasable offer count. Every offer in such a set gets a button, without an
        /// individual check on the offer.
        /// </summary>
        private static void InitializeOfferButtons(BaseGame game, BaseGameView gameView, UIMergeEventView mergeView)
        {
            mergeView.offerButtonPool.ReleaseAll();
            if (game.storeManager?.skyStoreData?.mergeOfferSets == null)
            {
                return;
            }

            foreach (var offerSet in game.storeManager.skyStoreData.mergeOfferSets)
            {
                if (!(offerSet is SkySpecialOfferSet specialOfferSet))
                {
                    continue;
                }
                // DO NOT use IsActive here.
                // Because UI resets to spawn the UIHudStoreOffer.
                if (specialOfferSet.IsExpired() ||
                    !specialOfferSet.IsHasPurchasableOffer())
                {
                    continue;
                }

                foreach (var offer in specialOfferSet.offers)
                {
                    mergeView.offerButtonPool.Get<StoreOfferHudButton>().Initialize(game, gameView, specialOfferSet, offer.id);
                }
            }
        }

        /// <summary>
        /// IsHaveGardenAlert is a delegate. When it is null the anchor is unloaded. Otherwise
        /// AddOrRemoveChild is called on every tick, without the change check the store button
        /// uses.
        /// </summary>
        private static void UpdateGardenAlert(HouseGame game, HouseGameView gameView, UIMergeEventView mergeView)
        {
            if (mergeView.anchorGardenAlert != null)
            {
                if (game.IsHaveGardenAlert != null)
                {
                    bool isAlert = game.IsHaveGardenAlert();
                    mergeView.anchorGardenAlert.AddOrRemoveChild(isAlert);
                }
                else
                {
                    mergeView.anchorGardenAlert.Unload();
                }
            }
        }

        /// <summary>
        /// Any id change closes the view, including a switch to another event. The energy dialog
        /// closes only on an empty id.
        /// </summary>
        public static void OnModelEventMergeEventIdChanged(HouseGame game, HouseGameView gameView, UIMergeEventView mergeView, ModelEventMergeEventIdChangedData eventData)
        {
            mergeView.RequestClose();
        }

        public static void OnModelEventSkyStoreUpdated(HouseGame game, HouseGameView gameView, UIMergeEventView mergeView, ModelEventSkyStoreUpdatedData eventData)
        {
            // The offer buttons are rebuilt from the updated store data.
            InitializeOfferButtons(game, gameView, mergeView);
        }

        /// <summary>
        /// The buttons are rebuilt only when the purchased offer belongs to a currently shown
        /// button, and the loop stops after the first match.
        /// </summary>
        public static void OnModelEventSkyStorePurchased(HouseGame game, HouseGameView gameView, UIMergeEventView mergeView, ModelEventSkyStorePurchasedData eventData)
        {
            if (game.storeManager?.skyStoreData?.mergeOfferSets == null)
            {
                return;
            }

            foreach (var button in mergeView.offerButtonPool.GetActiveObjects<StoreOfferHudButton>())
            {
                if (button?.OfferId == eventData.offerId)
                {
                    InitializeOfferButtons(game, gameView, mergeView);
                    return;
                }
            }
        }

        /// <summary>
        /// Order updates go to the scroller before the board. Item create, delete, spawn and status
        /// events go to the board first.
        /// </summary>
        public static void OnModelEventMergeOrdersUpdated(HouseGame game, HouseGameView gameView, UIMergeEventView mergeView, ModelEventMergeOrdersUpdatedData eventData)
        {
            UIMergeOrderScrollerExt.OnModelEventMergeOrdersUpdated(game, gameView, mergeView.orderScroller, eventData);
            UIMergeBoardViewExt.OnModelEventMergeOrdersUpdated(game, gameView, mergeView.boardView, eventData);
        }

        public static void OnModelEventMergeOrderComplete(HouseGame game, HouseGameView gameView, UIMergeEventView mergeView, ModelEventMergeOrderCompleteData eventData)
        {
            UIMergeOrderScrollerExt.OnModelEventMergeOrderComplete(game, gameView, mergeView.orderScroller, eventData);
            UIMergeBoardViewExt.OnModelEventMergeOrderComplete(game, gameView, mergeView.boardView, eventData);
            // The VFX coroutine starts after the scroller and board have handled the completion,
            // and it looks up the order cell by order id.
            mergeView.StartCoroutine(Vfx_MergeOrderComplete(game, gameView, mergeView, eventData));
        }

        public static void OnModelEventMergeCreateItem(HouseGame game, HouseGameView gameView, UIMergeEventView mergeView, ModelEventMergeCreateItemData eventData)
        {
            UIMergeBoardViewExt.OnModelEventMergeCreateItem(game, gameView, mergeView.boardView, eventData);
            UIMergeOrderScrollerExt.OnModelEventMergeCreateItem(game, gameView, mergeView.orderScroller, eventData);
        }

        public static void OnModelEventMergeDeleteItem(HouseGame game, HouseGameView gameView, UIMergeEventView mergeView, ModelEventMergeDeleteItemData eventData)
        {
            UIMergeBoardViewExt.OnModelEventMergeDeleteItem(game, gameView, mergeView.boardView, eventData);
            UIMergeOrderScrollerExt.OnModelEventMergeDeleteItem(game, gameView, mergeView.orderScroller, eventData);
        }

        public static void OnModelEventMergeSpawnItem(HouseGame game, HouseGameView gameView, UIMergeEventView mergeView, ModelEventMergeSpawnItemData eventData)
        {
            UIMergeBoardViewExt.OnModelEventMergeSpawnItem(game, gameView, mergeView.boardView, eventData);
            UIMergeOrderScrollerExt.OnModelEventMergeSpawnItem(game, gameView, mergeView.orderScroller, eventData);
        }

        public static void OnModelEventMergeItemStatusChanged(HouseGame game, HouseGameView gameView, UIMergeEventView mergeView, ModelEventMergeItemStatusChangedData eventData)
        {
            UIMergeBoardViewExt.OnModelEventMergeItemStatusChanged(game, gameView, mergeView.boardView, eventData);
            UIMergeOrderScrollerExt.OnModelEventMergeItemStatusChanged(game, gameView, mergeView.orderScroller, eventData);
        }

        public static void OnModelEventMergeOrderDetailChanged(HouseGame game, HouseGameView gameView, UIMergeEventView mergeView, ModelEventMergeOrderDetailChangedData eventData)
        {
            UIMergeOrderScrollerExt.OnModelEventMergeOrderDetailChanged(game, gameView, mergeView.orderScroller, eventData);
        }

        public static void OnModelEventMergeOrderSortingChanged(HouseGame game, HouseGameView gameView, UIMergeEventView mergeView, ModelEventMergeOrderSortingChangedData eventData)
        {
            UIMergeOrderScrollerExt.OnModelEventMergeOrderSortingChanged(game, gameView, mergeView.orderScroller, eventData);
        }

        public static void OnModelEventMergeBoardLootGain(HouseGame game, HouseGameView gameView, UIMergeEventView mergeView, ModelEventMergeBoardLootGainData eventData)
        {
            UIMergeBoardViewExt.OnModelEventMergeBoardLootGain(game, gameView, mergeView.boardView, eventData);
        }

        /// <summary>
        /// Opens the event store overlay with isLastChance false.
        /// </summary>
        private static void OnStoreButtonClick(HouseGame game, HouseGameView gameView, UIMergeEventView mergeView)
        {
            ViewMergeUtil.OpenStoreView(game, gameView, mergeView.EventId, false);
        }

        // VFX
        private static IEnumerator Vfx_MergeOrderComplete(HouseGame game, HouseGameView gameView, UIMergeEventView mergeView, ModelEventMergeOrderCompleteData eventData)
        {
            // The coroutine has two phases. First, copies of the used board items fly to the order
            // cell and are all waited on. Then each reward flies up from the order cell's screen
            // position.
            UIMergeOrderCell orderCell = UIMergeOrderScrollerExt.GetOrderCell(mergeView.orderScroller, eventData.orderId);
            Camera camera = mergeView.GetCamera();

            // Board items fly from board to order cell.
            if (eventData.usedItems != null)
            {
                // This is a pooled list, released once every flight has finished.
                List<Coroutine> flyCoroutines = ListPool<Coroutine>.Get();

                foreach (var usedItem in eventData.usedItems)
                {
                    // Each used item is a pair: Item1 is the item template id and Item2 holds the
                    // board coordinates it was taken from.
                    string itemTemplateId = usedItem.Item1;

                    // Create a dummy item as copy of the existing item.
                    UIMergeBoardItemView dummyItemView = UIMergeBoardViewExt.CreateItemDummyView(mergeView.boardView, itemTemplateId);
                    // The target is found by template id inside the completed order's cell.
                    Transform targetTransform = UIMergeOrderCellExt.GetOrderItemTransform(orderCell, itemTemplateId);

                    // If either the dummy or the target is missing, the dummy is destroyed at once
                    // and no flight starts.
                    if (dummyItemView != null && targetTransform != null)
                    {
                        // Board Item screen position
                        dummyItemView.transform.SetParent(mergeView.boardView.transform.parent, false);
                        // The board coordinates are turned into a board-local position, then a
                        // screen position, which is the flight's start point. The dummy was
                        // reparented above to the board's parent.
                        Vector2 item_boardLocalPos = UIMergeBoardViewExt.GetBoardLocalPosByCoordinates(mergeView.boardView, usedItem.Item2.x, usedItem.Item2.y);
                        Vector2 itemScreenPos = UIMergeBoardViewExt.BoardToScreenPos(mergeView.boardView, item_boardLocalPos);

                        // Fly to Target order cell item position
                        Coroutine flyCoroutine = mergeView.StartCoroutine(UIMergeBoardItemViewExt.FlyTo(dummyItemView,
                            itemScreenPos,
                            () => camera.WorldToScreenPoint(targetTransform.position),
                            () =>
                            {
                                // Each dummy removes itself when its flight completes.
                                UIMergeBoardViewExt.DestroyItemView(dummyItemView, null);
                            }));
                        flyCoroutines.Add(flyCoroutine);
                    }
                    else
                    {
                        UIMergeBoardViewExt.DestroyItemView(dummyItemView, null);
                    }
                }

                // All flights were started before this loop, so they run at the same time.
                // Yielding each in turn ends once the longest has finished.
                foreach (var coroutine in flyCoroutines)
                {
                    yield return coroutine;
                }

                ListPool<Coroutine>.Release(flyCoroutines);
            }

            // Rewards fly from order cell to game.
            LootGainSubView lootGainSubView = MetaManager.instance.view.GetSubView<LootGainSubView>();
            // The reward start position is read after the flights end.
            Vector2 orderScreenPos = camera.WorldToScreenPoint(orderCell.transform.position);
            foreach (LootChest loot in eventData.rewards)
            {
                // Loot types the loot-gain view cannot fly are logged and skipped. The other
                // rewards still fly.
                if (!lootGainSubView.IsSupportFlyUp(loot.specType))
                {
                    SkyDebug.LogError($"[{nameof(UIMergeEventViewExt)}].{nameof(Vfx_MergeOrderComplete)} Does not support fly up loot [{loot.specType}]");
                    continue;
                }

                lootGainSubView.FlyUpLoot(game, gameView, loot, orderScreenPos, null, null, false);
            }
        }

        // Wait for the loading UI to disappear and
        // when the UIMergeEventView is displayed,
        // set the camera enabled to true.
        private static IEnumerator PlayInitialize(HouseGame game, HouseGameView gameView, UIMergeEventView mergeView)
        {
            // The camera is disabled and the canvas made fully transparent, so sub-views are never
            // seen while HandleInitialize builds them.
            mergeView.eventCamera.enabled = false;
            mergeView.eventCanvasGroup.alpha = 0.0f;

            var animTransition = mergeView.anchorScreenTransition.AddOrGetChild<Animator>();
            // The coroutine waits for the animator state tagged IsDisplayed, meaning the
            // transition covers the screen.
            yield return ViewAnimUtil.WaitForAnimStateTag(animTransition, "IsDisplayed");

            HandleInitialize(game, gameView, mergeView);
            mergeView.eventCamera.enabled = true;
            mergeView.eventCanvasGroup.alpha = 1.0f;
            // Once the view is built and visible, the transition is told to hide. The anchor is
            // unloaded only after the IsHidden tag is reached.
            animTransition.SetTrigger("Hide");

            yield return ViewAnimUtil.WaitForAnimStateTag(animTransition, "IsHidden");
            mergeView.anchorScreenTransition.Unload();
        }
    }
}
