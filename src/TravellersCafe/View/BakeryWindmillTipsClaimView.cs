using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The bakery windmill's flour tips claim dialog, with the windmill's thumbnail.
    /// </summary>
    public class BakeryWindmillTipsClaimView : TipsClaimView
    {
        public UIAnchor anchorWindmill;
    }
}
