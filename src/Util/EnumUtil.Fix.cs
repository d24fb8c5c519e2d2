namespace Miraren.Util
{
    public static partial class EnumUtil
    {
        /// <summary>
        /// How many values the enum declares (another name of a value is not counted again).
        /// </summary>
        public static int GetValueCount<T>() where T : struct, System.Enum
        {
            return GetValues<T>().Length;
        }
    }
}
