using System.Collections;

namespace Miraren.TravellersCafe.View
{
    public partial class UIChestOpeningView
    {
        /// <summary>
        /// Waits while the chests are shown: until the player has gone through them and the view has closed.
        /// </summary>
        public IEnumerator WaitForLootGainDone()
        {
            while (isOpen)
            {
                yield return null;
            }
        }
    }
}
