/*
 * Shows the harvest icon while a sanctuary pot is in the can-harvest state and removes it when
 * that state is left; removal comes before creation, so a can-harvest to can-harvest change
 * rebuilds the icon.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public class DecorViewCompSanctuaryPotCanHarvestController : DecorViewCompUIIconController
    {
        public override System.Collections.IEnumerator OnDecorSlotStateChanged(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp, DecorSlotState oldState, DecorSlotState newState)
        {
            var c = comp as DecorViewCompSanctuaryPotCanHarvest;
            if (c == null) yield break;

            if (oldState is DecorSlotStateCanHarvest)
            {
                RemoveIcon(game, gameView, c);
            }

            if (newState is DecorSlotStateCanHarvest)
            {
                InstantiateIcon(game, gameView, c);
            }

            yield break;
        }
    }
}
