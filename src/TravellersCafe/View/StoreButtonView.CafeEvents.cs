using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
    public partial class StoreButtonView
    {
        /// <summary>
        /// The exclamation badge shown when the store has something the player has not seen.
        /// </summary>
        public UIAnchor anchorAlert;
    }
}
