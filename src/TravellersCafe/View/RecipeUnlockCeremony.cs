using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The ceremony shown when a recipe is unlocked.
    /// </summary>
    public class RecipeUnlockCeremony : UIOverlay
    {
        public TMPro.TMP_Text recipeNameText;

        public string RecipeId { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, string recipeId)
        {
            RecipeId = recipeId;
            recipeNameText?.SetText(recipeId);
        }
    }
}
