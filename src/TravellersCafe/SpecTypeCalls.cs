namespace Miraren.TravellersCafe
{
    /// <summary>
    /// CoreGameExtension's tips lookups, called on the spec type.
    /// </summary>
    public static class SpecTypeCalls
    {
        public static string GetTipsDecorSlotIdBySpecType(this SpecType specType) => Core.CoreGameExtension.GetTipsDecorSlotIdBySpecType(specType);

        public static string GetDataKeyTipsCache(this SpecType specType) => Core.CoreGameExtension.GetDataKeyTipsCache(specType);
    }
}
