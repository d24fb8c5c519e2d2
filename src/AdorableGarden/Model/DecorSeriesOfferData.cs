using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The decor series offer of one shop window: the decor it offers (in step order), the festival
    /// set they came from, the last step bought (-1 before the first) and the pick history the
    /// generator draws with. The pick history outlives the window.
    /// </summary>
    public class DecorSeriesOfferData
    {
        public string windowId;
        public string festivalSetId;
        public List<string> offerDecorIds = new List<string>();
        public int boughtStepIndex = -1;
        public DailyDecorGenManager genManager;

        public DailyDecorGenManager GetOrCreateGenManager()
        {
            if (genManager == null)
            {
                genManager = new DailyDecorGenManager();
            }
            return genManager;
        }

        /// <summary>
        /// Clears the window's offer and progress; the pick history stays.
        /// </summary>
        public void Reset()
        {
            windowId = null;
            festivalSetId = null;
            offerDecorIds.Clear();
            boughtStepIndex = -1;
        }
    }
}
