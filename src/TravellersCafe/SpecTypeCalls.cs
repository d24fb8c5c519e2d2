namespace Miraren.TravellersCafe
{
    /// <summary>
    /// The spec type lookups of SpecTypeExt and CoreGameExtension, called on the spec type.
    /// </summary>
    public static class SpecTypeCalls
    {
        public static bool IsEventToken(this SpecType specType) => Loot.SpecTypeExt.IsEventToken(specType);

        public static bool IsEventConsumable(this SpecType specType) => Loot.SpecTypeExt.IsEventConsumable(specType);

        public static bool IsResource(this SpecType specType) => Loot.SpecTypeExt.IsResource(specType);

        public static string GetTipsDecorSlotIdBySpecType(this SpecType specType) => Core.CoreGameExtension.GetTipsDecorSlotIdBySpecType(specType);

        public static string GetDataKeyTipsCache(this SpecType specType) => Core.CoreGameExtension.GetDataKeyTipsCache(specType);
    }
}
