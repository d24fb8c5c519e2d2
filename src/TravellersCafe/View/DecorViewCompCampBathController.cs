/*
 * Camp bath decor controller that only forwards child-unit updates to the base
 * DecorViewCompController. It keeps no state and adds no behaviour of its own.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.Util;
using UnityEngine;
using Miraren.UI;
using Miraren.TravellersCafe.Template;

using DG.Tweening;

namespace Miraren.TravellersCafe.View
{
    public class DecorViewCompCampBathController : DecorViewCompController
    {
        public override void HandleUnitChildUpdated(CoreGameView coreGameView, CoreGame coreGame, DecorView decorView, DecorViewComp comp, Unit unit, UnitState unitState)
        {
            base.HandleUnitChildUpdated(coreGameView, coreGame, decorView, comp, unit, unitState);

            // handled in each unit
        }
    }
}
