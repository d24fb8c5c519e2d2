/*
 * Groups the festival HUD button with store offer buttons taken from offerButtonPool and placed
 * under anchorButton. The same events as on the festival button, plus the four-per-second update,
 * are passed to FestivalHudButtonsExt. The Ext code can create, reuse or remove the buttons in
 * FestivalButton and OfferToButton.
 */
using DG.Tweening;
using Miraren;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// FestivalHudButtonsExt holds its logic.
    /// </summary>
    public class FestivalHudButtons : MonoBehaviour
    {
        public FestivalHudButton FestivalButton { get; set; }
        /// <summary>
        /// Dictionary keys are unique, so there is at most one store offer button for each key.
        /// </summary>
        public Dictionary<string, StoreOfferHudButton> OfferToButton { get; set; }
        public UIAnchor anchorButton;
        /// <summary>
        /// Offer buttons come from this pool, so buttons that are no longer shown can be returned
        /// to it and reused.
        /// </summary>
        public UIObjectPool offerButtonPool;

        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// This stores the base game and view, then hands all setup, including creating the
        /// buttons, to the Ext code.
        /// </summary>
        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            FestivalHudButtonsExt.OnInitialize(game, gameView, this);
        }

        public void OnUpdateFourFPS() => FestivalHudButtonsExt.OnUpdateFourFPS(game, gameView, this);
        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => FestivalHudButtonsExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
        public void OnModelEventFestivalChanged(ModelEventFestivalChangedData eventData) => FestivalHudButtonsExt.OnModelEventFestivalChanged(game, gameView, this, eventData);
        public void OnModelEventSkyStoreUpdated(ModelEventSkyStoreUpdatedData eventData) => FestivalHudButtonsExt.OnModelEventSkyStoreUpdated(game, gameView, this, eventData);
        public void OnModelEventSkyStorePurchased(ModelEventSkyStorePurchasedData eventData) => FestivalHudButtonsExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);
    }
}
