/*
 * Turns a drop-type name into a localization term for recipe attributes. Three fixed tables map
 * the Ingredient, Origin and Taste enum values to "RecipeIngredient/", "RecipeOrigin/" and
 * "RecipeTaste/" terms. DropTypeToString matches the input against each enum value's name,
 * searching ingredients, then origins, then tastes. It returns the first term found, or the input
 * unchanged when nothing matches.
 */
using System.Collections.Generic;
using Miraren.TravellersCafe.Template;

namespace Miraren.Loot
{
    public static class DropTypeExt
    {
        /// <summary>
        /// Each table is keyed by enum value, but it is searched by comparing value names, so a
        /// value left out of a table can never be matched by DropTypeToString.
        /// </summary>
        private static Dictionary<Ingredient, string> ingredientToTerm = new Dictionary<Ingredient, string> {
            { Ingredient.BeefAndMutton, "RecipeIngredient/BeefAndMutton" },
            { Ingredient.GrainsAndNoodles, "RecipeIngredient/GrainsAndNoodles" },
            { Ingredient.Pork, "RecipeIngredient/Pork" },
            { Ingredient.Poultry, "RecipeIngredient/Poultry" },
            { Ingredient.Seafood, "RecipeIngredient/Seafood" },
            { Ingredient.Vegan, "RecipeIngredient/Vegan" },
        };
        private static Dictionary<Origin, string> originToTerm = new Dictionary<Origin, string>
        {
            { Origin.America, "RecipeOrigin/America" },
            { Origin.Asia, "RecipeOrigin/Asia" },
            { Origin.Europe, "RecipeOrigin/Europe" },
        };
        private static Dictionary<Taste, string> tasteToTerm = new Dictionary<Taste, string>
        {
            { Taste.Heavy, "RecipeTaste/Heavy" },
            { Taste.Refreshing, "RecipeTaste/Refreshing" },
            { Taste.Savory, "RecipeTaste/Savory" },
            { Taste.Spicy, "RecipeTaste/Spicy" },
            { Taste.SweetAndSour, "RecipeTaste/SweetAndSour" },
        };
        /// <summary>
        /// Matching uses the case-sensitive == on ToString() names, so "Pork" gives
        /// "RecipeIngredient/Pork" while "pork" comes back as "pork"; a null input matches nothing
        /// and is returned as null.
        /// </summary>
        public static StringParamLoc DropTypeToString(this string dropType)
        {
            foreach (var ing in ingredientToTerm)
            {
                var type = ing.Key;
                if (type.ToString() == dropType)
                {
                    return ing.Value;
                }
            }
            foreach (var orig in originToTerm)
            {
                if (orig.Key.ToString() == dropType)
                {
                    return orig.Value;
                }
            }
            foreach (var taste in tasteToTerm)
            {
                if (taste.Key.ToString() == dropType)
                {
                    return taste.Value;
                }
            }
            // An unmatched name passes through by implicit conversion to StringParamLoc, so
            // callers cannot tell a term from raw input.
            return dropType;
        }
    }
}
