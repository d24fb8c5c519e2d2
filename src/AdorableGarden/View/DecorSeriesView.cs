/*
 * Runs the decor series overlay, which shows one card per step of the series, a countdown and a
 * title. Awake builds the card slots when the prefab supplies none. Initialize stores the game and
 * view and subscribes to the series' change and purchase events before handing setup to
 * DecorSeriesViewExt. OnClose removes those handlers, so each Initialize should be paired with one
 * OnClose.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System;
using System.Collections;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// DecorSeriesView; DecorSeriesViewExt holds its logic.
    /// </summary>
    public partial class DecorSeriesView : UIOverlay
    {
        /// <summary>
        /// One card per step; Awake fills this array when the prefab leaves it empty.
        /// </summary>
        public DecorSeriesCardView[] slots;
        public TMP_Text timerText;
        public TMP_Text titleText;
        GardenGame game;
        GardenGameView gameView;
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, with one card a step, whose cost
        /// button taps the card.
        /// </summary>
        void Awake()
        {
            if (Miraren.TravellersCafe.View.BlankPrefabParts.Add(this).slots.Length == 0)
            {
                // The slot count follows DecorSeriesBalance.StepCount. For example, a count of 3
                // makes three cards, found under the children named Slot0, Slot1 and Slot2.
                slots = new DecorSeriesCardView[Miraren.AdorableGarden.AI.DecorSeriesBalance.StepCount];
                for (int i = 0; i < slots.Length; i++)
                {
                    DecorSeriesCardView card = Miraren.TravellersCafe.View.BlankPrefabParts.Add(GardenView.Part<DecorSeriesCardView>(transform, "Slot" + i));
                    // card is declared inside the loop body, so each lambda captures its own card,
                    // and a tap passes that card's Index. If no onClick handler is set, the tap
                    // does nothing.
                    card.costButton.onClick = () => card.onClick?.Invoke(card.Index);
                    slots[i] = card;
                }
            }
        }

        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // The handlers are added without being removed first, so calling Initialize a second
            // time before OnClose subscribes them twice, and each event then reaches them twice.
            game.ModelEventDecorSeriesChanged += OnModelEventDecorSeriesChanged;
            game.ModelEventDecorSeriesPurchased += OnModelEventDecorSeriesPurchased;
            // The event handlers are attached before the Ext setup runs, so an event raised during
            // setup already reaches this view.
            DecorSeriesViewExt.Initialize(game, gameView, this);
        }

        /// <summary>
        /// Closed, the screen no longer hears the series' changes and purchases.
        /// </summary>
        public override void OnClose()
        {
            game.ModelEventDecorSeriesChanged -= OnModelEventDecorSeriesChanged;
            game.ModelEventDecorSeriesPurchased -= OnModelEventDecorSeriesPurchased;
        }

        public void OnUnload() => DecorSeriesViewExt.OnUnload(game, gameView, this);
        public void OnUpdateFourFPS() => DecorSeriesViewExt.OnUpdateFourFPS(game, gameView, this);
        public void OnModelEventDecorSeriesChanged(ModelEventDecorSeriesChangedData eventData) => DecorSeriesViewExt.OnModelEventDecorSeriesChanged(game, gameView, this, eventData);
        public void OnModelEventDecorSeriesPurchased(ModelEventDecorSeriesPurchasedData eventData) => DecorSeriesViewExt.OnModelEventDecorSeriesPurchased(game, gameView, this, eventData);
    }
}
