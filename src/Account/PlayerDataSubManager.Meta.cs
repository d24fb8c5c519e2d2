namespace Miraren.Account
{
    public partial class PlayerDataSubManager
    {
        /// <summary>
        /// True while any key holds saving off.
        /// </summary>
        public bool IsSaveLock()
        {
            return saveLocks.Count > 0;
        }
    }
}
