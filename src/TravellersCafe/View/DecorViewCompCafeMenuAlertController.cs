/*
 * Toggles an alert over the cafe menu decor whenever any recipe can be unlocked. The 10 FPS tick
 * counts frames on the component, and every tenth tick runs a check that scans all recipes and
 * stops at the first unlockable one. The alert child is added or removed only when the result
 * differs from isAlertDisplayed, so anchorAlert changes only on transitions.
 */
using System.Collections.Generic;
using UnityEngine;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using Miraren.Util;

namespace Miraren.TravellersCafe.View
{
    public class DecorViewCompCafeMenuAlertController : DecorViewCompController
    {
        public override void OnUpdate10FPS(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
        {
            base.OnUpdate10FPS(game, gameView, decorView, comp);

            DecorViewCompCafeMenuAlert cafeMenuAlert = comp as DecorViewCompCafeMenuAlert;

            // Counts 0, 10, 20… run the check, so the first check happens on the first tick.
            if ((comp as DecorViewCompCafeMenuAlert).updateFrameCount % 10 == 0)
            {
                OnUpdate1FPS(game, gameView, decorView, comp);
            }

            cafeMenuAlert.updateFrameCount++;
        }

        void OnUpdate1FPS(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
        {
            DecorViewCompCafeMenuAlert cafeMenuAlert = (comp as DecorViewCompCafeMenuAlert);

            // Until the basic tutorial is complete, the check returns early and the alert keeps
            // whatever state it already had.
            if (!game.tutorialManager.IsTutorialComplete(CoreGameSettings.GetSettings().lastBasicTutorialId))
            {
                // hide before tutorial completion
                return;
            }

            List<CafeRecipeData> cafeRecipes = CafeRecipeData.GetAllRecipes();

            bool isAlertActive = false;

            foreach (CafeRecipeData recipe in cafeRecipes)
            {
                if (game.IsCanUnlockRecipe(recipe.templateId))
                {
                    // enough materials for a recipe, show alert icon
                    isAlertActive = true;
                    break;
                }
            }

            // Comparing with the stored flag avoids calling AddChild or RemoveChild every second.
            // The flag therefore has to stay in step with anchorAlert's actual child.
            if (cafeMenuAlert.isAlertDisplayed != isAlertActive)
            {
                // state changed
                if (isAlertActive)
                {
                    cafeMenuAlert.anchorAlert.AddChild();
                }
                else
                {
                    cafeMenuAlert.anchorAlert.RemoveChild();
                }

                cafeMenuAlert.isAlertDisplayed = isAlertActive;
            }
        }
    }
}
