/*
 * Shows a unit waiting as a neighbor: clickable, with an icon and a vfx. Clicking opens the
 * neighbor info view for the avatar manager's waiting neighbor. The vfx is not a child of the
 * unit. It sits under the game view's world parent and follows the control's vfx location through
 * FollowObject. On leaving the state, the vfx gets a "Hide" animator trigger instead of being
 * destroyed here.
 */
using System.Collections;
using UnityEngine;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public class UnitViewCtrlNeighborWaitHandler : UnitViewCtrlClickableHandler
    {
        public override IEnumerator OnUnitStateChanged(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl, UnitState oldState, UnitState newState)
        {
            UnitViewCtrlNeighborWait neighborCtrl = ctrl as UnitViewCtrlNeighborWait;

            if (neighborCtrl == null)
                yield break;

            // The exit step runs first; it drops the vfx reference, so entry then creates a new
            // vfx.
            if (oldState is UnitStateNeighborWait)
            {
                unitView.SetIsCanClick(false);
                RemoveIcon(game, gameView, neighborCtrl);
                RemoveVfx(neighborCtrl);
            }

            if (newState is UnitStateNeighborWait)
            {
                unitView.SetIsCanClick(true);
                InstantiateIcon(game, gameView, neighborCtrl);
                InstantiateVfx(gameView, neighborCtrl);
            }

            yield break;
        }

        public override void OnUnitClicked(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl)
        {
            base.OnUnitClicked(game, gameView, unitView, ctrl);
            GardenGame gardenGame = game as GardenGame;
            // The game is cast to GardenGame, and the neighbor shown is whichever the avatar
            // manager holds as waiting when the click happens.
            gardenGame.OpenNeighborInfoView(gameView as GardenGameView, gardenGame.avatarManager.waitingNeighbor);
        }

        private void RemoveVfx(UnitViewCtrlNeighborWait ctrl)
        {
            if (ctrl.VfxInstance != null)
            {
                // The vfx is not destroyed here; its Animator gets "Hide" and the reference is
                // dropped, so the control no longer tracks that object.
                ctrl.VfxInstance.GetComponent<Animator>().SetTrigger("Hide");
                ctrl.VfxInstance = null;
            }
        }

        private GameObject InstantiateVfx(BaseGameView gameView, UnitViewCtrlNeighborWait ctrl)
        {
            if (ctrl.VfxInstance != null)
            {
                // already instantiated
                return ctrl.VfxInstance;
            }

            // instantiate new vfx
            ctrl.VfxInstance = ctrl.vfxPrefab?.Instantiate();

            if (ctrl.VfxInstance != null)
            {
                // SetParent without a second argument keeps the world position, and FollowObject
                // then keeps the vfx on locVfx from the world parent.
                ctrl.VfxInstance.transform.SetParent(gameView.worldParent);
                ctrl.VfxInstance.GetComponent<FollowObject>().SetTarget(ctrl.locVfx);
                return ctrl.VfxInstance;
            }
            else
            {
                return null;
            }
        }
    }
}
