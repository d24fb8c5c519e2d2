using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One slot of the endless offer chain: the item view placed in it sits under itemParent and
    /// moves in along curveToPlacement.
    /// </summary>
    public class EndlessOfferItemPlacement : MonoBehaviour
    {
        public Transform itemParent;
        public Transform[] curveToPlacement;
        public EndlessOfferItemView ItemView { get; private set; }

        public void SetItemView(EndlessOfferItemView itemView)
        {
            ItemView = itemView;
        }

        public void Unload()
        {
            ItemView = null;
        }
    }
}
