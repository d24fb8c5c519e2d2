using Miraren.AdorableGarden.Model;

namespace Miraren
{
    public partial class MetaSaveGame
    {
        /// <summary>
        /// The merge event the player is in, with its energy; null when there is none.
        /// </summary>
        public MergeEventManager mergeEventManager;
    }
}
