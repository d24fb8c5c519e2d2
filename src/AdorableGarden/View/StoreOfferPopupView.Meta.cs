/*
 * This part of the popup stores the game, view and offer, then forwards last-chance changes, the
 * close check, purchase and details clicks, and canceled purchase requests to
 * StoreOfferPopupViewExt. Initialize sets Offer before the Ext runs, so the Ext works with the new
 * offer.
 */
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The offer popup's join to StoreOfferPopupViewExt: its purchase button, the last-chance look
    /// and the purchase status (0 nothing yet, 1 purchase requested, -1 declined).
    /// </summary>
    public partial class StoreOfferPopupView
    {
        public UICostButton purchaseButton;
        public GameObject lastChancePanel;
        public bool IsLastChance;
        /// <summary>
        /// An int rather than a bool so it can hold all three states; this part never writes it.
        /// </summary>
        public int PurchaseStatus;

        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, SkySpecialOffer offer)
        {
            this.game = game;
            this.gameView = gameView;
            Offer = offer;
            StoreOfferPopupViewExt.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// The flag goes through the Ext instead of being written to IsLastChance here.
        /// </summary>
        public void SetIsLastChance(bool isLastChance) => StoreOfferPopupViewExt.SetIsLastChance(game, gameView, this, isLastChance);

        /// <summary>
        /// Whether the popup may close is decided entirely by the Ext.
        /// </summary>
        public override bool IsCanClose() => StoreOfferPopupViewExt.IsCanClose(game, gameView, this);

        public void OnPurchaseButtonClick() => StoreOfferPopupViewExt.OnPurchaseButtonClick(game, gameView, this);

        public void OnDetailsButtonClick() => StoreOfferPopupViewExt.OnDetailsButtonClick(game, gameView, this);

        public void OnPurchaseRequestCanceled() => StoreOfferPopupViewExt.OnPurchaseRequestCanceled(game, gameView, this);
    }
}
