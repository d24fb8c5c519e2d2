using DG.Tweening;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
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
    /// The energy counter: a resource view of the energy with the timer to the next point.
    /// ResourceViewMergeEnergyExt holds its logic.
    /// </summary>
    public partial class ResourceViewMergeEnergy : ResourceView
    {
        public GameObject timerPanel;
        public TMP_Text timerText;

        HouseGame game;
        HouseGameView gameView;

        public void OnInitialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            ResourceViewMergeEnergyExt.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// Shows the energy (as any resource view) and its timer, and from here on follows the energy.
        /// </summary>
        public override void Initialize(BaseGame game, BaseGameView gameView)
        {
            if (this.game != null)
                this.game.ModelEventMergeEnergyChanged -= OnModelEventMergeEnergyChanged;
            base.Initialize(game, gameView);
            OnInitialize((HouseGame)game, (HouseGameView)gameView);
            this.game.ModelEventMergeEnergyChanged += OnModelEventMergeEnergyChanged;
        }

        void OnDestroy()
        {
            if (game != null)
                game.ModelEventMergeEnergyChanged -= OnModelEventMergeEnergyChanged;
        }

        public void OnUpdateFourFPS() => ResourceViewMergeEnergyExt.OnUpdateFourFPS(game, gameView, this);
        public void OnButtonClick() => ResourceViewMergeEnergyExt.OnButtonClick(game, gameView, this);
        public void OnModelEventMergeEnergyChanged(EventsData.ModelEventMergeEnergyChangedData eventData) => ResourceViewMergeEnergyExt.OnModelEventMergeEnergyChanged(game, gameView, this, eventData);
    }
}
