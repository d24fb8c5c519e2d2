using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.View;
using Miraren;
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// EndlessOfferHudButton; EndlessOfferHudButtonExt holds its logic.
    /// </summary>
    public class EndlessOfferHudButton : MonoBehaviour
    {
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            EndlessOfferHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnUpdateFourFPS() => EndlessOfferHudButtonExt.OnUpdateFourFPS(game, gameView, this);

        public void OnButtonClick() => EndlessOfferHudButtonExt.OnButtonClick(game, gameView, this);

        public void OnModelEventEndlessOfferChanged(ModelEventEndlessOfferChangedData eventData) => EndlessOfferHudButtonExt.OnModelEventEndlessOfferChanged(game, gameView, this, eventData);

        public void OnModelEventEndlessOfferPurchased(ModelEventEndlessOfferPurchasedData eventData) => EndlessOfferHudButtonExt.OnModelEventEndlessOfferPurchased(game, gameView, this, eventData);
    }
}
