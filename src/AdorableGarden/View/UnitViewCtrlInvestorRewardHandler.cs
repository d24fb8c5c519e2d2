/*
 * Shows an investor unit's reward state: while in it the unit is clickable and has an icon and a
 * vfx. It builds on the clickable handler but replaces its state-change logic and adds its own
 * vfx. Clicking raises the garden view's investor-reward-dialog-open event with data taken from
 * the shared EventDataPool. The vfx instance lives on the control's VfxInstance, which the create
 * and remove steps share.
 */
using System.Collections;
using UnityEngine;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    public class UnitViewCtrlInvestorRewardHandler : UnitViewCtrlClickableHandler
    {
        public override void OnInitialize(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl)
        {
            // He starts unclickable; the replay of his current state turns clicks on if it is his reward state.
            unitView.SetIsCanClick(false);
            base.OnInitialize(game, gameView, unitView, ctrl);
        }

        public override IEnumerator OnUnitStateChanged(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl, UnitState oldState, UnitState newState)
        {
            UnitViewCtrlInvestorReward investorRewardCtrl = ctrl as UnitViewCtrlInvestorReward;

            if (investorRewardCtrl == null)
                yield break;

            // Leaving runs first: clicks off, then the icon and vfx are removed before any
            // re-entry creates them again.
            if (oldState is UnitStateInvestorReward)
            {
                unitView.SetIsCanClick(false);
                RemoveIcon(game, gameView, investorRewardCtrl);
                RemoveVfx(investorRewardCtrl);
            }

            if (newState is UnitStateInvestorReward)
            {
                unitView.SetIsCanClick(true);
                InstantiateIcon(game, gameView, investorRewardCtrl);
                InstantiateVfx(investorRewardCtrl);
            }

            yield break;
        }

        public override void OnUnitClicked(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl)
        {
            // Base click handling runs first; after it the game view is cast to GardenGameView to
            // reach the dialog event, which is raised only if it has listeners.
            base.OnUnitClicked(game, gameView, unitView, ctrl);
            (gameView as GardenGameView).ViewEventInvestorRewardDialogOpen?.Invoke(EventDataPool.instance.GetViewEventInvestorRewardDialogOpenData());
        }

        private void RemoveVfx(UnitViewCtrlInvestorReward ctrl)
        {
            // Destroying and then clearing the field lets a later entry create a fresh vfx.
            if (ctrl.VfxInstance != null)
            {
                GameObject.Destroy(ctrl.VfxInstance);
                ctrl.VfxInstance = null;
            }
        }

        private GameObject InstantiateVfx(UnitViewCtrlInvestorReward ctrl)
        {
            if (ctrl.VfxInstance != null)
            {
                // already instantiated
                return ctrl.VfxInstance;
            }

            // instantiate new vfx
            ctrl.VfxInstance = ctrl.vfxPrefab?.Instantiate();
            // With no prefab the field stays null and null is returned, so the next entry tries
            // again.
            if (ctrl.VfxInstance != null)
            {
                // Without a locVfx the instance keeps its place from Instantiate and has no parent
                // here.
                if (ctrl.locVfx != null)
                {
                    ctrl.VfxInstance.transform.SetParent(ctrl.locVfx, false);
                }
                return ctrl.VfxInstance;
            }
            else
            {
                return null;
            }
        }
    }
}
