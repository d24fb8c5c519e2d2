/*
 * Hides a unit when it enters the outhouse state and fades it back to full alpha over 0.25 seconds
 * when it leaves.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public class UnitViewCompCampOuthouseController : UnitViewCompController
    {
        public override IEnumerator OnUnitStateChanged(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp, UnitState oldState,
            UnitState newState)
        {
            if (newState is UnitStateUsingOuthouse)
            {
                unitView.Fade(0);
            }

            // Checked after the entry case, so an outhouse-to-outhouse change hides the unit and
            // then fades it back in.
            if (oldState is UnitStateUsingOuthouse)
            {
                unitView.Fade(1, 0.25f);
            }
            
            yield break;
        }
        
    }
}
