using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    public partial class SanctuaryHatchEggOverlay
    {
        /// <summary>
        /// The button that starts hatching the egg.
        /// </summary>
        public UIButton hatchButton;
    }
}
