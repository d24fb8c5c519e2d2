/*
 * Keys an icon and an effect to the move speed boost state. Leaving that state disables clicks and
 * removes the icon and effect; entering it enables clicks and creates them. A click opens the
 * boost confirmation dialog for move speed.
 */
using Miraren.AdorableGarden.EventsData;
using System.Collections;
using UnityEngine;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public class UnitViewCtrlBoostMvSpdHandler : UnitViewCtrlClickableHandler
    {
        public override IEnumerator OnUnitStateChanged(AdorableGarden.Model.BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl, UnitState oldState, UnitState newState)
        {
            var boostCtrl = ctrl as UnitViewCtrlBoostMvSpd;
            // For a controller of another kind this returns early, so nothing is torn down or
            // built.
            if (boostCtrl == null) yield break;

            if (oldState is UnitStateBoostMvSpd)
            {
                unitView.SetIsCanClick(false);
                RemoveIcon(game, gameView, boostCtrl);
                RemoveVfx(boostCtrl);
            }

            if (newState is UnitStateBoostMvSpd)
            {
                unitView.SetIsCanClick(true);
                InstantiateIcon(game, gameView, boostCtrl, (SkyAssetPrefab)null);
                InstantiateVfx(boostCtrl);
            }
        }
        
        public override void OnUnitClicked(AdorableGarden.Model.BaseGame game, BaseGameView gameView,
            UnitView unitView, UnitViewCtrl ctrl)
        {
            base.OnUnitClicked(game, gameView, unitView, ctrl);
            var gardenView = gameView as GardenGameView;
            // The dialog opens for every click that reaches this handler; no model state is
            // checked.
            var eventData = EventDataPool.instance.GetViewEventBoostDialogOpenData(BoostConfirmDialog.BoostType.MvSpd);
            gardenView.ViewEventBoostDialogOpen?.Invoke(eventData);
        }
        
        private void RemoveVfx(UnitViewCtrlBoostMvSpd ctrl)
        {
            if (ctrl.VfxInstance != null)
            {
                GameObject.Destroy(ctrl.VfxInstance);
                ctrl.VfxInstance = null;
            }
        }
        
        private GameObject InstantiateVfx(UnitViewCtrlBoostMvSpd ctrl)
        {
            // The existing effect is returned, so repeated entries into the state never stack
            // effects. A missing prefab leaves VfxInstance null and yields null.
            if (ctrl.VfxInstance != null) return ctrl.VfxInstance;
            ctrl.VfxInstance = ctrl.vfxPrefab?.Instantiate();
            if (ctrl.VfxInstance != null)
            {
                // Local placement is kept relative to locVfx; with no locVfx the effect is not
                // reparented.
                if (ctrl.locVfx != null)
                    ctrl.VfxInstance.transform.SetParent(ctrl.locVfx, false);
                return ctrl.VfxInstance;
            }
            return null;
        }
    }
}
