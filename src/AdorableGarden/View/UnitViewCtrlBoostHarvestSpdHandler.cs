/*
 * Shows a clickable icon and an effect on a unit while it is in the harvest speed boost state, and
 * opens the boost confirmation dialog for harvest speed when clicked. A state change first removes
 * everything tied to the old boost state and then creates it for the new one. The effect instance
 * is stored on the controller, so creation is skipped when one already exists.
 */
using Miraren.AdorableGarden.EventsData;
using System.Collections;
using UnityEngine;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public class UnitViewCtrlBoostHarvestSpdHandler : UnitViewCtrlClickableHandler
    {
        public override IEnumerator OnUnitStateChanged(AdorableGarden.Model.BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl, UnitState oldState, UnitState newState)
        {
            var boostCtrl = ctrl as UnitViewCtrlBoostHarvestSpd;
            if (boostCtrl == null) yield break;

            if (oldState is UnitStateBoostHarvestSpd)
            {
                unitView.SetIsCanClick(false);
                RemoveIcon(game, gameView, boostCtrl);
                RemoveVfx(boostCtrl);
            }

            if (newState is UnitStateBoostHarvestSpd)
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
                    
            // No model state is checked here; the dialog opens for every click this handler
            // receives.
            var eventData = EventDataPool.instance.GetViewEventBoostDialogOpenData(BoostConfirmDialog.BoostType.HarvestSpd);
            gardenView.ViewEventBoostDialogOpen?.Invoke(eventData);
        }

        private void RemoveVfx(UnitViewCtrlBoostHarvestSpd ctrl)
        {
            if (ctrl.VfxInstance != null)
            {
                // The effect is destroyed at once and the reference is cleared, so the next
                // creation builds a new one.
                GameObject.Destroy(ctrl.VfxInstance);
                ctrl.VfxInstance = null;
            }
        }
        
        private GameObject InstantiateVfx(UnitViewCtrlBoostHarvestSpd ctrl)
        {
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
    }
}
