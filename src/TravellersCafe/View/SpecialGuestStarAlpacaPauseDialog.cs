using Miraren.UI;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The star alpaca's game paused: the rewards found so far and a button to the rules.
    /// </summary>
    public class SpecialGuestStarAlpacaPauseDialog : UIOverlay
    {
        public SpecialGuestStarAlpacaItemPreviews itemPreviews;
        public Button howToPlayButton;
    }
}
