using System;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Asks the player to confirm buying an offer; the parts a prefab lacks are left null. Accepting
    /// hands over to AcceptCallback, which closes the dialog when the purchase may go ahead.
    /// </summary>
    public class StoreBuyConfirmDialog : UIOverlay
    {
        public UIAnchor anchorOffer;
        public UIResource buyCost;
        public UIResource buyAltCost;
        public GameObject buyAltCostPanel;
        public TMP_Text itemText;
        public UIObjectPool offerItemInfoPool;
        public UIObjectPool offerItemNameCountPool;
        public UIButton acceptButton;

        public Action AcceptCallback { get; set; }

        /// <summary>
        /// A blank prefab has no cost view, no pool of the offer's item infos and no accept button: they are made here,
        /// as the prefab's children, and the accept button accepts.
        /// </summary>
        void Awake()
        {
            if (buyCost == null)
            {
                buyCost = new GameObject("BuyCost").AddComponent<UIResource>();
                buyCost.transform.SetParent(transform, false);
            }
            if (offerItemInfoPool == null)
            {
                offerItemInfoPool = new GameObject("OfferItemInfoPool").AddComponent<UIObjectPool>();
                offerItemInfoPool.transform.SetParent(transform, false);
            }
            if (acceptButton == null)
            {
                acceptButton = new GameObject("AcceptButton").AddComponent<Button>().gameObject.AddComponent<UIButton>();
                acceptButton.transform.SetParent(transform, false);
            }
            acceptButton.onClick.AddListener(OnAcceptButtonClick);
        }

        public void OnAcceptButtonClick()
        {
            AcceptCallback?.Invoke();
        }
    }
}
