namespace Miraren.Util
{
    public static class EnumUtil
    {
        /// <summary>
        /// All values of the enum, ordered by value.
        /// </summary>
        public static T[] GetValues<T>() where T : struct, System.Enum
        {
            return (T[])System.Enum.GetValues(typeof(T));
        }
    }
}
