/*
 * Makes a camp merchant unit clickable only while it is in the camp merchant state. The end
 * handler runs before the start handler, so a change that stays in the merchant state turns
 * clicking off and then back on. A null unit view is skipped.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.View
{
    public class UnitViewCompCampMerchantController : UnitViewCompController
    {
        public override IEnumerator OnUnitStateChanged(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp, UnitState oldState,
            UnitState newState)
        {
            if (oldState is UnitStateCampMerchant)
            {
                yield return HandleEnd(gameView, unitView, (UnitViewCompCampMerchant)comp);
            }

            if (newState is UnitStateCampMerchant)
            {
                yield return HandleStart(gameView, unitView, (UnitViewCompCampMerchant)comp);
            }
        }

        private IEnumerator HandleStart(CoreGameView gameView, UnitView unitView, UnitViewCompCampMerchant comp)
        {
            unitView?.SetIsCanClick(true);
            yield break;
        }
        private IEnumerator HandleEnd(CoreGameView gameView, UnitView unitView, UnitViewCompCampMerchant comp)
        {
            unitView?.SetIsCanClick(false);
            yield break;
        }
    }
}
