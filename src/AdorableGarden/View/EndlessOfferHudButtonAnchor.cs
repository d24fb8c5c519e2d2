using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// EndlessOfferHudButtonAnchor; EndlessOfferHudButtonAnchorExt holds its logic.
    /// </summary>
    public class EndlessOfferHudButtonAnchor : MonoBehaviour
    {
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            EndlessOfferHudButtonAnchorExt.OnInitialize(game, gameView, this);
        }

        public bool IsDisplayButton() => EndlessOfferHudButtonAnchorExt.IsDisplayButton(game, gameView, this);

        public void OnModelEventEndlessOfferChanged(ModelEventEndlessOfferChangedData eventData) => EndlessOfferHudButtonAnchorExt.OnModelEventEndlessOfferChanged(game, gameView, this, eventData);

        public void OnModelEventEndlessOfferPurchased(ModelEventEndlessOfferPurchasedData eventData) => EndlessOfferHudButtonAnchorExt.OnModelEventEndlessOfferPurchased(game, gameView, this, eventData);
    }
}
