namespace Miraren.Util
{
    public static partial class EnumUtil
    {
        /// <summary>
        /// How many values the enum declares.
        /// </summary>
        public static int GetValueCount<T>() where T : struct, System.Enum
        {
            return System.Enum.GetValues(typeof(T)).Length;
        }
    }
}
