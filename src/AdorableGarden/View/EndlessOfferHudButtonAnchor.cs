/*
 * Holds the endless offer HUD button. OnInitialize stores the game and view, sets up the button,
 * then runs the anchor's Ext setup. Visibility is only set by CheckAndUpdateButtonDisplay, which
 * switches the button's game object from IsDisplayButton. Offer changes and purchases go to the
 * Ext code, which decides when to re-check.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Holds the endless offer HUD button and shows it while the offer runs and another offer
    /// follows the last one bought (EndlessOfferHudButtonAnchorExt).
    /// </summary>
    public class EndlessOfferHudButtonAnchor : MonoBehaviour
    {
        public EndlessOfferHudButton hudButton;

        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // The button is set up before the anchor's Ext setup, so the Ext code can already show
            // or hide a working button.
            hudButton.OnInitialize(game, gameView);
            EndlessOfferHudButtonAnchorExt.OnInitialize(game, gameView, this);
        }

        public void CheckAndUpdateButtonDisplay()
        {
            // The check runs only when this is called; the anchor has no per-frame polling.
            hudButton.gameObject.SetActive(IsDisplayButton());
        }

        public bool IsDisplayButton() => EndlessOfferHudButtonAnchorExt.IsDisplayButton(game, gameView, this);

        public void OnModelEventEndlessOfferChanged(ModelEventEndlessOfferChangedData eventData) => EndlessOfferHudButtonAnchorExt.OnModelEventEndlessOfferChanged(game, gameView, this, eventData);

        public void OnModelEventEndlessOfferPurchased(ModelEventEndlessOfferPurchasedData eventData) => EndlessOfferHudButtonAnchorExt.OnModelEventEndlessOfferPurchased(game, gameView, this, eventData);
    }
}
