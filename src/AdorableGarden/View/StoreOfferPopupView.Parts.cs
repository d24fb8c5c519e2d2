using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class StoreOfferPopupView
    {
        /// <summary>
        /// A blank prefab has no parts: the purchase button (running the purchase) and the
        /// last-chance panel are blank children.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this).purchaseButton.onClick = OnPurchaseButtonClick;
        }
    }
}
