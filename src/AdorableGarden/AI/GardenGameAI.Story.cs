using System.Collections.Generic;

namespace Miraren.AdorableGarden.AI
{
    public partial class GardenGameAI
    {
        /// <summary>
        /// Who holds the garden paused (a story, a cutscene); it stays paused while anyone does.
        /// </summary>
        private readonly HashSet<string> pauseLocks = new HashSet<string>();

        public void IncPauseLock(string lockId)
        {
            pauseLocks.Add(lockId);
            IsPauseLocked = true;
        }

        public void DecPauseLock(string lockId)
        {
            pauseLocks.Remove(lockId);
            IsPauseLocked = pauseLocks.Count > 0;
        }
    }
}
