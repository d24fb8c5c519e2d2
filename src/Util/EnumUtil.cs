namespace Miraren.Util
{
    public static partial class EnumUtil
    {
        /// <summary>
        /// All values of the enum, ordered by value, each once (a name that aliases another value
        /// adds no value of its own).
        /// </summary>
        public static T[] GetValues<T>() where T : struct, System.Enum
        {
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Distinct((T[])System.Enum.GetValues(typeof(T))));
        }

        /// <summary>
        /// The enum value with the given name (case-sensitive); throws for an unknown name.
        /// </summary>
        public static T ParseEnum<T>(this string name) where T : struct, System.Enum
        {
            return (T)System.Enum.Parse(typeof(T), name);
        }
    }
}
