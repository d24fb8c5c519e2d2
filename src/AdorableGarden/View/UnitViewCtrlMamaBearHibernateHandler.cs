/*
 * Adds a vfx while a unit is in the mama bear hibernate state and removes it once the unit leaves.
 * Unlike the other hibernate handler, it does not touch clickability or icons. The old state is
 * handled before the new one, so staying in the state destroys the vfx and creates it again. The
 * instance is kept on the control's vfxInstance field.
 */
using System.Collections;
using UnityEngine;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public class UnitViewCtrlMamaBearHibernateHandler : UnitViewCtrlHandler
    {
        public override IEnumerator OnUnitStateChanged(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl, UnitState oldState, UnitState newState)
        {
            UnitViewCtrlMamaBearHibernate hibernateCtrl = ctrl as UnitViewCtrlMamaBearHibernate;

            if (hibernateCtrl == null)
                yield break;

            // The removal comes first so a re-entry never leaves two instances.
            if (oldState is UnitStateMamaBearHibernate)
            {
                RemoveVfx(game, gameView, hibernateCtrl);
            }

            if (newState is UnitStateMamaBearHibernate)
            {
                InstantiateVfx(game, gameView, hibernateCtrl);
            }

            yield break;
        }

        private GameObject InstantiateVfx(BaseGame game, BaseGameView gameView, UnitViewCtrlMamaBearHibernate hibernateCtrl)
        {
            // A stored instance is reused, so only one vfx exists per control.
            if (hibernateCtrl.vfxInstance == null)
            {
                hibernateCtrl.vfxInstance = hibernateCtrl.vfxPrefab.Instantiate();
                // Parented under locVfx with its local transform kept from the prefab.
                hibernateCtrl.vfxInstance.transform.SetParent(hibernateCtrl.locVfx, false);
            }
            return hibernateCtrl.vfxInstance;
        }

        private void RemoveVfx(BaseGame game, BaseGameView gameView, UnitViewCtrlMamaBearHibernate hibernateCtrl)
        {
            if (hibernateCtrl.vfxInstance != null)
            {
                GameObject.Destroy(hibernateCtrl.vfxInstance);
                // Clearing the field after Destroy lets the next entry create a new one.
                hibernateCtrl.vfxInstance = null;
            }
        }
    }

}
