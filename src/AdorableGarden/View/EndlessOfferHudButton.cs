/*
 * HUD button of the endless offer chain, with its countdown, alert anchor and alert animator. Each
 * call goes to EndlessOfferHudButtonExt with the game and view stored by OnInitialize.
 * EndlessOfferHudButtonAnchor calls that OnInitialize.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HUD button of the endless offer chain: its countdown, and an alert while the next offer
    /// can be claimed (EndlessOfferHudButtonExt).
    /// </summary>
    public class EndlessOfferHudButton : MonoBehaviour
    {
        public TMP_Text timerText;
        public UIAnchor anchorAlert;
        public Animator alertAnim;

        GardenGame game;
        GardenGameView gameView;

        /// <summary>
        /// This must run before the other methods, which forward the fields it sets.
        /// </summary>
        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            EndlessOfferHudButtonExt.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// The countdown refresh runs on this four-per-second call, not on every frame.
        /// </summary>
        public void OnUpdateFourFPS() => EndlessOfferHudButtonExt.OnUpdateFourFPS(game, gameView, this);

        public void OnButtonClick() => EndlessOfferHudButtonExt.OnButtonClick(game, gameView, this);

        public void OnModelEventEndlessOfferChanged(ModelEventEndlessOfferChangedData eventData) => EndlessOfferHudButtonExt.OnModelEventEndlessOfferChanged(game, gameView, this, eventData);

        public void OnModelEventEndlessOfferPurchased(ModelEventEndlessOfferPurchasedData eventData) => EndlessOfferHudButtonExt.OnModelEventEndlessOfferPurchased(game, gameView, this, eventData);
    }
}
