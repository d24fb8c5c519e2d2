using Miraren.TravellersCafe.Model;

namespace Miraren
{
    public partial class PlayerStatsManager
    {
        /// <summary>
        /// Counts one more of the stat.
        /// </summary>
        public void ModifyStats(PlayStats stat)
        {
            ModifyStats(stat, 1);
        }
    }
}
