using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The player's progress in the endless offer chain of the event eventId: the index of the
    /// last offer bought (-1 before the first) and the featured outfits picked for its steps.
    /// </summary>
    public class EndlessOfferData
    {
        public string eventId;
        public int boughtIndex = -1;
        public List<string> specificOutfitIds = new List<string>();

        /// <summary>
        /// Starts the chain over for a new event.
        /// </summary>
        public void Reset()
        {
            eventId = null;
            boughtIndex = -1;
            specificOutfitIds.Clear();
        }
    }
}
