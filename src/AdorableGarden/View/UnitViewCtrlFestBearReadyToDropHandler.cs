/*
 * Puts a festival-specific icon on a bear unit while it is ready to drop, and turns clicks into a
 * flag on the model state. Entering the state takes the icon prefab from the current festival
 * controller. When no festival controller is returned, no icon is created, though clicks are still
 * enabled.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using System.Collections;
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.View
{
    public class UnitViewCtrlFestBearReadyToDropHandler : UnitViewCtrlClickableHandler
    {
        public override IEnumerator OnUnitStateChanged(AdorableGarden.Model.BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl, UnitState oldState, UnitState newState)
        {
            var mamaBearCtrl = ctrl as UnitViewCtrlFestBearReadyToDrop;
            if (mamaBearCtrl == null) yield break;

            // remove icon when leaving the state
            if (oldState is UnitStateFestBearReadyToDrop)
            {
                unitView.SetIsCanClick(false);
                RemoveIcon(game, gameView, mamaBearCtrl);
            }

            if (newState is UnitStateFestBearReadyToDrop)
            {
                unitView.SetIsCanClick(true);

                FestivalController festCtrl = FestivalController.GetCurFestivalController(game);
                var unitIconCtrl = ctrl as UnitViewCtrlIcon;

                if (unitIconCtrl != null && festCtrl != null)
                {
                    SkyAssetPrefab iconPrefab = festCtrl.GetMamaBearReadyToDropIconPrefab();
                    // The prefab is written onto the controller before InstantiateIcon runs, and
                    // it stays there after the unit leaves the state.
                    unitIconCtrl.iconPrefab = iconPrefab;

                    InstantiateIcon(game, gameView, mamaBearCtrl, (SkyAssetPrefab)null);
                }
            }
        }


        public override void OnUnitClicked(AdorableGarden.Model.BaseGame game, BaseGameView gameView,
            UnitView unitView, UnitViewCtrl ctrl)
        {
            base.OnUnitClicked(game, gameView, unitView, ctrl);

            // The unit is read from the model by instance id rather than from the view. A click
            // only sets isClicked on the ready-to-drop state; nothing else happens here.
            Unit u = game.GetUnit(unitView.InstanceId);

            if (u.unitState is UnitStateFestBearReadyToDrop)
            {
                // for mama bear drop interaction
                (u.unitState as UnitStateFestBearReadyToDrop).isClicked = true;
            }
        }
    }
}
