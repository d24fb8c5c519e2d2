/*
 * Turns a unit's clickability and its icon on or off as the unit leaves or enters the clickable
 * state. The old state is handled before the new one, so a clickable-to-clickable change ends
 * clickable with a freshly created icon.
 */
using System.Collections;
using UnityEngine;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public class UnitViewCtrlClickableHandler : UnitViewCtrlIconHandler
    {
        public override IEnumerator OnUnitStateChanged(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl, UnitState oldState, UnitState newState)
        {
            UnitViewCtrlClickable clickableCtrl = ctrl as UnitViewCtrlClickable;

            if (clickableCtrl == null)
                yield break;

            if (oldState is UnitStateClickable)
            {
                unitView.SetIsCanClick(false);
                RemoveIcon(game, gameView, clickableCtrl);
            }

            if (newState is UnitStateClickable)
            {
                unitView.SetIsCanClick(true);
                InstantiateIcon(game, gameView, clickableCtrl);
            }

            yield break;
        }
    }

}
