using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.Core
{
    public partial class CoreGame
    {
        /// <summary>
        /// Whether every unlock requirement of the recipe is met; if not, reason names the first one that is not
        /// (or the recipe that does not exist), else it is null.
        /// </summary>
        public bool IsRecipeUnlockRequirementsMet(string recipeId, out string reason)
        {
            CafeRecipeData recipe = CafeRecipeData.GetRecipeById(recipeId);
            if (recipe == null)
            {
                reason = "no recipe " + recipeId;
                return false;
            }
            if (recipe.requirements != null)
            {
                foreach (LootData.Chest requirement in recipe.requirements)
                {
                    if (!IsUnlockRequirementMet(requirement))
                    {
                        reason = requirement.specType + " " + requirement.dropType + " x" + requirement.dropCount;
                        return false;
                    }
                }
            }
            reason = null;
            return true;
        }
    }
}
