using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The camp's spade claim dialog, with the producing staff member's animation.
    /// </summary>
    public class CampTipsClaimView : TipsClaimView
    {
        public UISpriteSheetAnim unitAnim;
    }
}
