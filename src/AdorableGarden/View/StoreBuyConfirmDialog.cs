using System;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The garden store's buy confirmation: what is bought (offerItemInfoPool), its cost button,
    /// and what runs on accept.
    /// </summary>
    public class StoreBuyConfirmDialog : UIOverlay
    {
        public UICostButton buyButton;
        public UIObjectPool offerItemInfoPool;

        public string BuyId { get; set; }
        public Action AcceptCallback { get; set; }

        /// <summary>
        /// A blank prefab has no parts: the cost button (running the accept) and the pool of item
        /// infos are blank children.
        /// </summary>
        void Awake()
        {
            Miraren.TravellersCafe.View.BlankPrefabParts.Add(this).buyButton.onClick = OnAcceptButtonClick;
        }

        public void OnAcceptButtonClick()
        {
            AcceptCallback?.Invoke();
        }
    }
}
