/*
 * Drives the grandma pet view, which holds world and UI groups, locked and collect panels, an
 * embroidery object and the grandma with its animator. Initialize stores the game and view and
 * forwards to UIPetGrandmaViewExt. The four-per-second update and the handlers for store purchases
 * and bear currency drops forward there too, using the stored game and view.
 */
using DG.Tweening;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.View;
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
    /// UIPetGrandmaViewExt holds its logic.
    /// </summary>
    public class UIPetGrandmaView : MonoBehaviour
    {
        public Button button;
        public GameObject embroidery;
        public GameObject grandma;
        public Animator grandmaAnim;
        /// <summary>
        /// Set from outside this class. Nothing here invokes it, and this code does not wire the
        /// button field to it.
        /// </summary>
        public Action onButtonClick;
        public GameObject uiAll;
        public GameObject uiCollectPanel;
        public GameObject uiLockedPanel;
        public GameObject worldAll;

        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIPetGrandmaViewExt.Initialize(game, gameView, this);
        }

        public void OnUpdateFourFPS() => UIPetGrandmaViewExt.OnUpdateFourFPS(game, gameView, this);
        /// <summary>
        /// These are handlers only. Nothing in this class subscribes them to the game's events.
        /// </summary>
        public void OnModelEventSkyStorePurchased(ModelEventSkyStorePurchasedData eventData) => UIPetGrandmaViewExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);
        public void OnModelEventPetEventBearDropCurrency(ModelEventPetEventBearDropCurrencyData eventData) => UIPetGrandmaViewExt.OnModelEventPetEventBearDropCurrency(game, gameView, this, eventData);
    }
}
