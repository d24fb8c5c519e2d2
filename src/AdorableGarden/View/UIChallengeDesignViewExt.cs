/*
 * Runs the challenge-house design screen: setting it up and tearing it down, refreshing it each
 * frame, reacting to model events, and turning player clicks into view events raised on gameView.
 * Handlers share state through fields on designView: HouseView, ChallengeDef, BuyWidget,
 * EditWidget, EditRect, IsDecorDirty and CatalogDecorReward. OnInitialize must run first, because
 * later handlers read the HouseView and ChallengeDef it stores. Model events set IsDecorDirty, and
 * OnUpdate later rebuilds the decor scroller once no buy or edit widget is showing.
 * OnHouseDecorEditStart and OnHouseDecorEditEnd open and put away the buy widget, edit widget and
 * edit rect, and both recompute the submit panel afterwards.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Analytics;
using Miraren.Audio;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UIChallengeDesignViewExt
    {
        /// <summary>
        /// Resolves the challenge house view and the active challenge definition and stores both on
        /// designView. It then logs analytics and initializes the resource list, challenge info,
        /// submit panel and decor scroller, in that order.
        /// </summary>
        public static void OnInitialize(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView)
        {
            var houseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, HouseCategory.Challenge);

            var houseSubView = gameView.GetSubView<HouseSubView>();
            var houseView = houseSubView.GetHouseView(houseType);
            designView.HouseView = houseView;

            var curEvent = HouseChallengeEventDef.GetCurActive();
            // With no active challenge event, curEvent is null, so challengeDef is null as well,
            // and that null is passed on to challengeInfo and the scroller.
            var challengeDef = curEvent?.GetHouseChallengeDef(game.houseManager.challengeHouseDefId);
            designView.ChallengeDef = challengeDef;

            var openHouseDefId = curEvent?.id;
            var openChallengeHouseDefId = game.houseManager.challengeHouseDefId;
            // Analytics is logged only when an active event supplies a non-empty id; with no
            // event, the id is null and nothing is sent.
            if (!string.IsNullOrEmpty(openHouseDefId))
            {
                SkyAnalyticsSubManager.LogCustomEvent("ChallengeDesignRoomEntered",
                    new("eventId", AnalyticsEventIdUtil.Normalize(openHouseDefId)),
                    new("challengeHouseDefId", openChallengeHouseDefId));
            }

            designView.anchorResourceList.AddOrGetChild<ResourceViewList>()
                .Initialize(game, gameView);

            designView.challengeInfo.Initialize(game, gameView, curEvent, challengeDef);
            // Runs after challengeInfo is set up. When no buy or edit widget is displayed, panel
            // visibility depends only on the decor counts.
            UpdateSubmissionStatus(game, gameView, designView);

            designView.scrollerWidget.Display();
            // The positional flags correspond to isRefreshOnly and isRefreshScrollPosition in the
            // named calls below, so this first pass is refresh-only and does not refresh the
            // scroll position.
            designView.scroller.Initialize(game, gameView, challengeDef, HouseType.Event, true, false);
            // Each callback is set to null before += so that a repeated initialization replaces
            // the handler rather than stacking a second one; each click then runs exactly one
            // handler.
            designView.scroller.onDecorClick = null;
            designView.scroller.onDecorClick += (string decorId) => { OnScrollerDecorClick(game, gameView, designView, decorId); };
            designView.scroller.onBuyDecorClick = null;
            designView.scroller.onBuyDecorClick += (string decorId) => { OnScrollerBuyDecorClick(game, gameView, designView, decorId); };
            designView.scroller.onPetClick = null;
            designView.scroller.onPetClick += (string petId) => { OnScrollerPetClick(game, gameView, designView, petId); };
        }

        /// <summary>
        /// Releases everything OnInitialize and the edit session created. The widget references are
        /// set to null so that the next edit session builds fresh children through AddOrGetChild.
        /// </summary>
        public static void OnUnload(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView)
        {
            designView.anchorResourceList.Unload();
            designView.scroller.Unload();

            // The ?? false treats a missing widget as uninitialized, so only a live buy widget is
            // closed through its own close path before its anchor is unloaded.
            if (designView.BuyWidget?.IsInitialized ?? false)
            {
                designView.BuyWidget.OnCloseButtonClick();

                designView.anchorDecorBuyWidget.Unload();
                designView.BuyWidget = null;
            }

            if (designView.EditWidget?.IsInitialized ?? false)
            {
                designView.anchorDecorEditWidget.Unload();
                designView.EditWidget = null;
            }

            // The edit rect, HouseView and ChallengeDef are cleared unconditionally, after
            // everything that might still read them.
            designView.submitRender.Unload();

            designView.anchorDecorEditRect.Unload();
            designView.EditRect = null;

            designView.HouseView = null;
            designView.ChallengeDef = null;
        }

        /// <summary>
        /// Rebuilds the decor list in a deferred way. The list is rebuilt only while the house
        /// screen is shown on the challenge category and neither widget is displayed. A blocked
        /// frame leaves IsDecorDirty set, so the rebuild happens on the first frame after the
        /// widgets hide; for example, decor bought while the buy widget is open is picked up once
        /// that widget closes.
        /// </summary>
        public static void OnUpdate(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, float deltaTime)
        {
            if (designView.IsDecorDirty && gameView.IsViewDisplayed && gameView.CurHouseCategory == HouseCategory.Challenge)
            {
                bool isBlocked = (designView.BuyWidget?.widget.IsDisplayed ?? false) || (designView.EditWidget?.widget.IsDisplayed ?? false);
                if (!isBlocked)
                {
                    // A full rebuild (isRefreshOnly false) that also refreshes the scroll
                    // position; the flag is cleared only after the rebuild.
                    designView.scroller.Initialize(game, gameView, designView.ChallengeDef, HouseType.Event, isRefreshOnly: false, isRefreshScrollPosition: true);
                    designView.IsDecorDirty = false;
                }
            }
        }

        public static void OnUpdateFourFPS(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView)
        {
        }

        /// <summary>
        /// Performs the same rebuild as OnUpdate but immediately, with no check for widgets or the
        /// category. It does not clear IsDecorDirty, so a pending flag still causes another rebuild
        /// later.
        /// </summary>
        public static void RefreshDecors(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView)
        {
            designView.scroller.Initialize(game, gameView, designView.ChallengeDef, HouseType.Event, isRefreshOnly: false, isRefreshScrollPosition: true);
        }

        /// <summary>
        /// When the view is hidden, the buy widget is closed and the edit widget is hidden and
        /// unloaded, but the references are kept, unlike in OnUnload. Later IsInitialized checks
        /// tell whether those widgets are live. The scroller is notified in both directions.
        /// </summary>
        public static void OnDisplayChanged(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, bool isDisplay)
        {
            if (isDisplay == false)
            {
                if (designView.BuyWidget?.IsInitialized ?? false)
                {
                    designView.BuyWidget.OnCloseButtonClick();
                }

                if (designView.EditWidget?.IsInitialized ?? false)
                {
                    designView.EditWidget.widget.Hide();
                    designView.EditWidget.Unload();
                }
            }

            UIChallengeDecorScrollerExt.OnDisplayChanged(designView.scroller, isDisplay);
        }

        public static void OnModelEventResourceUpdated(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, ModelEventResourceUpdatedData eventData)
        {
            // Resource changes are forwarded only to the buy widget, if one exists; otherwise this
            // does nothing.
            designView.BuyWidget?.Refresh();
        }

        public static void OnModelEventAuxChallengeHouseUpdated(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, ModelEventAuxChallengeHouseUpdatedData eventData)
        {
        }

        /// <summary>
        /// A change to the very house type this screen shows closes the screen through
        /// onCloseRequested; changes to other house types are ignored.
        /// </summary>
        public static void OnModelEventHouseChanged(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, ModelEventHouseChangedData eventData)
        {
            if (eventData.houseType == designView.HouseView?.HouseType)
            {
                RequestClose(designView);
            }
        }

        /// <summary>
        /// Clicking submit only opens a confirmation dialog built from a prefab and filled with the
        /// current event and challenge. The house is rendered and submitted only in onConfirm.
        /// </summary>
        public static void OnSubmitButtonClick(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView)
        {
            var assetPrefab = new SkyAssetPrefab(AssetLoadType.FILE, new string[] { "event/challenge/prefabs", "UIChallengeSubmitConfirmDialog" });
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var confirmDialog = overlaySubView.Create<UIOverlayDialog>(assetPrefab);

            var info = confirmDialog.GetComponent<UIChallengeInfo>();
            var curEvent = HouseChallengeEventDef.GetCurActive();
            info.Initialize(game, gameView, curEvent, designView.ChallengeDef);

            confirmDialog.Initialize(
                onConfirm: () =>
                {
                    // The house is resolved again at confirm time rather than at click time, then
                    // rendered into submitRender.
                    var curHouseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, HouseCategory.Challenge);
                    var curHouse = game.houseManager.GetHouse(curHouseType);
                    designView.submitRender.Render(game, gameView, curHouse.houseTemplateId, true, curHouse);

                    var houseTexture = designView.submitRender.GetRenderTexture();
                    // Throws a UnityException before any submit event is raised when no texture
                    // exists or when either side exceeds 512; for example, 512x512 passes and
                    // 513x512 throws.
                    if (houseTexture == null) { throw new UnityException($"[UIChallengeDesignViewExt].OnSubmitButtonClick No render texture"); }
                    if (houseTexture.width > 512 || houseTexture.height > 512)
                    {
                        throw new UnityException($"[UIChallengeDesignViewExt].OnSubmitButtonClick houseTexture size is too large: ${houseTexture.width}x${houseTexture.height}");
                    }

                    // The image is encoded to base64 and sent with the challenge house id as a
                    // submit request view event, and the render is unloaded after the request is
                    // raised.
                    string base64Data = designView.submitRender.RenderToBase64();
                    string challengeHouseDefId = designView.ChallengeDef.GetChallengeHouseId();
                    gameView.ViewEventHouseChallengeSubmitRequested?.Invoke(EventDataPool.instance.GetViewEventHouseChallengeSubmitRequestedData(challengeHouseDefId, base64Data));
                    designView.submitRender.Unload();
                },
                onCancel: CommonUtil.EmptyCallback
            );

            overlaySubView.Open(confirmDialog);
        }

        /// <summary>
        /// Closing is delegated to whoever set onCloseRequested; with no subscriber, nothing
        /// happens.
        /// </summary>
        static void RequestClose(UIChallengeDesignView designView)
        {
            designView.onCloseRequested?.Invoke();
        }

        static void UpdateRequirementStatus(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView)
        {
            designView.challengeInfo.Refresh();
        }

        /// <summary>
        /// Shows the submit panel only when neither the edit widget nor the buy widget is displayed
        /// and the decor count has reached the required count. For example, with 5 required, 4
        /// placed hides the panel, while 5 or 6 placed shows it.
        /// </summary>
        static void UpdateSubmissionStatus(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView)
        {
            bool isBlocked = (designView.EditWidget?.widget.IsDisplayed ?? false) || (designView.BuyWidget?.widget.IsDisplayed ?? false);
            if (isBlocked)
            {
                designView.submitPanel.SetActive(false);
            }
            else
            {
                var houseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, HouseCategory.Challenge);
                var house = game.houseManager.GetHouse(houseType);

                ViewChallengeUtil.GetRequiredDecorCount(designView.ChallengeDef, house, out int decorCount, out int requiredDecorCount);

                bool isAllDecorsBeingUsed = decorCount >= requiredDecorCount;
                designView.submitPanel.SetActive(isAllDecorsBeingUsed);
            }
        }

        /// <summary>
        /// Flags the list for rebuild without any category check, unlike the used-count handler
        /// below.
        /// </summary>
        public static void OnModelEventHouseDecorOwnedCountChanged(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, ModelEventHouseDecorOwnedCountChangedData eventData)
        {
            designView.IsDecorDirty = true;
        }

        /// <summary>
        /// Events for houses in other categories are ignored. A change in used count also refreshes
        /// the requirements and the submit panel immediately, not just the list.
        /// </summary>
        public static void OnModelEventHouseDecorUsedCountChanged(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, ModelEventHouseDecorUsedCountChangedData eventData)
        {
            if (eventData.houseType.category != designView.HouseCategory) { return; }

            designView.IsDecorDirty = true;
            UpdateRequirementStatus(game, gameView, designView);
            UpdateSubmissionStatus(game, gameView, designView);
        }

        /// <summary>
        /// Takes one of two paths. While CatalogDecorReward is set (only around the create request
        /// in OnModelEventHouseDecorCatalogUnlocked), the reward flies up from the new decor.
        /// Otherwise, a movable decor owned by the player goes straight into editing.
        /// </summary>
        public static void OnModelEventHouseDecorInstanceCreated(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, ModelEventHouseDecorInstanceCreatedData eventData)
        {
            if (eventData.houseType.category != designView.HouseCategory) { return; }

            designView.IsDecorDirty = true;
            var houseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, HouseCategory.Challenge);

            if (designView.CatalogDecorReward != null)
            {
                var decorContainer = designView.HouseView.GetDecorSprite(eventData.instanceId);
                var cam = HouseViewUtil.GetHouseCamera(gameView, houseType);
                // With no house camera, the screen position falls back to Vector3.zero, so the
                // loot flies from the screen origin.
                var screenPos = cam?.WorldToScreenPoint(decorContainer.transform.position) ?? Vector3.zero;
                MetaManager.instance.view.GetSubView<LootGainSubView>().FlyUpLoot(game, gameView, designView.CatalogDecorReward, new Vector2(screenPos.x, screenPos.y));
                AudioUtil.StopSound("SFX_HeartLevelUp");
                AudioUtil.PlaySound("SFX_RewardGain");
            }
            else
            {
                if (HouseViewUtil.IsCanMoveDecor(HouseDecorTemplate.GetById(eventData.templateId).decorType))
                {
                    var house = game.houseManager.GetHouse(houseType);
                    var decor = house.GetHouseDecor(eventData.instanceId);
                    // A decor that cannot be found counts as not player-owned, so no edit starts
                    // for it.
                    if (decor?.isPlayerOwned ?? false)
                    {
                        designView.RequestEditStart(eventData.instanceId);
                    }
                }
            }
        }

        public static void OnModelEventHouseDecorInstanceRemoved(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, ModelEventHouseDecorInstanceRemovedData eventData)
        {
            if (eventData.houseType.category != designView.HouseCategory) { return; }
            designView.IsDecorDirty = true;
        }

        public static void OnModelEventHouseDecorInstanceMoved(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, ModelEventHouseDecorInstanceMovedData eventData)
        {
        }

        /// <summary>
        /// A new preview starts an edit session with no instance id, and the requirement and submit
        /// states are refreshed.
        /// </summary>
        public static void OnModelEventHouseDecorPreviewCreated(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, ModelEventHouseDecorPreviewCreatedData eventData)
        {
            if (eventData.houseType.category != designView.HouseCategory) { return; }
            designView.RequestEditStart();

            UpdateRequirementStatus(game, gameView, designView);
            UpdateSubmissionStatus(game, gameView, designView);
        }

        /// <summary>
        /// After a preview is removed, the statuses are refreshed. For a wall or floor preview, the
        /// first existing sprite of that type is reactivated; RequestCreateDecorInstanceFromPreview
        /// deactivates such a sprite for wall types.
        /// </summary>
        public static void OnModelEventHouseDecorPreviewRemoved(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, ModelEventHouseDecorPreviewRemovedData eventData)
        {
            if (eventData.houseType.category != designView.HouseCategory) { return; }

            UpdateRequirementStatus(game, gameView, designView);
            UpdateSubmissionStatus(game, gameView, designView);

            var curTemplate = HouseDecorTemplate.GetById(eventData.decorTemplateId);
            if (HouseViewUtil.IsWallOrFloor(curTemplate.decorType))
            {
                var decorContainer = designView.HouseView.GetFirstDecorSpriteByType(curTemplate.decorType);
                if (decorContainer != null)
                {
                    decorContainer.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Redraws the edit rect around the flipped instance so it matches the new orientation.
        /// Nothing happens when no edit rect has been created yet or the event is for another
        /// category.
        /// </summary>
        public static void OnModelEventHouseItemFlipped(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, HouseType houseType, long decorInstanceId)
        {
            if (houseType.category != designView.HouseCategory) { return; }
            if (designView.EditRect == null) { return; }
            UIHouseDecorEditRectExt.Display(game, gameView, designView.EditRect, houseType, decorInstanceId);
        }

        /// <summary>
        /// Acts only while the screen shows the challenge category. CatalogDecorReward is set just
        /// for the duration of the create request, so an instance-created event raised during that
        /// call plays the reward fly-up instead of starting an edit. The reward is cleared right
        /// afterwards, and the buy widget is then closed.
        /// </summary>
        public static void OnModelEventHouseDecorCatalogUnlocked(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, ModelEventHouseDecorCatalogUnlockedData eventData)
        {
            if (gameView.IsViewDisplayed == false || gameView.CurHouseCategory != HouseCategory.Challenge) { return; }

            designView.IsDecorDirty = true;

            designView.CatalogDecorReward = eventData.reward;
            RequestCreateDecorInstanceFromPreview(game, gameView, designView, eventData.decorTemplateId);
            designView.CatalogDecorReward = null;

            designView.BuyWidget?.OnCloseButtonClick();
        }

        /// <summary>
        /// Hides the scroller and opens an editor suited to the target. An instance id of 0 means
        /// the house's preview decor, which gets the buy widget; any other id gets the edit widget,
        /// whose actions are routed to UIHouseViewExt.
        /// </summary>
        public static void OnHouseDecorEditStart(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, long instanceId)
        {
            designView.scrollerWidget.Hide();

            var houseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, HouseCategory.Challenge);
            var house = game.houseManager.GetHouse(houseType);
            HouseDecor editDecor = null;

            // 0L identifies the preview, matching GetDecorSprite(0L) in
            // RequestCreateDecorInstanceFromPreview. When the house has no preview, no buy widget
            // opens and editDecor stays null.
            if (instanceId == 0L)
            {
                editDecor = house?.decorPreview;
                if (editDecor != null)
                {
                    // Widgets are created once and reused. Callbacks are reset to null before +=
                    // so that reuse never stacks handlers.
                    if (designView.BuyWidget == null)
                    {
                        designView.BuyWidget = designView.anchorDecorBuyWidget.AddOrGetChild<UIHouseDecorBuyWidget>();
                    }

                    designView.BuyWidget.Initialize(game, gameView, editDecor.templateId);
                    designView.BuyWidget.widget.Display();

                    designView.BuyWidget.onBuyRequested = null;
                    designView.BuyWidget.onBuyRequested += (string decorId) => { OnDecorBuyRequested(game, gameView, designView, decorId); };
                    designView.BuyWidget.onCloseRequested = null;
                    designView.BuyWidget.onCloseRequested += () => { OnBuyWidgetCloseRequested(game, gameView, designView); };
                }
            }
            else
            {
                // Unlike the preview branch, this branch does not null-check house.
                editDecor = house.GetHouseDecor(instanceId);
                if (designView.EditWidget == null)
                {
                    designView.EditWidget = designView.anchorDecorEditWidget.AddOrGetChild<UIHouseDecorEditWidget>();
                }

                designView.EditWidget.Initialize(game, gameView, houseType, instanceId);
                designView.EditWidget.widget.Display();

                designView.EditWidget.onMoveRequested = null;
                designView.EditWidget.onMoveRequested += (Vector2 moveDir) => { UIHouseViewExt.OnDecorLayerChangeRequested(game, gameView, designView, moveDir); };
                designView.EditWidget.onRemoveRequested = null;
                designView.EditWidget.onRemoveRequested += (long a) => { UIHouseViewExt.OnObjectRemoveRequested(game, gameView, designView, a); };
                designView.EditWidget.onFlipRequested = null;
                designView.EditWidget.onFlipRequested += (long l) => { UIHouseViewExt.OnFlipRequested(game, gameView, designView, l); };
                designView.EditWidget.onRemoveAllRequested = null;
                designView.EditWidget.onRemoveAllRequested += () => { UIHouseViewExt.OnDecorRemoveAllRequested(game, gameView, designView); };
                designView.EditWidget.onDone = null;
                // Done ignores the instance id it receives and simply ends the edit session.
                designView.EditWidget.onDone += (long n) => { designView.RequestEditEnd(); };
            }

            // The edit rect is shown for decor types that HouseViewUtil allows to move, and also
            // whenever editDecor is null.
            bool isMovable = false;
            if (editDecor != null)
            {
                if (HouseViewUtil.IsCanMoveDecor(HouseDecorTemplate.GetById(editDecor.templateId).decorType))
                {
                    isMovable = true;
                }
            }
            else
            {
                isMovable = true;
            }

            if (isMovable)
            {
                if (designView.EditRect == null)
                {
                    designView.EditRect = designView.anchorDecorEditRect.AddOrGetChild<UIHouseDecorEditRect>();
                }
                UIHouseDecorEditRectExt.Display(game, gameView, designView.EditRect, houseType, instanceId);
            }

            // Recomputed last, so the widget just displayed hides the submit panel.
            UpdateSubmissionStatus(game, gameView, designView);
        }

        /// <summary>
        /// Restores the scroller and puts away the buy widget, edit widget and edit rect while
        /// keeping their references for reuse. The submit panel is recomputed after the widgets are
        /// put away.
        /// </summary>
        public static void OnHouseDecorEditEnd(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView)
        {
            designView.scrollerWidget.Display();

            if (designView.BuyWidget != null)
            {
                designView.BuyWidget.Unload();
                designView.BuyWidget.Close();
            }

            if (designView.EditWidget?.IsInitialized ?? false)
            {
                designView.EditWidget.widget.Hide();
                designView.EditWidget.Unload();
            }

            if (designView.EditRect != null)
            {
                UIHouseDecorEditRectExt.Hide(designView.EditRect);
            }

            UpdateSubmissionStatus(game, gameView, designView);
        }

        /// <summary>
        /// Subtracting the copies the challenge template places by default from the placed count
        /// gives the player-owned copies already in the house. Another real instance is placed only
        /// while that number is below the owned count. For example, with 3 owned and 1 default, 3
        /// placed gives 2, which is below 3, so a copy is created; 4 placed gives 3, so an error is
        /// logged.
        /// </summary>
        static void OnScrollerDecorClick(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, string decorId)
        {
            var houseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, HouseCategory.Challenge);
            var house = game.houseManager.GetHouse(houseType);
            var ownedCount = game.houseManager.GetHouseDecorOwnedCount(decorId);
            var defaultChallengeCount = (HouseTemplate.GetById(house.houseTemplateId) as ChallengeHTemplate).CountDefaultChallengeDecor(decorId);
            var placedCountInHouse = house.CountHouseDecor(decorId);
            var freeOwnedCountInHouse = placedCountInHouse - defaultChallengeCount;
            if (freeOwnedCountInHouse < ownedCount)
            {
                RequestCreateDecorInstance(game, gameView, designView, decorId, false);
            }
            else
            {
                SkyDebug.LogError($"[UIChallengeDesignViewExt].OnScrollerDecorClick All copies used [{decorId}]");
            }
        }

        /// <summary>
        /// When every owned copy is already placed (placed &gt;= owned, with no default copies
        /// subtracted here), a preview is requested instead of a real instance; for example, with 0
        /// owned and 0 placed, the result is a preview.
        /// </summary>
        static void OnScrollerBuyDecorClick(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, string decorId)
        {
            var houseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, HouseCategory.Challenge);
            var house = game.houseManager.GetHouse(houseType);
            var ownedCount = game.houseManager.GetHouseDecorOwnedCount(decorId);
            if (house.CountHouseDecor(decorId) >= ownedCount)
            {
                RequestCreateDecorInstance(game, gameView, designView, decorId, true);
            }
            else
            {
                RequestCreateDecorInstance(game, gameView, designView, decorId, false);
            }
        }

        /// <summary>
        /// A pet not yet used in this category is requested as a new unit. A pet already in the
        /// house goes into editing, but only when its unit is player-owned.
        /// </summary>
        static void OnScrollerPetClick(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, string petId)
        {
            var isOnHouse = game.houseManager.GetPetUsedCount(petId, designView.HouseCategory) > 0;
            if (!isOnHouse)
            {
                RequestCreateUnitInstance(game, gameView, designView, petId);
                return;
            }

            var houseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, HouseCategory.Challenge);
            var house = game.houseManager.GetHouse(houseType);
            var unit = house.GetHouseUnitByTemplateId(petId);
            if (unit != null && (unit?.isPlayerOwned ?? false))
            {
                designView.RequestEditStart(unit.instanceId);
            }
        }

        /// <summary>
        /// Computes the cost from the decor template and raises the unlock request only when the
        /// store check returns true.
        /// </summary>
        static void OnDecorBuyRequested(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, string decorId)
        {
            var lootChest = HouseDecorTemplate.GetById(decorId).GetCost(game.houseManager);
            if (ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(game, gameView, lootChest, null))
            {
                gameView.ViewEventHouseDecorCatalogUnlockRequested?.Invoke(EventDataPool.instance.GetViewEventHouseDecorCatalogUnlockRequestedData(decorId));
            }
        }

        /// <summary>
        /// Closing the buy widget both asks the model to remove the preview and ends the edit
        /// session.
        /// </summary>
        static void OnBuyWidgetCloseRequested(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView)
        {
            var houseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, HouseCategory.Challenge);
            gameView.ViewEventHouseDecorPreviewRemoveRequested?.Invoke(EventDataPool.instance.GetViewEventHouseDecorPreviewRemoveRequestedData(houseType));
            designView.RequestEditEnd();
        }

        /// <summary>
        /// GetNewDecorRoomPosition chooses the position and its placement advice; isPreview picks
        /// the preview event or the real-instance event, and both carry the same data.
        /// </summary>
        static void RequestCreateDecorInstance(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, string decorId, bool isPreview)
        {
            var houseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, HouseCategory.Challenge);
            Vector2 position = HouseViewUtil.GetNewDecorRoomPosition(game, gameView, designView.HouseView, houseType, decorId, out var advice);
            if (isPreview)
            {
                gameView.ViewEventHouseDecorPreviewCreateRequested?.Invoke(EventDataPool.instance.GetViewEventHouseDecorPreviewCreateRequestedData(houseType, decorId, position, advice));
            }
            else
            {
                gameView.ViewEventHouseDecorInstanceCreateRequested?.Invoke(EventDataPool.instance.GetViewEventHouseDecorInstanceCreateRequestedData(houseType, decorId, position, advice));
            }
        }

        /// <summary>
        /// Places the bought decor where its preview stood by converting the preview sprite's (id
        /// 0) world position into room coordinates. Without a preview sprite, nothing is requested.
        /// </summary>
        static void RequestCreateDecorInstanceFromPreview(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, string decorId)
        {
            var houseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, HouseCategory.Challenge);
            var houseView = designView.HouseView;

            var decorContainer = houseView.GetDecorSprite(0L);
            if (decorContainer == null) { return; }

            var roomPosition = houseView.WorldToRoomPosition(decorContainer.transform.position);
            gameView.ViewEventHouseDecorInstanceCreateRequested?.Invoke(EventDataPool.instance.GetViewEventHouseDecorInstanceCreateRequestedData(houseType, decorId, roomPosition, Vector2.one));

            var decorTemplate = HouseDecorTemplate.GetById(decorId);
            // For WALL and LEFT_WALL, the first existing sprite of that type is deactivated;
            // OnModelEventHouseDecorPreviewRemoved reactivates such a sprite.
            if (decorTemplate.decorType == HouseDecorType.LEFT_WALL ||
                decorTemplate.decorType == HouseDecorType.WALL)
            {
                var wallDecorContainer = houseView.GetFirstDecorSpriteByType(decorTemplate.decorType);
                if (wallDecorContainer != null)
                {
                    wallDecorContainer.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// New units are requested at Vector2.zero with Vector2.one as advice, the same advice
        /// value RequestCreateDecorInstanceFromPreview passes.
        /// </summary>
        static void RequestCreateUnitInstance(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, string unitId)
        {
            var houseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, HouseCategory.Challenge);
            gameView.ViewEventHouseUnitInstanceCreateRequested?.Invoke(EventDataPool.instance
                .GetViewEventHouseUnitInstanceCreateRequestedData(houseType, unitId, Vector2.zero, Vector2.one));
        }

        /// <summary>
        /// Flags the list for rebuild and starts editing the entered pet, but only when the unit
        /// found by its template id is player-owned.
        /// </summary>
        public static void OnHouseModelEventUnitEntered(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, HouseModelEventUnitEnteredData eventData)
        {
            if (eventData.houseType.category != designView.HouseCategory) { return; }
            designView.IsDecorDirty = true;

            var houseType = eventData.houseType;
            var house = game.houseManager.GetHouse(houseType);
            var unit = house.GetHouseUnitByTemplateId(eventData.unit.templateId);

            if (unit != null && (unit?.isPlayerOwned ?? false))
            {
                designView.RequestEditStart(unit.instanceId);
            }
        }

        /// <summary>
        /// Any unit leaving a house in this category flags the list and ends the current edit
        /// session, whichever item it was editing.
        /// </summary>
        public static void OnHouseModelEventUnitExited(HouseGame game, HouseGameView gameView, UIChallengeDesignView designView, HouseModelEventUnitExitedData eventData)
        {
            if (eventData.houseType.category != designView.HouseCategory) { return; }
            designView.IsDecorDirty = true;
            designView.RequestEditEnd();
        }
    }
}
