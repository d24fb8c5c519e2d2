/*
 * Manages two extras of the decor shop guest's bubble icon: an effect that follows the icon's
 * lifetime, and a countdown of seconds left in the shop window. The effect is created when the
 * icon appears, removed with it, and rechecked on each periodic update. There it is swapped
 * between a simple and a full variant depending on whether the last opened shop window is the
 * current one. The countdown is forced on icon creation and otherwise rewritten only when the
 * seconds value changes.
 */
using UnityEngine;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public class UnitViewCtrlDecorShopGuestHandler : UnitViewCtrlClickableHandler
    {
        protected override void OnIconInstantiated(AdorableGarden.Model.BaseGame game, BaseGameView gameView, UnitViewCtrlIcon ctrl)
        {
            base.OnIconInstantiated(game, gameView, ctrl);
            if (ctrl is UnitViewCtrlDecorShopGuest shopCtrl)
            {
                RefreshVfx(game, shopCtrl);
            }
            RefreshBubbleTimer(ctrl as UnitViewCtrlDecorShopGuest, true);
        }

        protected override void OnIconRemoved(AdorableGarden.Model.BaseGame game, BaseGameView gameView, UnitViewCtrlIcon ctrl)
        {
            base.OnIconRemoved(game, gameView, ctrl);
            if (ctrl is UnitViewCtrlDecorShopGuest shopCtrl)
            {
                RemoveVfx(shopCtrl);
            }
        }

        public override void OnUnitClicked(AdorableGarden.Model.BaseGame game, BaseGameView gameView,
            UnitView unitView, UnitViewCtrl ctrl)
        {
            base.OnUnitClicked(game, gameView, unitView, ctrl);
            var unit = unitView.Unit;
            // Only the wait-for-click state forwards the click, as a generic unit click event.
            if (unit?.unitState is UnitStateDecorShopGuestWaitForClick)
            {
                var evtData = EventDataPool.instance.GetViewEventUnitClickedData(unit.instanceId);
                gameView.ViewEventUnitClicked?.Invoke(evtData);
            }
        }

        public override void OnUpdateFourFPS(AdorableGarden.Model.BaseGame game, BaseGameView gameView,
            UnitView unitView, UnitViewCtrl ctrl, float deltaTime)
        {
            base.OnUpdateFourFPS(game, gameView, unitView, ctrl, deltaTime);
            if (ctrl is UnitViewCtrlDecorShopGuest shopCtrl)
            {
                RefreshVfx(game, shopCtrl);
            }
            RefreshBubbleTimer(ctrl as UnitViewCtrlDecorShopGuest, false);
        }

        private void RefreshVfx(AdorableGarden.Model.BaseGame game, UnitViewCtrlDecorShopGuest ctrl)
        {
            if (ctrl == null) return;
            // Without an icon there is no effect either, so any effect still present is removed.
            if (ctrl.iconInstance == null)
            {
                RemoveVfx(ctrl);
                return;
            }

            bool isFinalWindow =
                game.dailyDecorShopManager.lastOpenedWindowId ==
                DailyDecorShopController.GetShopWindowId();

            // The variant is swapped on a mismatch. For example, a full effect (IsSimpleVfxActive
            // false) with isFinalWindow now true is destroyed here and the simple one is created
            // below. When the two match, InstantiateVfx returns early and keeps the existing
            // effect.
            if (ctrl.VfxInstance != null && ctrl.IsSimpleVfxActive != isFinalWindow)
            {
                RemoveVfx(ctrl);
            }

            InstantiateVfx(ctrl, isFinalWindow);
        }

        private static void RefreshBubbleTimer(UnitViewCtrlDecorShopGuest ctrl, bool isForced)
        {
            if (ctrl == null || ctrl.iconInstance == null) return;
            var bubbleWidget = ctrl.iconInstance.GetComponent<UnitViewDecorShopGuestBubbleWidget>();
            if (bubbleWidget == null || bubbleWidget.resetTimer == null) return;

            var secondsLeft = DailyDecorShopController.GetSecondsLeftInWindow();
            // Periodic calls skip the write while the seconds value is unchanged. The forced call
            // at icon creation writes even when lastSecondsShown already holds the same value from
            // before.
            if (!isForced && secondsLeft == bubbleWidget.lastSecondsShown) return;

            bubbleWidget.lastSecondsShown = secondsLeft;
            bubbleWidget.resetTimer.SetTimeSpan(System.TimeSpan.FromSeconds(secondsLeft));
        }
        
        private void InstantiateVfx(UnitViewCtrlDecorShopGuest ctrl, bool useSimpleVfx)
        {
            if (ctrl == null || ctrl.VfxInstance != null) return;
            ctrl.VfxInstance = (useSimpleVfx ? ctrl.simpleVfxPrefab : ctrl.vfxPrefab)?.Instantiate();
            if (ctrl.VfxInstance != null && ctrl.locVfx != null)
            {
                ctrl.VfxInstance.transform.SetParent(ctrl.locVfx, false);
                // The variant flag is recorded only when the effect is parented, so without locVfx
                // it keeps its previous value.
                ctrl.IsSimpleVfxActive = useSimpleVfx;
            }
        }

        private void RemoveVfx(UnitViewCtrlDecorShopGuest ctrl)
        {
            if (ctrl == null || ctrl.VfxInstance == null) return;
            GameObject.Destroy(ctrl.VfxInstance);
            ctrl.VfxInstance = null;
        }
    }
}
