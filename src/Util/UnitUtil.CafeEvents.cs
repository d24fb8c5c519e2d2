namespace Miraren.Util
{
    public static partial class UnitUtil
    {
        /// <summary>
        /// The chef's unit data id, as the tutorials' dialogs name their speaker.
        /// </summary>
        public const string CHEF_STAFF_UNIT_DATA_ID = STAFF_ID_CHEF;
    }
}
