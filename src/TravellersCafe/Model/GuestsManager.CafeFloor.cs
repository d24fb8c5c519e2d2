using System.Collections.Generic;

namespace Miraren.TravellersCafe.Model
{
    public partial class GuestsManager
    {
        /// <summary>
        /// Per special guest (by guest index): how many picks ago it was last picked; guests long unpicked weigh more.
        /// </summary>
        public Dictionary<int, int> specialUnitLastPicked = new Dictionary<int, int>();
    }
}
