/*
 * Chooses which recipe a guest orders. A guest that is not yet unlocked gets its favorite recipe
 * whenever one is found. Otherwise a weighted draw picks a cook-time category (Fast, Average or
 * Slow), and a second weighted draw picks an unlocked recipe in that category. Two counters on the
 * instance persist between calls. An option's counter grows each time it loses a draw and resets
 * when it wins, so its weight climbs with its losing streak. Category weights are also scaled by
 * the orders the tables currently hold.
 */
using System.Collections.Generic;
using Miraren.Numeric;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    public class CafeRecipePickerAI
    {
        // Note: This variables for tracking the number of execution since last time we executed a recipe.
        // If the value is 0, that means we just executed, 1 - we skip this recipe last time.
        private Dictionary<string, int> noPickCount = new Dictionary<string, int>();

        public enum CookSecCategory
        {
            None,
            Fast,
            Average,
            Slow
        }

        /// <summary>
        /// None has no entry here and is never added to the valid categories.
        /// </summary>
        private Dictionary<CookSecCategory, int> lastCategoryPickCount =
            new Dictionary<CookSecCategory, int>()
        {
            {CookSecCategory.Fast, 0},
            {CookSecCategory.Average, 0},
            {CookSecCategory.Slow, 0}
        };
        
        #region Logic methods
        
        public string PickRecipe(GameLogicContext context, string guestTemplateId)
        {
            var favRecipeId = GetFavoriteRecipe(guestTemplateId);
            var favRecipeIndex = GetRecipeIndex(favRecipeId);
            
            var rnd = context.game.Random.Range(SkyNum.Zero, SkyNum.One);

            // A null or unknown favorite gives index -1 and falls through to the category draw.
            if (favRecipeIndex >= 0 && !context.game.IsGuestUnlocked(guestTemplateId))
            {
                return favRecipeId;
            }
            
            return PickRecipeByCategories(context, favRecipeIndex);
        }

        /// <summary>
        /// Thresholds are in seconds. For example, 36 gives Slow, 20 and 35 give Average, and 19
        /// gives Fast.
        /// </summary>
        public static CookSecCategory GetCategoryByCookSec(int cookSec)
        {
            if (cookSec >= 36)
            {
                return CookSecCategory.Slow;
            }
            if (cookSec >= 20)
            {
                return CookSecCategory.Average;
            }

            return CookSecCategory.Fast;
        }

        /// <summary>
        /// Returns a weight multiplier of 1, 0.5 or 0 for a category, based on how many tables
        /// already hold orders of that category. Fast always returns 1.
        /// </summary>
        private float GetCategoryMulByTableStatus(GameLogicContext context, CookSecCategory category)
        {
            if (category == CookSecCategory.Fast)
            {
                return 1;
            }
            var tables = (context.ai.aiCoreGame as AIDispatchCoreGame).aiDispatcherTables.aiDispatcherChildren;
            var cntSlow = 0;
            var cntLowWaitSlow = 0;
            var cntAve = 0;
            var cntLowWaitAve = 0;
            // Counts the current orders of each table by category, and separately counts those
            // with a wait value of 10 or less.
            foreach (var table in tables)
            {
                var tableInfo = (table as AIDispatchTable);
                tableInfo.GetCurOrderInfo(context, out var tableCategory, out var tableWaitSec);
                if (tableCategory == CookSecCategory.Average)
                {
                    cntAve++;
                    if (tableWaitSec <= 10)
                    {
                        cntLowWaitAve++;
                    }
                }
                else if (tableCategory == CookSecCategory.Slow)
                {
                    cntSlow++;
                    if (tableWaitSec <= 10)
                    {
                        cntLowWaitSlow++;
                    }
                }
            }

            var needThreshold = 2;
            var worryThreshold = 3;
            var cntSlowOrder = category == CookSecCategory.Average ? cntAve : cntSlow;
            var cntLowWaitSlowOrder = category == CookSecCategory.Average ? cntLowWaitAve : cntLowWaitSlow;
            
            // With no Slow orders, Average tolerates one more order: the thresholds are 3 and 4
            // instead of 2 and 3.
            if (category == CookSecCategory.Average && cntSlow <= 0)
            {
                needThreshold = 3;
                worryThreshold = 4;
            }
            
            if (cntSlowOrder < needThreshold)
            {
                return 1;
            } 
            if (cntSlowOrder >= worryThreshold)
            {
                return 0;
            }
            // Only a count equal to needThreshold reaches this point, for example exactly 2 Slow
            // orders. It gets 0.5 if any of them has a wait value of 10 or less, and 0 otherwise.
            if (cntLowWaitSlowOrder > 0)
            {
                return 0.5f;
            }

            return 0;
        }

        /// <summary>
        /// Fast is always allowed. Average is added when the favorite is Average or Slow, and Slow
        /// only when the favorite is Slow. All three are allowed when there is no favorite.
        /// </summary>
        private string PickRecipeByCategories(GameLogicContext context, int favRecipeIndex)
        {
            // Index 0 must be fast recipes
            var recipes = CafeRecipeData.GetAllRecipes();
            var validCategories = new List<CookSecCategory>();
            
            validCategories.Add(CookSecCategory.Fast);
            if (favRecipeIndex >= 0)
            {
                var favCategory = GetCategoryByCookSec(recipes[favRecipeIndex].cookSec);
                if (favCategory == CookSecCategory.Average)
                {
                    validCategories.Add(CookSecCategory.Average);
                }
                else if (favCategory == CookSecCategory.Slow)
                {
                    validCategories.Add(CookSecCategory.Average);
                    validCategories.Add(CookSecCategory.Slow);
                }
            }
            else
            {
                validCategories.Add(CookSecCategory.Average);
                validCategories.Add(CookSecCategory.Slow);
            }

            var totalWeight = 0f;
            var weights = new List<float>();
            
            for (int i = 0; i < validCategories.Count; i++)
            {
                var category = validCategories[i];
                var weightMulByTable = GetCategoryMulByTableStatus(context, category);
                var lastPickCount = lastCategoryPickCount[category];

                // The weight is 0.1 + 1.33^n - 1, capped so the sum stays finite. For example, n =
                // 0 gives 0.1, n = 1 gives 0.43 and n = 3 gives about 1.45. A table multiplier of
                // 0 removes the category from the draw.
                var weight = 0.1f + Mathf.Min(3.4028235e+37f, (Mathf.Pow(1.33f, lastPickCount) - 1));
                weight *= weightMulByTable;
                totalWeight += weight;
                weights.Add(weight);
            }

            // pickCategory stays Fast if no entry wins. Every category except the winner,
            // including those after it, has its losing count increased.
            var rndWeight = context.game.Random.Range(0f, totalWeight);
            var pickCategory = CookSecCategory.Fast;;
            for (int i = 0; i < validCategories.Count; i++)
            {
                var category = validCategories[i];
                rndWeight -= weights[i];
                if (rndWeight <= 0 && weights[i] > 0)
                {
                    rndWeight = float.MaxValue; // to ignore all remain entries in pool
                    pickCategory = category;
                    lastCategoryPickCount[category] = 0;
                }
                else
                {
                    lastCategoryPickCount[category]++;
                }
            }
            
            return PickRecipeBySpecificCategory(context, pickCategory, favRecipeIndex);
        }

        /// <summary>
        /// A favorite in the requested category is returned on half of the draws. Otherwise the
        /// method draws among unlocked recipes of that category, weighting each one by how many
        /// draws it has lost.
        /// </summary>
        private string PickRecipeBySpecificCategory(GameLogicContext context, CookSecCategory category, int favRecipeIndex)
        {
            // Favorite recipe has 50% extra chance
            var recipes = CafeRecipeData.GetAllRecipes();
            if (favRecipeIndex >= 0)
            {
                var favRecipe = recipes[favRecipeIndex];
                if (GetCategoryByCookSec(favRecipe.cookSec) == category)
                {
                    if (context.game.Random.Range(0f, 1f) <= 0.5f)
                    {
                        return favRecipe.templateId;
                    }
                }
            }

            // Get recipeIds by category sorted desc
            var recipeIds = new List<string>();
            // Candidates are scanned from the favorite's index down to 0, or from the last recipe
            // when there is no favorite. Recipes ranked above the favorite are therefore never
            // offered, and the list runs from highest index to lowest.
            var recipeUnlockedIndex = favRecipeIndex;
            if (recipeUnlockedIndex < 0)
            {
                recipeUnlockedIndex = CafeRecipeData.GetAllRecipes().Count - 1;
            }
            for (int i = recipeUnlockedIndex; i >= 0; i--)
            {
                var recipe = recipes[i];
                if (GetCategoryByCookSec(recipe.cookSec) != category)
                {
                    continue;
                }

                if (!context.game.IsRecipeUnlocked(recipe.templateId))
                {
                    continue;
                }
                
                recipeIds.Add(recipe.templateId);
            }

            // Example with 4 candidates: baseExp is 1.25. An id not yet stored reads 8 and weighs
            // about 5.06, while one that just won reads 0 and weighs 0.1. With no candidates the
            // loops do nothing and the fallback below is returned.
            var baseExp = 1 + 1f / (recipeIds.Count);
            var totalWeight = 0f;
            var weights = new List<float>();
            for (int i = 0; i < recipeIds.Count; i++)
            {
                var recipeId = recipeIds[i];
                var weight = 0.1f + Mathf.Min(3.4028235e+37f, (Mathf.Pow(baseExp,
                                 GetNoPickCount(recipeId, recipeIds.Count * 2)) - 1));
                weights.Add(weight);
                totalWeight += weight;
            }

            var rnd = context.game.Random.Range(0f, totalWeight);

            // The fallback is the favorite, or the first recipe when there is no favorite.
            var pickRecipeId = favRecipeIndex >= 0 
                ? recipes[favRecipeIndex].templateId 
                : recipes[0].templateId;
            // The winner resets to 0. Every other candidate, before or after the winner, is
            // incremented.
            for (int i = 0; i < recipeIds.Count; i++)
            {
                rnd -= weights[i];
                if (rnd <= 0)
                {
                    pickRecipeId = recipeIds[i];
                    ResetNoPickCount(recipeIds[i]);
                    rnd = float.MaxValue; // to ignore all remain entries in pool
                }
                else
                {
                    IncNoPickCount(recipeIds[i]);
                }
            }

            return pickRecipeId;
        }
        
        // Margin not work well by using noPickCount
        private string PickRecipeByFrequency(GameLogicContext context, int favoriteRecipeIndex)
        {
            // A favorite at index 0, or none at all, returns the first recipe.
            if (favoriteRecipeIndex <= 0)
            {
                return CafeRecipeData.GetAllRecipes()[0].templateId;
            }
            
            var total = SkyNum.Zero;
            var marginMul = SkyNum.One + SkyNum.One / favoriteRecipeIndex; 
            
            var recipes = CafeRecipeData.GetAllRecipes();
            for (int i = 0; i < favoriteRecipeIndex; i++)
            {
                var noPickCount = GetNoPickCount(recipes[i].templateId);
                var curMul = SkyNumUtil.Pow(marginMul, noPickCount); 
                total += curMul;
            }

            var randomValue = context.game.Random.Range(SkyNum.Zero, total);

            for (int i = 0; i < favoriteRecipeIndex; i++)
            {
                var noPickCount = GetNoPickCount(recipes[i].templateId);
                var curMul = SkyNumUtil.Pow(marginMul, noPickCount); 
                randomValue -= curMul;
                if (randomValue <= 0)
                {
                    return recipes[i].templateId;
                }
            }
            
            return CafeRecipeData.GetAllRecipes()[favoriteRecipeIndex].templateId;
        }
        #endregion Logic methods

        #region Helper methods
        
        /// <summary>
        /// Linear scan by template id. It returns -1 when nothing matches, including for a null id.
        /// </summary>
        private int GetRecipeIndex(string recipeId)
        {
            var recipes = CafeRecipeData.GetAllRecipes();
            for (int i = 0; i < recipes.Count; i++)
            {
                if (recipes[i].templateId == recipeId)
                {
                    return i;
                }
            }

            return -1;
        }

        #region No Pick Count Helpers

        private int GetNoPickCount(string recipeId, int defaultValue = 0)
        {
            if (noPickCount.ContainsKey(recipeId))
            {
                return noPickCount[recipeId];
            }

            return defaultValue;
        }

        private void ResetNoPickCount(string recipeId)
        {
            if (!noPickCount.ContainsKey(recipeId))
            {
                noPickCount.Add(recipeId, 0);
            }
            else
            {
                noPickCount[recipeId] = 0;
            }
        }

        /// <summary>
        /// An absent id is stored as 0 and then incremented to 1. So an id first read with the 2n
        /// default keeps only 1 after losing its first draw.
        /// </summary>
        private void IncNoPickCount(string recipeId)
        {
            if (!noPickCount.ContainsKey(recipeId))
            {
                noPickCount.Add(recipeId, 0);
            }
            
            noPickCount[recipeId]++;
        }
        
        #endregion No Pick Count Helpers
        
        /// <summary>
        /// Limited-time guests have no favorite. Otherwise the favorite is the first RecipeID
        /// unlock requirement's dropType, or failing that, the recipe found by searching with the
        /// guest's effective star level.
        /// </summary>
        private string GetFavoriteRecipe(string guestTemplateId)
        {
            var guestUnit = UnitData.GetUnitById(guestTemplateId) as GuestUnitData;
            if (guestUnit is LimitedTimeGuestUnitData)
            {
                return null;
            }

            var requirements = guestUnit.unlockRequirements;
            if (requirements != null)
            {
                foreach (var requirement in requirements)
                {
                    if (requirement.specType == SpecType.RecipeID)
                    {
                        return requirement.dropType;
                    }
                }
            }
            
            var starIndex = guestUnit.effectiveStarLvl;
            var recipes = CafeRecipeData.GetAllRecipes();
            return (CafeRecipeData.BinarySearchLessThanStars(starIndex)).templateId;
        }

        #endregion Helper methods
    }
}
