using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    public partial class SanctuaryMissingIngredientsDialog
    {
        /// <summary>
        /// The button that refills the missing ingredients.
        /// </summary>
        public UIButton refillButton;
    }
}
