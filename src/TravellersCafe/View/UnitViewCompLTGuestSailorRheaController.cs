/*
 * Swaps this guest's sprite and a following visual effect while it is in the wait state. Entering
 * wait switches to an optional transform sprite from the unit template and, for longer waits,
 * spawns an effect that tracks the unit. Leaving wait restores the template's normal sprite and
 * hides the effect. The effect instance is kept in the component's transformVfxInstance field, and
 * the old state is handled before the new one.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public class UnitViewCompLTGuestSailorRheaController : UnitViewCompController
    {
        public override IEnumerator OnUnitStateChanged(CoreGame game, CoreGameView gameView, UnitView unitView,
            UnitViewComp comp,
            UnitState oldState, UnitState newState)
        {
            if (comp is not UnitViewCompLTGuestSailorRhea sailorComp)
            {
                yield break;
            }

            //=======================================
            if (oldState is UnitStateWait waitState)
            {
                var templ = Template.UnitData.GetUnitById(sailorComp.Unit.templateId);
                unitView.SetSprite(templ.unitViewSpritePrefab);
                RemoveTransformVfx(game, gameView, unitView, sailorComp);
            }

            if (newState is UnitStateWait waitState2)
            {
                // The transform sprite comes from the template's custom prefab table under
                // "UnitSpriteTransform"; when it is absent the current sprite stays.
                if (Template.UnitData.GetUnitById(sailorComp.Unit.templateId).customPrefabs
                    .TryGetValue("UnitSpriteTransform", out var transformPrefab))
                {
                    unitView.SetSprite(transformPrefab);
                }

                // Only waits longer than 2 get the effect: a wait from 10 to 11.5 spans 1.5 and
                // shows just the sprite swap.
                if ((waitState2.endAt - waitState2.startAt) > 2f)
                {
                    AddTransformVfx(game, gameView, unitView, sailorComp);
                }
            }
        }

        private void AddTransformVfx(CoreGame game, CoreGameView gameView, UnitView unitView,
            UnitViewCompLTGuestSailorRhea sailorComp)
        {
            // Keeps a single effect per unit; a second add while one exists does nothing.
            if (sailorComp.transformVfxInstance != null)
            {
                return;
            }

            sailorComp.transformVfxInstance = sailorComp.transformVfxPrefab.Instantiate();
            sailorComp.transformVfxInstance.GetComponent<FollowObject>().SetTarget(unitView.transform);
        }

        private void RemoveTransformVfx(CoreGame game, CoreGameView gameView, UnitView unitView,
            UnitViewCompLTGuestSailorRhea sailorComp)
        {
            if (sailorComp.transformVfxInstance == null)
            {
                return;
            }

            // The instance is not destroyed here; it is sent the "Hide" trigger and the reference
            // is dropped, so a later add creates a new one.
            sailorComp.transformVfxInstance.GetComponent<Animator>().SetTrigger("Hide");
            sailorComp.transformVfxInstance = null;
        }
    }
}
