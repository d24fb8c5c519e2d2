using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The popup that sells one store offer.
    /// </summary>
    public partial class StoreOfferPopupView : Miraren.UI.MetaUI.UIOverlay
    {
        public SkySpecialOffer Offer;
    }
}
