using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// EndlessOfferView; EndlessOfferViewExt holds its logic.
    /// </summary>
    public class EndlessOfferView : UIOverlay
    {
        Model.GardenGame game;
        GardenGameView gameView;

        public void Initialize(Model.GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            EndlessOfferViewExt.Initialize(game, gameView, this);
        }

        public void OnUnload() => EndlessOfferViewExt.OnUnload(game, gameView, this);

        public void OnUpdateFourFPS() => EndlessOfferViewExt.OnUpdateFourFPS(game, gameView, this);

        public void OnModelEventEndlessOfferChanged(ModelEventEndlessOfferChangedData eventData) => EndlessOfferViewExt.OnModelEventEndlessOfferChanged(game, gameView, this, eventData);

        public void OnModelEventEndlessOfferPurchased(ModelEventEndlessOfferPurchasedData eventData) => EndlessOfferViewExt.OnModelEventEndlessOfferPurchased(game, gameView, this, eventData);
    }
}
