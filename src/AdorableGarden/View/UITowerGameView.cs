/*
 * Overlay for the tower event. Initialize stores the game, view, mediator, tower size and fancy
 * line ids, then hands setup to UITowerGameViewExt. The line-revealed and current-line model
 * events, the close request and loot adding go to that class with the stored state. PlayHighlight
 * asks a line view to highlight itself, passing this tower view.
 */
using DG.Tweening;
using I2.Loc;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.View;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
using echo17.EnhancedUI.Helpers;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UITowerGameViewExt holds its logic.
    /// </summary>
    public partial class UITowerGameView : UIOverlay
    {
        public Canvas Canvas;
        public Transform WorldContentRoot;
        public int CurrentLine { get; set; }
        /// <summary>
        /// Starts as an empty list, so it is not null before Initialize. Initialize then stores the
        /// caller's list reference itself, so later changes the caller makes show up here.
        /// </summary>
        public List<int> FancyLineIds { get; set; } = new List<int>();
        public EventMediator Mediator { get; private set; }
        public Transform PetPlacement;
        public UITowerRewardsWidget RewardsWidget;
        public Vector2Int Size { get; set; }
        public UITowerGridView UITowerGridView;
        public ParticleSystem WinVFX;
        public UIAnchor anchorScreenTransition;
        public Camera eventCamera;
        public CanvasGroup eventCanvasGroup;

        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, EventMediator mediator, Vector2Int towerSize, List<int> fancyLineIds)
        {
            this.game = game;
            this.gameView = gameView;
            Mediator = mediator;
            Size = towerSize;
            FancyLineIds = fancyLineIds;
            // The fields are set first, so the Ext setup and any handler it triggers see the new
            // mediator and size.
            UITowerGameViewExt.Initialize(game, gameView, this, mediator, towerSize);
        }

        public void OnModelLineRevealedEvent(ModelEventLineRevealedData eventData) => UITowerGameViewExt.OnModelLineRevealedEvent(game, gameView, this, eventData);
        /// <summary>
        /// Returns an IEnumerator, so nothing runs until it is iterated, for example as a
        /// coroutine.
        /// </summary>
        public IEnumerator AddLoot(PetTowerGridItemData pickedItemData) => UITowerGameViewExt.AddLoot(game, gameView, this, pickedItemData);
        public void OnControllerRequestCloseEvent() => UITowerGameViewExt.OnControllerRequestCloseEvent(game, gameView, this);
        public void OnModelCurrentLineUpdatedEvent(EventsData.ModelEventCurrentLineUpdatedData data) => UITowerGameViewExt.OnModelCurrentLineUpdatedEvent(game, gameView, this, data);

        /// <summary>
        /// Calls the line's PlayHighlight overload that takes a tower view, passing this one rather
        /// than the line's stored one.
        /// </summary>
        public void PlayHighlight(UITowerGridLineView lineView) => lineView.PlayHighlight(this);
    }
}
