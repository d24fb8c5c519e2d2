/*
 * Whenever a unit enters or leaves the bath state, it is set to alpha 0 and then faded back to 1
 * over 0.25 seconds, which marks the change on screen.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using UnityEngine;


namespace Miraren.TravellersCafe.View
{
    public class UnitViewCompCampBathController : UnitViewCompController
    {
        public override IEnumerator OnUnitStateChanged(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp, UnitState oldState,
            UnitState newState)
        {
            if (newState is UnitStateUsingBath)
            {
                unitView.Fade(0);
                unitView.Fade(1, 0.25f);
            }

            if (oldState is UnitStateUsingBath)
            {
                unitView.Fade(0);
                unitView.Fade(1, 0.25f);
            }
            
            yield break;
        }
    }
}
