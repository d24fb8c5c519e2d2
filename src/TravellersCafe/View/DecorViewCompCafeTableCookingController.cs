/*
 * Shows the dish being cooked on a cafe table and animates its fill while a child unit is in a
 * cooking state. The coroutine runs once per state change. Entering a cooking state creates the
 * recipe prefab under anchorFood if it is missing, then fills it from 0 to 1 across the state's
 * start-to-end span in server time. Leaving cooking unloads the dish and clears cookingFill, which
 * also ends any fill loop still running.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.Util;
using System;
using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{

    public class DecorViewCompCafeTableCookingController : DecorViewCompController
    {

        public override IEnumerator HandleChildUnitStateUpdated(
            CoreGameView gameView, 
            DecorView decorView, 
            DecorViewComp comp, 
            UnitView unitView, 
            UnitState oldState,
            UnitState newState)
        {

            DecorViewCompCafeTableCooking cookingComp = comp as DecorViewCompCafeTableCooking;

            if (cookingComp == null)
            {
                yield break;
            }

            if (newState is UnitStateCafeCooking)
            {
                // went back to char select or just started cooking...

                UnitStateCafeCooking cookingState = newState as UnitStateCafeCooking;

                // An existing dish child is kept, so only its fill restarts for the new state and
                // nothing is instantiated again.
                if (!cookingComp.anchorFood.IsHaveChild)
                {
                    // instantiate new cooking food (if second dish of unit)

                    CafeRecipeData recipe = CafeRecipeData.GetRecipeById(cookingState.recipeId);

                    cookingComp.anchorFood.SetPrefab(recipe.recipePrefab);

                    cookingComp.cookingFill = cookingComp.anchorFood.AddOrGetChild<SpriteTintFill>();
                }

                DateTimeOffset endTime = cookingState.end;
                DateTimeOffset startTime = cookingState.start;

                TimeSpan totalTime = endTime - startTime;

                // Example: 5 s into a 20 s cook gives fill 0.25. The loop ends at the end time, or
                // earlier if cookingFill is cleared.
                while (cookingComp.cookingFill != null && ServerTimeSubManager.serverTimeNow <= endTime)
                {
                    TimeSpan currentTime = (ServerTimeSubManager.serverTimeNow - startTime);

                    // Clamp01 keeps the fill within 0 to 1 even if server time reads earlier than
                    // the start.
                    cookingComp.cookingFill.fill = Mathf.Clamp01((float)(currentTime.TotalSeconds / totalTime.TotalSeconds));

                    yield return null;
                }

                // After the time runs out, the fill is set to exactly 1, because the last frame
                // inside the loop may have shown slightly less.
                if (cookingComp.cookingFill != null)
                {
                    cookingComp.cookingFill.fill = 1;
                }
            }
            else if (oldState is UnitStateCafeCooking)
            {
                // returning from cooking state to unit choose action... remove dish display

                cookingComp.anchorFood.Unload();
                cookingComp.cookingFill = null;
            }
        }
    }
}
