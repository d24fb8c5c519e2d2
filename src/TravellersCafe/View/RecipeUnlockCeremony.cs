using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The ceremony shown when a recipe is unlocked.
    /// </summary>
    public class RecipeUnlockCeremony : UIOverlay
    {
    }
}
