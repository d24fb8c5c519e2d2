/*
 * Opens the recipe unlock ceremony overlay for the unlocked recipe, built from the prefab named in
 * the current A/B test data. The coroutine ends right after Open and does not wait for the overlay
 * to close.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;

using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventRecipeUnlockedViewHandler : ModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            ModelEventRecipeUnlockedData myEventData = eventData as ModelEventRecipeUnlockedData;
            var recipeUnlockCeremonyPrefab = MonoBehaviourSingleton<ABTestManager>.instance.GetData().recipeUnlockCeremonyPrefab;
            var recipeUnlockCeremony = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<RecipeUnlockCeremony>(recipeUnlockCeremonyPrefab);
            recipeUnlockCeremony.Initialize(coreGame, coreGameView, myEventData.recipeId);
            recipeUnlockCeremony.Open();
            yield break;
        }
    }
}
