/*
 * Adds GetName extensions to Ingredient, Origin and Taste. Each one passes the value's ToString()
 * result through the DropTypeToString extension.
 */
using Miraren.Loot;

namespace Miraren.TravellersCafe.Template {
    public static class IngredientExtension {
        public static string GetName( this Ingredient ingredient ) => ingredient.ToString().DropTypeToString();
    }

    public static class OriginExt {
        public static string GetName( this Origin origin ) => origin.ToString().DropTypeToString();
    }

    public static class TasteExt {
        public static string GetName( this Taste taste ) => taste.ToString().DropTypeToString();
    }
}
