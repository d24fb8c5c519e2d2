namespace Miraren.Util
{
    public static partial class EnumUtil
    {
        /// <summary>
        /// The enum value with the given name (case-sensitive); false for a null or unknown name.
        /// </summary>
        public static bool TryParseEnum<T>(string name, out T value) where T : struct, System.Enum
        {
            return System.Enum.TryParse(name, false, out value) && System.Enum.IsDefined(typeof(T), value);
        }
    }
}
