/*
 * Handles camping units. A unit is hidden at once while in the camping state and faded back in
 * over 0.25 seconds in any other state. It becomes clickable with an icon while waiting at the
 * tent or waiting to pay. Leaving either waiting state removes the icon, disables clicks and plays
 * the served sound before any new waiting state adds its icon.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public class UnitViewCompCampingController : UnitViewCompUIIconController
    {
        public override IEnumerator OnUnitStateChanged(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp, UnitState oldState,
            UnitState newState)
        {
            // Every state change fades the unit: entering camping gives alpha 0 with time 0, and
            // any other state gives alpha 1 over 0.25 seconds.
            var alpha = 1.0f;
            var time = 0.25f;
            if (newState is UnitStateCamping)
            {
                alpha = 0;
                time = 0;
            }

			if (unitView == null) { SkyDebug.Log($"[UnitViewCompCampingController].OnUnitStateChanged unitView is null"); }

			unitView.Fade(alpha, time);

            if (oldState is UnitStateCampWaitAtTent || oldState is UnitStateCampWaitToPay)
            {
                yield return HandleUnitStateEnd(game, gameView, unitView, (UnitViewCompCamping)comp);
            }

            if (newState is UnitStateCampWaitAtTent)
            {
                yield return HandleUnitStateStart(game, gameView, unitView, (UnitViewCompCamping)comp, false);
            }

            if (newState is UnitStateCampWaitToPay)
            {
                yield return HandleUnitStateStart(game, gameView, unitView, (UnitViewCompCamping)comp, true);
            }
        }

        private IEnumerator HandleUnitStateEnd(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewCompCamping comp)
        {
            unitView.SetIsCanClick(false);
            RemoveIcon(game, gameView, comp);
            Miraren.TravellersCafe.Audio.AudioTrigger.PlaySound("SFX_GuestServed");
            yield break;
        }
        private IEnumerator HandleUnitStateStart(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewCompCamping comp, bool isPay)
        {
            unitView.SetIsCanClick(true);
            // The pay state uses a separate icon prefab from the tent wait.
            InstantiateIcon(game, gameView, comp, isPay ? comp.iconPrefabPay: comp.iconPrefab);
            yield break;
        }
    }
}
