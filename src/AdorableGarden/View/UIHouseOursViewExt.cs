/*
 * Drives the Ours house screen from view lifecycle calls and model events. Many model handlers
 * only set IsScrollerDirty, and OnUpdate rebuilds the scroller later, once the screen is displayed
 * on the Ours category and no edit widget is showing. A click on a scroller entry may raise a
 * create request, start editing an existing instance, or offer to switch rooms.
 * OnHouseDecorEditStart and OnHouseDecorEditEnd swap the scroller for the edit widget and edit
 * rectangle and back. Room changes go through RequestHouseIndexChange, and OnHouseIndexChanged
 * wraps the switch callback in a transition animation.
 */
using System.Collections;
using I2.Loc;
using Miraren.Localize;
using Miraren.Util;
using Miraren.View;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UIHouseOursViewExt
    {
        /// <summary>
        /// Key under which this view reports its heads-up display state to ResourcesSubView.
        /// </summary>
        private const string ViewDisplayId = "UIHouseOursView.HouseSwitched";

        /// <summary>
        /// Sets up the scroller and the room selector. A HUD state is reported under ViewDisplayId
        /// right away only when the game view is already displayed on this view's category.
        /// </summary>
        public static void OnInitialize(HouseGame game, HouseGameView gameView, UIHouseOursView uiView)
        {
            InitializeScroller(game, gameView, uiView);
            InitializeRoomSelectWidget(game, gameView, uiView);

            if (gameView.IsViewDisplayed && gameView.CurHouseCategory == uiView.HouseCategory)
            {
                gameView.GetSubView<ResourcesSubView>().OnHeadsUpDisplayChanged(ViewDisplayId, false, false, true);
            }
        }

        /// <summary>
        /// Shows the scroller widget and fills it for the current Ours room. Each callback is set
        /// to null before += so that repeated initialization leaves exactly one handler instead of
        /// stacking closures.
        /// </summary>
        private static void InitializeScroller(HouseGame game, HouseGameView gameView, UIHouseOursView uiView)
        {
            uiView.scrollerWidget.Display();
            var curCategoryHouse = gameView.GetCurHouseTypeByCategory(HouseCategory.Ours);
            var scroller = uiView.scroller;
            scroller.Initialize(game, gameView, curCategoryHouse, true, false);
            scroller.onDecorClick = null;
            scroller.onDecorClick += (decorId) =>
            {
                OnScrollerDecorClick(game, gameView, uiView, decorId);
            };
            scroller.onPetClick = null;
            scroller.onPetClick += (petId) =>
            {
                OnScrollerPetClick(game, gameView, uiView, petId);
            };
        }

        /// <summary>
        /// Reinitializes the selector and rebinds onRoomSelected. Clearing it first keeps a single
        /// handler, because this runs on initialize, on every show and on every house index change.
        /// </summary>
        private static void InitializeRoomSelectWidget(HouseGame game, HouseGameView gameView, UIHouseOursView uiView)
        {
            var selectView = uiView.roomSelectView;
            selectView.Initialize(game, gameView);
            selectView.onRoomSelected = null;
            selectView.onRoomSelected += (houseIndex) =>
            {
                OnRoomSelected(game, gameView, uiView, houseIndex);
            };
        }

        /// <summary>
        /// Unloads each child under its anchor and tolerates children that were never created. It
        /// drops the cached EditWidget and EditRect, so the next OnHouseDecorEditStart creates them
        /// again through AddOrGetChild, and it clears the pending rebuild flag.
        /// </summary>
        public static void OnUnload(HouseGame game, HouseGameView gameView, UIHouseOursView uiView)
        {
            uiView.roomSelectView?.Unload();
            uiView.anchorRoomTransition?.Unload();
            uiView.scroller?.Unload();
            uiView.anchorEditWidget?.Unload();
            uiView.EditWidget = null;
            uiView.anchorEditRect?.Unload();
            uiView.EditRect = null;
            uiView.IsScrollerDirty = false;
        }

        /// <summary>
        /// Performs the deferred scroller rebuild. The flag stays set until the game view is
        /// displayed on the Ours category, so a change made while hidden is applied on the first
        /// eligible frame.
        /// </summary>
        public static void OnUpdate(HouseGame game, HouseGameView gameView, UIHouseOursView oursView, float deltaTime)
        {
            if (oursView.IsScrollerDirty && gameView.IsViewDisplayed && gameView.CurHouseCategory == HouseCategory.Ours)
            {
                var editWidget = oursView.EditWidget;
                // A null EditWidget yields null, which GetValueOrDefault turns into false. The
                // rebuild is therefore held back only while an edit widget is actually displayed,
                // and it runs on the first update after that widget hides.
                if ((editWidget?.widget.IsDisplayed).GetValueOrDefault() != true)
                {
                    var houseType = gameView.GetCurHouseTypeByCategory(HouseCategory.Ours);
                    // The flag arguments here differ from those of the first setup in
                    // InitializeScroller, and the dirty flag is cleared only after the rebuild.
                    oursView.scroller.Initialize(game, gameView, houseType, false, true);
                    oursView.IsScrollerDirty = false;
                }
            }
        }

        public static void OnViewEventHouseDisplayCategoryChanged(HouseGame game, HouseGameView gameView, UIHouseOursView uiView, EventsData.ViewEventHouseDisplayCategoryChangedData eventData)
        {
        }

        public static void OnViewDisplayChanged(HouseGame game, HouseGameView gameView, UIHouseOursView uiView, bool isDisplay)
        {
        }

        /// <summary>
        /// Hiding closes any open edit session and tells the scroller it is hidden, while showing
        /// refreshes the room selector. In both cases ResourcesSubView receives a new HUD state
        /// under ViewDisplayId, and the scroller's own display handler runs last.
        /// </summary>
        public static void OnDisplayChanged(HouseGame game, HouseGameView gameView, UIHouseOursView uiView, bool isDisplay)
        {
            if (!isDisplay)
            {
                // Only an initialized edit widget is hidden and unloaded; a null or uninitialized
                // one is left alone.
                if (uiView.EditWidget?.IsInitialized == true)
                {
                    uiView.EditWidget.widget.Hide();
                    uiView.EditWidget.Unload();
                }
                uiView.scroller.OnHide();
                gameView.GetSubView<ResourcesSubView>().OnHeadsUpDisplayChanged(ViewDisplayId, true, true, true);
            }
            else
            {
                InitializeRoomSelectWidget(game, gameView, uiView);
                gameView.GetSubView<ResourcesSubView>().OnHeadsUpDisplayChanged(ViewDisplayId, false, true, true);
            }

            UIHouseOursDecorScrollerExt.OnDisplayChanged(uiView.scroller, isDisplay);
        }

        /// <summary>
        /// Unlike the used-count handler, this sets the flag with no category or template check.
        /// </summary>
        public static void OnModelEventHouseDecorOwnedCountChanged(
            HouseGame game, HouseGameView gameView, UIHouseOursView uiView,
            EventsData.ModelEventHouseDecorOwnedCountChangedData eventData)
        {
            uiView.IsScrollerDirty = true;
        }

        public static void OnModelEventHouseDecorUsedCountChanged(
            HouseGame game, HouseGameView gameView, UIHouseOursView uiView,
            EventsData.ModelEventHouseDecorUsedCountChangedData eventData)
        {
            // Events for houses of another category are ignored. The flag is set only when the
            // template id resolves to a known decor template.
            if (eventData.houseType.category != uiView.HouseCategory)
            {
                return;
            }

            var decorTemplate = Template.HouseDecorTemplate.GetById(eventData.houseDecorTemplateId);
            if (decorTemplate != null)
            {
                uiView.IsScrollerDirty = true;
            }
        }

        /// <summary>
        /// Marks the scroller dirty. For decor types that can be moved, it also starts editing the
        /// new instance at once when that instance is found and is player owned.
        /// </summary>
        public static void OnModelEventHouseDecorInstanceCreated(
            HouseGame game, HouseGameView gameView, UIHouseOursView uiView,
            EventsData.ModelEventHouseDecorInstanceCreatedData eventData)
        {
            if (eventData.houseType.category != uiView.HouseCategory)
            {
                return;
            }

            uiView.IsScrollerDirty = true;
            var decorTemplate = Template.HouseDecorTemplate.GetById(eventData.templateId);
            bool canMove = HouseViewUtil.IsCanMoveDecor(decorTemplate.decorType);
            if (canMove)
            {
                // The instance is looked up in the current room of this category rather than in
                // eventData.houseType, and a null result starts no edit.
                var curHouseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, uiView.HouseCategory);
                var decor = game.houseManager.GetHouse(curHouseType).GetHouseDecor(eventData.instanceId);
                if (decor?.isPlayerOwned == true)
                {
                    uiView.RequestEditStart(eventData.instanceId);
                }
            }
        }

        public static void OnModelEventHouseDecorInstanceRemoved(
            HouseGame game, HouseGameView gameView, UIHouseOursView uiView,
            EventsData.ModelEventHouseDecorInstanceRemovedData eventData)
        {
            if (eventData.houseType.category != uiView.HouseCategory)
            {
                return;
            }

            // A removal can take away the instance being edited, so any edit session is ended as
            // well as the scroller being marked dirty.
            uiView.IsScrollerDirty = true;
            uiView.RequestEditEnd();
        }

        public static void OnModelEventHouseDecorInstanceMoved(
            HouseGame game, HouseGameView gameView, UIHouseOursView uiView,
            EventsData.ModelEventHouseDecorInstanceMovedData eventData)
        {
        }

        /// <summary>
        /// Redraws the edit rectangle around the flipped instance. Flips in houses of other
        /// categories are ignored.
        /// </summary>
        public static void OnModelEventHouseItemFlipped(HouseGame game, HouseGameView gameView, UIHouseOursView uiView, HouseType houseType, long decorInstanceId)
        {
            if (houseType.category != uiView.HouseCategory)
            {
                return;
            }
            UIHouseDecorEditRectExt.Display(game, gameView, uiView.EditRect, houseType, decorInstanceId);
        }

        /// <summary>
        /// Refreshes only the alert for that template instead of marking the whole scroller for a
        /// rebuild.
        /// </summary>
        public static void OnModelEventHouseDecorSeenUpdated(HouseGame game, HouseGameView gameView, UIHouseOursView uiView, EventsData.ModelEventHouseDecorSeenUpdatedData eventData)
        {
            uiView.scroller.RefreshAlert(eventData.houseDecorTemplateId);
        }

        /// <summary>
        /// Swaps the scroller for the edit widget and the edit rectangle. Both are created under
        /// their anchors on first use and reused afterwards. Each widget callback is cleared and
        /// rebound so that reopening an edit does not pile up handlers, and each forwards to
        /// UIHouseViewExt.
        /// </summary>
        public static void OnHouseDecorEditStart(HouseGame game, HouseGameView gameView, UIHouseOursView uiView, long instanceId)
        {
            uiView.scrollerWidget.Hide();
            if (uiView.EditWidget == null)
            {
                uiView.EditWidget = uiView.anchorEditWidget.AddOrGetChild<UIHouseDecorEditWidget>();
            }
            var houseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, uiView.HouseCategory);
            uiView.EditWidget.Initialize(game, gameView, houseType, instanceId);
            uiView.EditWidget.widget.Display();
            uiView.EditWidget.onMoveRequested = null;
            uiView.EditWidget.onMoveRequested += (moveDir) =>
            {
                UIHouseViewExt.OnDecorLayerChangeRequested(game, gameView, uiView, moveDir);
            };
            uiView.EditWidget.onFlipRequested = null;
            uiView.EditWidget.onFlipRequested += (flipInstanceId) =>
            {
                UIHouseViewExt.OnFlipRequested(game, gameView, uiView, flipInstanceId);
            };
            uiView.EditWidget.onRemoveRequested = null;
            uiView.EditWidget.onRemoveRequested += (removeInstanceId) =>
            {
                UIHouseViewExt.OnObjectRemoveRequested(game, gameView, uiView, removeInstanceId);
            };
            uiView.EditWidget.onRemoveAllRequested = null;
            uiView.EditWidget.onRemoveAllRequested += () =>
            {
                UIHouseViewExt.OnDecorRemoveAllRequested(game, gameView, uiView);
            };
            uiView.EditWidget.onDone = null;
            uiView.EditWidget.onDone += (id) =>
            {
                UIHouseViewExt.OnDecorEditDoneRequested(game, gameView, uiView, id);
            };

            if (uiView.EditRect == null)
            {
                uiView.EditRect = uiView.anchorEditRect.AddOrGetChild<UIHouseDecorEditRect>();
            }
            UIHouseDecorEditRectExt.Display(game, gameView, uiView.EditRect, houseType, instanceId);
        }

        /// <summary>
        /// Reverses OnHouseDecorEditStart. The scroller comes back, the edit widget is hidden and
        /// unloaded if initialized, and the edit rectangle is hidden but kept, so the next edit
        /// reuses it.
        /// </summary>
        public static void OnHouseDecorEditEnd(HouseGame game, HouseGameView gameView, UIHouseOursView uiView)
        {
            uiView.scrollerWidget.Display();
            if (uiView.EditWidget?.IsInitialized == true)
            {
                uiView.EditWidget.widget.Hide();
                uiView.EditWidget.Unload();
            }
            if (uiView.EditRect != null)
            {
                UIHouseDecorEditRectExt.Hide(uiView.EditRect);
            }
        }


        /// <summary>
        /// Marks the decor as seen, then asks for a new instance only when a spare copy exists. For
        /// example, owned 3 and used 2 sends a create request, while owned 3 and used 3 does
        /// nothing. Nothing is placed here; the request goes out as a view event built from pooled
        /// event data.
        /// </summary>
        private static void OnScrollerDecorClick(HouseGame game, HouseGameView gameView, UIHouseOursView uiView, string decorId)
        {
            game.SetHouseDecorSeen(decorId, true);

            int ownedCount = game.houseManager.GetHouseDecorOwnedCount(decorId);
            int usedCount = game.houseManager.GetHouseDecorUsedCount(decorId, false);
            if (usedCount < ownedCount)
            {
                var houseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, uiView.HouseCategory);
                var houseView = gameView.GetSubView<HouseSubView>().GetHouseView(houseType);
                // Position and scale are computed for the current room of this category, and
                // newScale is passed into the request unchanged.
                var newPosition = HouseViewUtil.GetNewDecorRoomPosition(game, gameView, houseView, houseType, decorId, out var newScale);
                gameView.ViewEventHouseDecorInstanceCreateRequested?.Invoke(EventsData.EventDataPool.instance.GetViewEventHouseDecorInstanceCreateRequestedData(houseType, decorId, newPosition, newScale));
            }
        }

        /// <summary>
        /// Coroutine that brackets a room switch with a transition animation. It triggers Display,
        /// waits for a state tagged IsDisplayed, invokes onChangeCallback, triggers Hide, waits for
        /// IsHidden, and then unloads the transition. The callback therefore runs while the
        /// transition is in its displayed state.
        /// </summary>
        public static IEnumerator OnHouseIndexChanged(HouseGame game, HouseGameView gameView, UIHouseOursView uiView, int oldHouseIndex, int newHouseIndex, System.Action onChangeCallback)
        {
            InitializeRoomSelectWidget(game, gameView, uiView);

            var transitionAnim = uiView.anchorRoomTransition.AddOrGetChild<Animator>();
            // IsUp picks the direction. Going from index 1 to 3 sets it to 1; going from 3 to 1,
            // or staying on the same index, sets it to 0.
            bool isUp = newHouseIndex > oldHouseIndex;
            transitionAnim.SetFloat("IsUp", isUp ? 1 : 0);
            transitionAnim.SetTrigger("Display");

            yield return ViewAnimUtil.WaitForAnimStateTag(transitionAnim, "IsDisplayed");

            onChangeCallback?.Invoke();

            transitionAnim.SetTrigger("Hide");
            yield return ViewAnimUtil.WaitForAnimStateTag(transitionAnim, "IsHidden");

            uiView.anchorRoomTransition.Unload();
        }

        /// <summary>
        /// Selector picks are not applied here; they are handed to the view's
        /// RequestHouseIndexChange.
        /// </summary>
        private static void OnRoomSelected(HouseGame game, HouseGameView gameView, UIHouseOursView uiView, int houseIndex)
        {
            uiView.RequestHouseIndexChange(houseIndex);
        }

        /// <summary>
        /// With no copy in use, requests a new unit in the current Ours room. Otherwise it looks
        /// for the pet in the current room. If the pet is found there and is player owned, editing
        /// starts. If the pet sits in another room, a dialog offers to go there. If no room holds
        /// it, the used count is logged as inconsistent.
        /// </summary>
        private static void OnScrollerPetClick(HouseGame game, HouseGameView gameView, UIHouseOursView uiView, string petId)
        {
            int usedCount = game.houseManager.GetPetUsedCount(petId, uiView.HouseCategory);
            if (usedCount <= 0)
            {
                RequestCreateUnitInstance(game, gameView, uiView, petId);
            }
            else
            {
                var currentHouseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, HouseCategory.Ours);
                var houseUnit = game.houseManager.GetHouse(currentHouseType).GetHouseUnitByTemplateId(petId);
                if (houseUnit == null)
                {
                    var unusedPet = game.petManager.GetPet(petId);
                    // The search over the whole category finds the room holding the pet. The
                    // dialog appears only when the pet itself also resolves, and confirming
                    // switches to that room's index.
                    if (game.houseManager.FindHouseByUnitTemplateId(petId, uiView.HouseCategory, out var anotherHouseType))
                    {
                        if (unusedPet != null)
                        {
                            string houseName = HouseViewUtil.GetHouseName(anotherHouseType);
                            string roomName = HouseViewUtil.GetRoomName(anotherHouseType);
                            MetaManager.instance.view.GetSubView<PopupDialogSubView>().ShowPopupDialog(
                                ScriptLocalization.Common.AlreadyUsed,
                                new StringParamLoc(ScriptLocalization.House.GoToHouse, houseName, roomName),
                                ScriptLocalization.Common.LetsGo, null, true, ScriptLocalization.Word.Cancel, () =>
                                {
                                    uiView.RequestHouseIndexChange(anotherHouseType.index);
                                });
                        }
                    }
                    else
                    {
                        // Reaching this point means the used count was positive yet no room holds
                        // the pet.
                        SkyDebug.LogError($"[{nameof(UIHouseOursViewExt)}].{nameof(OnScrollerPetClick)} Pet usedCount " +
                            $"should be zero. But it's [{usedCount}] instead.");
                        return;
                    }
                }
                else
                {
                    if (houseUnit.isPlayerOwned)
                    {
                        uiView.RequestEditStart(houseUnit.instanceId);
                    }
                }
            }
        }

        /// <summary>
        /// Requests a unit at the origin with unit scale in the current Ours room. No placement is
        /// computed here, unlike decor, which uses GetNewDecorRoomPosition.
        /// </summary>
        private static void RequestCreateUnitInstance(HouseGame game, HouseGameView gameView, UIHouseOursView uiView, string unitId)
        {
            var houseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, HouseCategory.Ours);
            var position = Vector2.zero;
            var scale = Vector2.one;
            gameView.ViewEventHouseUnitInstanceCreateRequested?.Invoke(EventsData.EventDataPool.instance.GetViewEventHouseUnitInstanceCreateRequestedData(houseType, unitId, position, scale));
        }

        /// <summary>
        /// Marks the scroller dirty and opens editing when the entered unit is player owned. The
        /// lookup uses the room named in the event, whereas the decor-created handler uses the
        /// current room.
        /// </summary>
        public static void OnHouseModelEventUnitEntered(HouseGame game, HouseGameView gameView, UIHouseOursView uiView, EventsData.HouseModelEventUnitEnteredData eventData)
        {
            if (eventData.houseType.category != uiView.HouseCategory)
            {
                return;
            }

            uiView.IsScrollerDirty = true;
            var houseType = eventData.houseType;
            var unit = game.houseManager.GetHouse(houseType).GetHouseUnitByTemplateId(eventData.unit.templateId);
            if (unit != null && unit.isPlayerOwned)
            {
                uiView.RequestEditStart(unit.instanceId);
            }
        }

        /// <summary>
        /// Same pattern as the decor removal handler: the scroller is marked dirty and any edit
        /// session is ended.
        /// </summary>
        public static void OnHouseModelEventUnitExited(HouseGame game, HouseGameView gameView, UIHouseOursView uiView, EventsData.HouseModelEventUnitExitedData eventData)
        {
            if (eventData.houseType.category != uiView.HouseCategory)
            {
                return;
            }
            uiView.IsScrollerDirty = true;
            uiView.RequestEditEnd();
        }
    }
}
