using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The cafe truck's acorn tips claim dialog, with the fitted truck's thumbnail.
    /// </summary>
    public class CafeTipsClaimView : TipsClaimView
    {
        public UIAnchor anchorThumbnail;
    }
}
