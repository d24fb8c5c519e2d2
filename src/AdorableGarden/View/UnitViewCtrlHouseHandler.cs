/*
 * Makes house units clickable as soon as their view is initialized; this handler never turns
 * clicking off.
 */
using UnityEngine;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public class UnitViewCtrlHouseHandler : UnitViewCtrlHandler
    {
        public override void OnInitialize(AdorableGarden.Model.BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl)
        {
            base.OnInitialize(game, gameView, unitView, ctrl);
            unitView.SetIsCanClick(true);
        }
    }
}
