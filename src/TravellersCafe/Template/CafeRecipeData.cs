using System.Collections.Generic;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// A dish on the cafe menu: how long it cooks, the stars needed to unlock it and what it is made of.
    /// Recipes are kept in unlock order (fewest stars first).
    /// </summary>
    public partial class CafeRecipeData
    {
        static List<CafeRecipeData> recipes = new List<CafeRecipeData>();

        public string templateId;
        public string name;
        public int cookSec;
        public long starsReq;
        public Ingredient ingredient;
        public Origin origin;
        public Taste taste;
        public LootData.Chest[] requirements;

        public CafeRecipeData(string templateId, int cookSec, long starsReq)
        {
            this.templateId = templateId;
            name = templateId;
            this.cookSec = cookSec;
            this.starsReq = starsReq;
        }

        public static void Add(CafeRecipeData recipe)
        {
            recipes.RemoveAll(r => r.templateId == recipe.templateId);
            recipes.Add(recipe);
            recipes.Sort((a, b) => a.starsReq.CompareTo(b.starsReq));
        }

        public static List<CafeRecipeData> GetAllRecipes()
        {
            return recipes;
        }

        public static CafeRecipeData GetRecipeById(string templateId)
        {
            return recipes.Find(recipe => recipe.templateId == templateId);
        }

        public long GetStarsRequired()
        {
            return starsReq;
        }

        /// <summary>
        /// The last recipe (in star order) that needs fewer stars than stars, or the first recipe if none does.
        /// </summary>
        public static CafeRecipeData BinarySearchLessThanStars(long stars)
        {
            int lo = 0;
            int hi = recipes.Count - 1;
            int found = 0;
            while (lo <= hi)
            {
                int mid = (lo + hi) / 2;
                if (recipes[mid].starsReq < stars)
                {
                    found = mid;
                    lo = mid + 1;
                }
                else
                {
                    hi = mid - 1;
                }
            }
            return recipes[found];
        }
    }

    public enum Ingredient
    {
        None,
        Flour,
        Fruit,
        Vegetable,
        Meat,
        Fish,
        Dairy,
        BeefAndMutton,
        GrainsAndNoodles,
        Pork,
        Poultry,
        Seafood,
        Vegan,
    }

    public enum Origin
    {
        None,
        Local,
        Foreign,
        America,
        Asia,
        Europe,
    }

    public enum Taste
    {
        None,
        Sweet,
        Salty,
        Sour,
        Spicy,
        Heavy,
        Refreshing,
        Savory,
        SweetAndSour,
    }
}
