/*
 * Shows a unit's hibernate state: clickable, with an icon and a vfx attached at the control's vfx
 * location. Leaving the state turns clicks off and removes both; entering turns clicks on and
 * creates them. A click while hibernating resets the hibernate state's inner state to Initial and
 * turns clicks off again. The vfx instance is stored on the control, which is how the create and
 * remove steps find it.
 */
using System.Collections;
using UnityEngine;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public class UnitViewCtrlHibernateHandler : UnitViewCtrlIconHandler
    {
        public override IEnumerator OnUnitStateChanged(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl, UnitState oldState, UnitState newState)
        {
            UnitViewCtrlHibernate hibernateCtrl = ctrl as UnitViewCtrlHibernate;

            if (hibernateCtrl == null)
                yield break;

            if (oldState is UnitStateHibernate)
            {
                unitView.SetIsCanClick(false);
                RemoveIcon(game, gameView, hibernateCtrl);
                RemoveVfx(game, gameView, hibernateCtrl);
            }

            if (newState is UnitStateHibernate)
            {
                unitView.SetIsCanClick(true);
                InstantiateIcon(game, gameView, hibernateCtrl);
                InstantiateVfx(game, gameView, hibernateCtrl);
            }

            yield break;
        }

        public override void OnUnitClicked(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl)
        {
            // The base click handling runs before the hibernate state is reset.
            base.OnUnitClicked(game, gameView, unitView, ctrl);
            UnitState us = unitView.Unit.unitState;
            if(us is UnitStateHibernate)
            {
                (us as UnitStateHibernate).state = UnitStateHibernate.State.Initial;
                // Clicks are turned off right away here, not through a state change.
                unitView.SetIsCanClick(false);
            }
        }

        private GameObject InstantiateVfx(BaseGame game, BaseGameView gameView, UnitViewCtrlHibernate hibernateCtrl)
        {
            // The vfx is created only when none is stored, so entering twice keeps a single
            // instance.
            if (hibernateCtrl.vfxInstance == null)
            {
                hibernateCtrl.vfxInstance = hibernateCtrl.vfxPrefab.Instantiate();
                // SetParent with false keeps the prefab's local transform under locVfx rather than
                // its world position.
                hibernateCtrl.vfxInstance.transform.SetParent(hibernateCtrl.locVfx, false);
            }
            return hibernateCtrl.vfxInstance;
        }

        private void RemoveVfx(BaseGame game, BaseGameView gameView, UnitViewCtrlHibernate hibernateCtrl)
        {
            if (hibernateCtrl.vfxInstance != null)
            {
                GameObject.Destroy(hibernateCtrl.vfxInstance);
                // The reference is cleared after Destroy so the next entry into the state creates
                // a new vfx.
                hibernateCtrl.vfxInstance = null;
            }
        }
    }

}
