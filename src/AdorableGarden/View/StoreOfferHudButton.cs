/*
 * Passes the button's setup, countdown and click to StoreOfferHudButtonExt, along with the game
 * and view stored by Initialize. Initialize must therefore run before the other two methods.
 */
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HUD button of one offer (OfferId in OfferSet): its icon and, for a limited-time set, the
    /// time left (StoreOfferHudButtonExt).
    /// </summary>
    public partial class StoreOfferHudButton : MonoBehaviour
    {
        public UIAnchor anchorIcon;
        public TMP_Text timerText;
        public SkySpecialOfferSetBase OfferSet;
        public string OfferId;

        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, SkySpecialOfferSetBase offerSet, string offerId)
        {
            this.game = game;
            this.gameView = gameView;
            OfferSet = offerSet;
            OfferId = offerId;
            // The offer fields are set before this call, so the button already holds its offer
            // while the extension sets it up.
            StoreOfferHudButtonExt.Initialize(game, gameView, this, offerSet, offerId);
        }

        /// <summary>
        /// The class has no Update of its own, so the time left only refreshes when a caller
        /// invokes this.
        /// </summary>
        public void OnUpdateFourFPS() => StoreOfferHudButtonExt.OnUpdateFourFPS(game, gameView, this);

        public void OnButtonClick() => StoreOfferHudButtonExt.OnButtonClick(game, gameView, this);
    }
}
