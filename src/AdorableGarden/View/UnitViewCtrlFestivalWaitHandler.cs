/*
 * Ties a festival wait unit's effect to its icon: the effect is created when the base handler
 * reports the icon instantiated and destroyed when it reports the icon removed. Any click on a
 * view that has a unit forwards a generic unit click event carrying the instance id.
 */
using UnityEngine;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;


namespace Miraren.AdorableGarden.View
{
    public class UnitViewCtrlFestivalWaitHandler : UnitViewCtrlClickableHandler
    {
        protected override void OnIconInstantiated(AdorableGarden.Model.BaseGame game, BaseGameView gameView, UnitViewCtrlIcon ctrl)
        {
            base.OnIconInstantiated(game, gameView, ctrl);
            var waitCtrl = ctrl as UnitViewCtrlFestivalWait;
            // The controller is cast to the festival wait kind to reach its effect fields.
            InstantiateVfx(waitCtrl);
        }
        protected override void OnIconRemoved(AdorableGarden.Model.BaseGame game, BaseGameView gameView, UnitViewCtrlIcon ctrl)
        {
            base.OnIconRemoved(game, gameView, ctrl);
            var waitCtrl = ctrl as UnitViewCtrlFestivalWait;
            RemoveVfx(waitCtrl);
        }

        public override void OnUnitClicked(AdorableGarden.Model.BaseGame game, BaseGameView gameView,
            UnitView unitView, UnitViewCtrl ctrl)
        {
            base.OnUnitClicked(game, gameView, unitView, ctrl);
            
            var unit = unitView.Unit;
            // Clicks are forwarded in any unit state, as long as the view has a unit.
            if (unit != null)
            {
                var evtData = Miraren.AdorableGarden.EventsData.EventDataPool.instance.GetViewEventUnitClickedData(unit.instanceId);
                gameView.ViewEventUnitClicked?.Invoke(evtData);
            }
        }

        #region VFX
        private GameObject InstantiateVfx(UnitViewCtrlFestivalWait ctrl)
        {
            // An existing effect is returned instead of creating a second one.
            if (ctrl.VfxInstance != null) return ctrl.VfxInstance;
            ctrl.VfxInstance = ctrl.vfxPrefab?.Instantiate();
            if (ctrl.VfxInstance != null)
            {
                if (ctrl.locVfx != null)
                    ctrl.VfxInstance.transform.SetParent(ctrl.locVfx, false);
                return ctrl.VfxInstance;
            }
            return null;
        }

        private void RemoveVfx(UnitViewCtrlFestivalWait ctrl)
        {
            if (ctrl.VfxInstance != null)
            {
                // The effect is destroyed at once and the reference is cleared, so the next icon
                // gets a fresh effect.
                GameObject.Destroy(ctrl.VfxInstance);
                ctrl.VfxInstance = null;
            }
        }
        #endregion
    }
}
