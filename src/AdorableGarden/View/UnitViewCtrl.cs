/*
 * Turns unit state changes into visuals for each unit view controller: progress icons for
 * harvesting and ordering, an idle effect, a list of crop orders, and skin swaps.
 * GetUnitViewCtrlHandler finds a handler by reflection from the controller's type name and caches
 * it. Because one handler serves every controller of that type, per-unit data lives on the
 * controller (iconInstance, TimerCoroutine, vfxInstance) or in dictionaries keyed by controller.
 * OnInitialize replays the unit's current state as a change from null, so OnUnitStateChanged
 * handles both first display and later changes. Each state handler first tears down what the old
 * state built and then builds for the new state, and the icon handlers share creation, button
 * wiring and removal through UnitViewCtrlIconHandler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.View;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    public abstract class UnitViewCtrlHandler
    {
        #region Static Variable(s)
        /// <summary>
        /// One handler instance per controller type, shared by every controller of that type, so
        /// handlers keep per-unit state on the ctrl or keyed by the ctrl.
        /// </summary>
        private static Dictionary<Type, UnitViewCtrlHandler> typeToInstance = new();
        #endregion

        #region Getter
        /// <summary>
        /// Builds the handler name from the controller's short type name plus "Handler" in this
        /// namespace; for example, UnitViewCtrlIdle resolves to
        /// Miraren.AdorableGarden.View.UnitViewCtrlIdleHandler. Type.GetType with no assembly name
        /// searches only the calling assembly and the core library, so the handler class must be
        /// found there. Reflection runs once per controller type, and later calls read the cache.
        /// </summary>
        public static UnitViewCtrlHandler GetUnitViewCtrlHandler(UnitViewCtrl ctrl)
        {
            var type = ctrl.GetType();
            if (!typeToInstance.ContainsKey(type))
            {
                var handlerClassFullName = "Miraren.AdorableGarden.View." + type.Name + "Handler";
                var handlerType = Type.GetType(handlerClassFullName);
                if (handlerType == null)
                {
                    SkyDebug.LogError(handlerClassFullName + " must be defined in the logic project");
                }
                // Activator.CreateInstance needs a public parameterless constructor on the handler
                // type.
                var handler = Activator.CreateInstance(handlerType) as UnitViewCtrlHandler;
                typeToInstance.Add(type, handler);
            }
            return typeToInstance[type];
        }
        #endregion Getter

        #region Public Method(s)
        /// <summary>
        /// Looks the unit up again in the game by instance id instead of using ctrl.Unit directly.
        /// If the unit still exists, its current state is replayed as a change from null, so
        /// overrides only need transition logic.
        /// </summary>
        public virtual void OnInitialize(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl)
        {
            var unit = game.GetUnit(ctrl.Unit.instanceId);
            if (unit != null)
            {
                // The coroutine runs on the game view, so its lifetime follows the game view and
                // not this controller.
                gameView.StartCoroutine(this.OnUnitStateChanged(game, gameView, unitView, ctrl, null, unit.unitState));
            }
        }
        public virtual void OnUnload(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl) { }
        public virtual void OnUpdateFourFPS(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl, float deltaTime) { }
        public virtual void OnUnitClicked(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl) { }
        /// <summary>
        /// Overrides are coroutines and may yield, so callers must run them with StartCoroutine;
        /// calling the method alone does nothing.
        /// </summary>
        public virtual IEnumerator OnUnitStateChanged(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl, UnitState oldState, UnitState newState) { yield break; }
        #endregion Public Method(s)
    }

    /// <summary>
    /// While the unit is in UnitStateHarvesting, sets the IsHarvesting animator bool and shows a
    /// radial progress icon whose bar tracks harvest time.
    /// </summary>
    public class UnitViewCtrlHarvestingHandler : UnitViewCtrlIconHandler
    {
        #region Constant(s)
        private const string AnimParam_IsFaceRight = "IsFaceRight";
        #endregion

        #region Public Method(s)
        public override IEnumerator OnUnitStateChanged(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl, UnitState oldState, UnitState newState)
        {
            var harvestingCtrl = ctrl as UnitViewCtrlHarvesting;
            if (harvestingCtrl == null) yield break;

            // Teardown runs before setup, which matters when both states are harvesting: the bool
            // goes false and then true, and the icon and timer are removed and then recreated.
            if (oldState is UnitStateHarvesting)
            {
                unitView.UnitSprite.anim.SetBool("IsHarvesting", false);
                
                if (harvestingCtrl.TimerCoroutine != null)
                {
                    harvestingCtrl.StopCoroutine(harvestingCtrl.TimerCoroutine);
                    harvestingCtrl.TimerCoroutine = null;
                }

                RemoveIcon(game, gameView, harvestingCtrl);
            }

            if (newState is UnitStateHarvesting)
            {
                unitView.UnitSprite.anim.SetBool("IsHarvesting", true);
                
                InstantiateIconWithPool(game, gameView, harvestingCtrl);
                // Fills the bar at once, so the icon shows progress before the coroutine's first
                // tick.
                UpdateTimer(unitView, ctrl, newState as UnitStateHarvesting, harvestingCtrl);
                // The teardown above already clears the timer when leaving harvesting; this covers
                // entering from another state while an older timer is still stored.
                if (harvestingCtrl.TimerCoroutine != null)
                {
                    harvestingCtrl.StopCoroutine(harvestingCtrl.TimerCoroutine);
                }
                harvestingCtrl.TimerCoroutine = harvestingCtrl.StartCoroutine(UpdateCoroutine(game, gameView, unitView, ctrl));
            }
        }
        #endregion Public Method(s)

        #region Private Method(s)
        /// <summary>
        /// Prefers the UnitsSubView radial progress pool. If there is no UnitsSubView or no pool,
        /// the icon is built from the controller's own iconPrefab.
        /// </summary>
        private GameObject InstantiateIconWithPool(BaseGame game, BaseGameView gameView, UnitViewCtrlHarvesting harvestingCtrl)
        {
            GameObject icon = null;
            var pool = gameView.GetSubView<UnitsSubView>()?.uiRadialProgressPool;
            if (pool != null)
            {
                icon = InstantiateIcon(game, gameView, harvestingCtrl, pool);
            }
            else
            {
                icon = InstantiateIcon(game, gameView, harvestingCtrl);
            }

            return icon;
        }

        /// <summary>
        /// Polls once per frame and rereads the state from unitView.Unit, so a new state object is
        /// picked up. The loop stops when the unit is no longer harvesting or the view or unit is
        /// gone, because the null-conditional chain then yields null.
        /// </summary>
        private IEnumerator UpdateCoroutine(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl)
        {
            var state = unitView.Unit.unitState as UnitStateHarvesting;
            var harvestingCtrl = ctrl as UnitViewCtrlHarvesting;

            while (state != null)
            {
                UpdateTimer(unitView, ctrl, state, harvestingCtrl);
                yield return null;

                state = unitView?.Unit?.unitState as UnitStateHarvesting;
            }

            // Clears the stored handle on a normal exit, so later state changes don't try to stop
            // a finished coroutine.
            harvestingCtrl.TimerCoroutine = null;
        }

        /// <summary>
        /// The bar's maximum is originalHarvestSec and its value is originalHarvestSec minus
        /// harvestSec. For example, 60 and 15 give 45 of 60, a bar three quarters full.
        /// </summary>
        private void UpdateTimer(UnitView unitView, UnitViewCtrl ctrl, UnitStateHarvesting harvestingState, UnitViewCtrlHarvesting harvestingCtrl)
        {
            // With no icon there is nothing to draw. This also covers the immediate call made
            // right after instantiation.
            if (harvestingCtrl?.iconInstance == null) return;

            var fillBar = harvestingCtrl.iconInstance.GetComponent<UIFillBarMulti>();

            fillBar.UpdateMaxValue(harvestingState.originalHarvestSec);
            fillBar.UpdateValue(harvestingState.originalHarvestSec - harvestingState.harvestSec);
        }
        #endregion Private Method(s)
    }

    
    /// <summary>
    /// Base for handlers that show a screen-space UI icon placed at ctrl.locIcon and optionally
    /// clickable. Since a handler instance is shared, button listeners are kept per controller.
    /// </summary>
    public class UnitViewCtrlIconHandler : UnitViewCtrlHandler
    {
        /// <summary>
        /// UnityEvent.RemoveListener only removes a delegate equal to the one that was added, so
        /// the exact lambda for each controller is stored here.
        /// </summary>
        private readonly Dictionary<UnitViewCtrlIcon, UnityAction> iconButtonListeners = new();

        #region Public Method(s)
        /// <summary>
        /// Removes the icon when the unit view unloads, whatever state the unit was in.
        /// </summary>
        public override void OnUnload(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl)
        {
            base.OnUnload(game, gameView, unitView, ctrl);

            RemoveIcon(game, gameView, ctrl as UnitViewCtrlIcon);
        }
        #endregion Public Method(s)

        #region Protected Method(s)
        /// <summary>
        /// Hands the current iconInstance and the pool to ViewUIUtil.InstantiateUI and stores
        /// whatever it returns. It then wires the button and position, and calls the
        /// OnIconInstantiated hook.
        /// </summary>
        protected GameObject InstantiateIcon(BaseGame game, BaseGameView gameView, UnitViewCtrlIcon ctrl, UIObjectPool objectPool)
        {
            ctrl.iconInstance = ViewUIUtil.InstantiateUI(gameView.uiParent, ctrl.iconInstance, objectPool, ctrl.locIcon, gameView.GetSubView<CameraSubView>().targetCamera);
            InitializeIcon(game, gameView, ctrl);
            OnIconInstantiated(game, gameView, ctrl);
            return ctrl.iconInstance;
        }

        /// <summary>
        /// Same as the pooled overload, but loads from a prefab; when none is passed, the
        /// controller's own iconPrefab is used.
        /// </summary>
        protected GameObject InstantiateIcon(BaseGame game, BaseGameView gameView, UnitViewCtrlIcon ctrl, SkyAssetPrefab prefab = null)
        {
            ctrl.iconInstance = ViewUIUtil.InstantiateUI(gameView.uiParent, ctrl.iconInstance, prefab ?? ctrl.iconPrefab, ctrl.locIcon, gameView.GetSubView<CameraSubView>().targetCamera);
            InitializeIcon(game, gameView, ctrl);
            OnIconInstantiated(game, gameView, ctrl);
            return ctrl.iconInstance;
        }

        /// <summary>
        /// Does nothing when there is no icon, so calling it on both state exit and unload is
        /// harmless; OnIconRemoved fires only when an icon was actually removed. The listener is
        /// unhooked before the UI is released, and the dictionary entry is dropped even if no
        /// button is found.
        /// </summary>
        protected void RemoveIcon(BaseGame game, BaseGameView gameView, UnitViewCtrlIcon ctrl)
        {
            if (ctrl.iconInstance != null)
            {
                if (ctrl.isIconButton)
                {
                    var button = ctrl.iconInstance.GetComponentInChildren<UIButton>();
                    if (button != null && iconButtonListeners.TryGetValue(ctrl, out var listener))
                    {
                        button.onClick.RemoveListener(listener);
                    }
                    iconButtonListeners.Remove(ctrl);
                }

                ViewUIUtil.RemoveUI(ctrl.iconInstance);
                ctrl.iconInstance = null;

                OnIconRemoved(game, gameView, ctrl);
            }
        }

        protected virtual void OnIconInstantiated(BaseGame game, BaseGameView gameView, UnitViewCtrlIcon ctrl)
        {

        }

        protected virtual void OnIconRemoved(BaseGame game, BaseGameView gameView, UnitViewCtrlIcon ctrl)
        {

        }
        #endregion

        #region Private Method(s)
        /// <summary>
        /// Removes any earlier listener for this controller before adding a new one, so two
        /// InstantiateIcon calls still leave exactly one click callback on the button. It then
        /// moves the icon to the world position of locIcon.
        /// </summary>
        private void InitializeIcon(BaseGame game, BaseGameView gameView, UnitViewCtrlIcon ctrl)
        {
            if (ctrl.iconInstance != null)
            {
                if (ctrl.isIconButton)
                {
                    var button = ctrl.iconInstance.GetComponentInChildren<UIButton>();
                    if (button != null)
                    {
                        if (iconButtonListeners.TryGetValue(ctrl, out var oldListener))
                        {
                            button.onClick.RemoveListener(oldListener);
                        }
                        UnityAction listener = () => OnButtonClick(game, gameView, ctrl);
                        iconButtonListeners[ctrl] = listener;
                        button.onClick.AddListener(listener);
                    }
                }
                ctrl.iconInstance.transform.position = ctrl.locIcon.position;
            }
        }

        /// <summary>
        /// Raises the controller's ViewEventUnitClicked; nothing happens if no one is subscribed.
        /// </summary>
        private void OnButtonClick(BaseGame game, BaseGameView gameView, UnitViewCtrlIcon ctrl)
        {
            ctrl.ViewEventUnitClicked?.Invoke();
        }
        #endregion Private Method(s)
    }

    /// <summary>
    /// While the unit is in UnitStateIdle, keeps an effect instance parented under ctrl.locVfx.
    /// </summary>
    public class UnitViewCtrlIdleHandler : UnitViewCtrlHandler
    {
        #region Public Method(s)
        public override IEnumerator OnUnitStateChanged(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl, UnitState oldState, UnitState newState)
        {
            var idleCtrl = ctrl as UnitViewCtrlIdle;
            if (idleCtrl == null) yield break;

            if (oldState is UnitStateIdle)
            {
                RemoveVfx(game, gameView, idleCtrl);
            }

            if (newState is UnitStateIdle)
            {
                InstantiateVfx(game, gameView, idleCtrl);
            }
        }
        #endregion 

        /// <summary>
        /// Creates the effect only when none exists, so entering idle again still leaves one
        /// instance. SetParent with false keeps the prefab's local transform relative to locVfx.
        /// </summary>
        private GameObject InstantiateVfx(BaseGame game, BaseGameView gameView, UnitViewCtrlIdle idleCtrl)
        {
            if (idleCtrl.vfxInstance == null)
            {
                idleCtrl.vfxInstance = idleCtrl.vfxPrefab.Instantiate();
                idleCtrl.vfxInstance.transform.SetParent(idleCtrl.locVfx, false);
            }
            return idleCtrl.vfxInstance;
        }

        /// <summary>
        /// Destroys the effect and clears the field, so the next idle entry creates a fresh one.
        /// </summary>
        private void RemoveVfx(BaseGame game, BaseGameView gameView, UnitViewCtrlIdle idleCtrl)
        {
            if (idleCtrl.vfxInstance != null)
            {
                GameObject.Destroy(idleCtrl.vfxInstance);
                idleCtrl.vfxInstance = null;
            }
        }
    }

    /// <summary>
    /// Works like the harvesting handler but without an animator bool, and always builds the icon
    /// from the controller's iconPrefab rather than a pool.
    /// </summary>
    public class UnitViewCtrlOrderingHandler : UnitViewCtrlIconHandler
    {
        #region Public Method(s)
        public override IEnumerator OnUnitStateChanged(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl, UnitState oldState, UnitState newState)
        {
            var orderingCtrl = ctrl as UnitViewCtrlOrdering;
            if (orderingCtrl == null) yield break;

            if (oldState is UnitStateOrdering)
            {
                if (orderingCtrl.TimerCoroutine != null)
                {
                    orderingCtrl.StopCoroutine(orderingCtrl.TimerCoroutine);
                    orderingCtrl.TimerCoroutine = null;
                }

                RemoveIcon(game, gameView, orderingCtrl);
            }

            if (newState is UnitStateOrdering)
            {
                InstantiateIcon(game, gameView, orderingCtrl);
                UpdateTimer(unitView, ctrl, newState as UnitStateOrdering, orderingCtrl);
                if (orderingCtrl.TimerCoroutine != null)
                {
                    orderingCtrl.StopCoroutine(orderingCtrl.TimerCoroutine);
                }
                orderingCtrl.TimerCoroutine = orderingCtrl.StartCoroutine(UpdateCoroutine(game, gameView, unitView, ctrl));
            }
        }
        #endregion Public Method(s)

        #region Private Method(s)
        /// <summary>
        /// Ends when the unit leaves UnitStateOrdering or the view or unit becomes null, then
        /// clears the stored handle.
        /// </summary>
        private IEnumerator UpdateCoroutine(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl)
        {
            var state = unitView.Unit.unitState as UnitStateOrdering;
            var orderingCtrl = ctrl as UnitViewCtrlOrdering;

            while (state != null)
            {
                UpdateTimer(unitView, ctrl, state, orderingCtrl);
                yield return null;

                state = unitView?.Unit?.unitState as UnitStateOrdering;
            }

            orderingCtrl.TimerCoroutine = null;
        }

        /// <summary>
        /// The bar's maximum is originalSec and its value is originalSec minus secLeft. For
        /// example, 30 and 10 give 20 of 30.
        /// </summary>
        private void UpdateTimer(UnitView unitView, UnitViewCtrl ctrl, UnitStateOrdering orderingState, UnitViewCtrlOrdering orderingCtrl)
        {
            if (orderingCtrl?.iconInstance == null) return;

            var fillBar = orderingCtrl.iconInstance.GetComponent<UIFillBarMulti>();

            fillBar.UpdateMaxValue(orderingState.originalSec);
            fillBar.UpdateValue(orderingState.originalSec - orderingState.secLeft);
        }
        #endregion Private Method(s)

    }

    /// <summary>
    /// Swaps the unit's sprite prefab to match its equipped skin, and plays a highlight effect when
    /// the skin changes during play.
    /// </summary>
    public class UnitViewCtrlSkinHandler : UnitViewCtrlHandler
    {
        #region Public Method(s)
        /// <summary>
        /// The base replays the unit state first, then the equipped skin is applied without the
        /// effect.
        /// </summary>
        public override void OnInitialize(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl)
        {
            base.OnInitialize(game, gameView, unitView, ctrl);
            string skinId = game.festivalManager.skinsManager.GetEquippedSkinId(unitView.TemplateId);
            SetSkin(game, gameView, ctrl as UnitViewCtrlSkin, skinId, false);
        }

        /// <summary>
        /// Entry point for the skin-changed model event; unlike initialization, it plays the
        /// highlight effect.
        /// </summary>
        public static void OnModelEventSkinChanged(BaseGame game, BaseGameView gameView, UnitViewCtrlSkin ctrl, ModelEventSkinChangedData eventData)
        {
            SetSkin(game, gameView, ctrl, eventData.newSkinId, true);
        }
        #endregion Public Method(s)

        #region Private Method(s)
        /// <summary>
        /// Falls back to the unit template's sprite when skinId matches no SkinTemplate. The
        /// clickable flag is read before SetSprite and written back afterward, because the sprite
        /// object is replaced; if there is no sprite, the unit counts as not clickable.
        /// </summary>
        private static void SetSkin(BaseGame game, BaseGameView gameView, UnitViewCtrlSkin ctrl, string skinId, bool isPlayVfx)
        {
            SkyAssetPrefab prefab = null;
            var template = SkinTemplate.GetById(skinId);
            if (template != null)
            {
                prefab = template.spritePrefab;
            }
            else
            {
                prefab = UnitTemplate.GetUnitById(ctrl.Unit.templateId).spritePrefab;
            }
            var isCanClick = ctrl.UnitView.UnitSprite?.GetIsCanClick() ?? false;
            ctrl.UnitView.SetSprite(prefab);
            ctrl.UnitView.UnitSprite?.SetIsCanClick(isCanClick);

            if (isPlayVfx)
            {
                ctrl.StartCoroutine(PlayVfx(gameView, ctrl));
            }
        }

        /// <summary>
        /// Waits until no overlay is in front, requests the Normal game view state, and waits again
        /// for a clear overlay. It then spawns a yellow highlight from Resources that follows the
        /// unit, scaled by vfxScale in x and y with z fixed at 1. After three seconds it fires the
        /// Hide trigger.
        /// </summary>
        private static IEnumerator PlayVfx(BaseGameView gameView, UnitViewCtrlSkin ctrl)
        {
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            while (overlaySubView.GetFrontOverlay() != null)
            {
                yield return null;
            }

            gameView.ViewEventGameViewStateChangeRequested?.Invoke(EventDataPool.instance.GetViewEventGameViewStateChangeRequestedData(GameViewState.Normal));

            while (overlaySubView.GetFrontOverlay() != null)
            {
                yield return null;
            }


            var prefab = new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "units/shared/prefabs", "VFX_UnitHighlight_Yellow" });
            var followObj = prefab.Instantiate<FollowObject>();
            followObj.transform.SetParent(gameView.worldParent, false);
            followObj.transform.localScale = new(ctrl.vfxScale.x, ctrl.vfxScale.y, 1);
            followObj.SetTarget(ctrl.UnitView.transform);
            yield return new WaitForSeconds(3f);
            
            followObj.GetComponent<Animator>().SetTrigger("Hide");
            
            // Unity's overloaded null check reports a destroyed object as null, so the coroutine
            // ends only once the highlight object has been destroyed.
            while (followObj != null)
            {
                yield return null;
            }
        }
        #endregion Private Method(s)
    }
    
    /// <summary>
    /// Shows an icon that holds a pool of CropOrderView entries, one for each order with count
    /// left, while the unit is in UnitStateWaitForCrop.
    /// </summary>
    public class UnitViewCtrlWaitForCropHandler : UnitViewCtrlIconHandler
    {
        #region Public Method(s)
        public override IEnumerator OnUnitStateChanged(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl, UnitState oldState, UnitState newState)
        {
            var waitForCropCtrl = ctrl as UnitViewCtrlWaitForCrop;
            if (waitForCropCtrl == null) yield break;

            if (oldState is UnitStateWaitForCrop)
            {
                // When the state stays the same and an icon exists, the icon is updated in place
                // rather than rebuilt. Views are matched to orders by crop template id: a
                // countLeft at or below zero releases the view, and any other value updates its
                // count. For example, with views for crops A and B, and A at 0 and B at 3, A is
                // released and B shows 3.
                if (newState is UnitStateWaitForCrop && waitForCropCtrl.iconInstance != null)
                {
                    // refresh orders
                    var waitForCropState = newState as UnitStateWaitForCrop;
                    var pool = waitForCropCtrl.iconInstance.GetComponent<GameObjectPool>();
                    // Views to release are collected first and released after the loop, so the
                    // active objects are not changed while they are being enumerated; the
                    // temporary list goes back to ListPool.
                    var orders = ListPool<CropOrderView>.Get();
                    foreach (var order in pool.GetActiveObjects<CropOrderView>())
                    {
                        var orderCropTemplateId = order.CropTemplateId;
                        foreach (var tempOrder in waitForCropState.orders)
                        {
                            if (tempOrder.cropTemplateId == orderCropTemplateId)
                            {
                                if (tempOrder.countLeft <= 0)
                                {
                                    orders.Add(order);
                                }
                                else
                                {
                                    order.SetCount(tempOrder.countLeft);
                                }
                                break;
                            }
                        }
                    }
                    for (var i = 0; i < orders.Count; ++i)
                    {
                        pool.Release(orders[i]);
                    }
                    ListPool<CropOrderView>.Release(orders);
                }
                else
                {
                    // Leaving the state, or staying in it with no icon, removes the icon; the call
                    // does nothing when there is no icon.
                    RemoveIcon(game, gameView, waitForCropCtrl);
                }
            }

            // Builds only when no icon exists, so the in-place refresh above keeps its views.
            // Entering from another state creates a view for each order whose countLeft is above
            // zero.
            if (newState is UnitStateWaitForCrop && waitForCropCtrl.iconInstance == null)
            {
                var pool = InstantiateIcon(game, gameView, waitForCropCtrl).GetComponent<GameObjectPool>();
                var waitForCropState = newState as UnitStateWaitForCrop;
                foreach (var order in waitForCropState.orders)
                {
                    if (order.countLeft > 0)
                    {
                        pool.Get<CropOrderView>().Initialize(order);
                    }
                }
            }
        }
        #endregion Public Method(s)
    }
}
