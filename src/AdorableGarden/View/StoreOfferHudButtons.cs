using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.SkyStore;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreOfferHudButtons; StoreOfferHudButtonsExt holds its logic.
    /// </summary>
    public class StoreOfferHudButtons : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            StoreOfferHudButtonsExt.OnInitialize(game, gameView, this);
        }

        public void OnModelEventSkyStoreUpdated(ModelEventSkyStoreUpdatedData eventData) => StoreOfferHudButtonsExt.OnModelEventSkyStoreUpdated(game, gameView, this, eventData);
    }
}
