using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The HUD's offer buttons, rebuilt on every store update, limited-time offers first; one
    /// button an offer id (StoreOfferHudButtonsExt).
    /// </summary>
    public class StoreOfferHudButtons : MonoBehaviour
    {
        public UIObjectPool buttonPool;
        public Dictionary<string, StoreOfferHudButton> OfferToButton;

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
