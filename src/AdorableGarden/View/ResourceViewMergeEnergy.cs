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
    /// ResourceViewMergeEnergyExt holds its logic.
    /// </summary>
    public class ResourceViewMergeEnergy : MonoBehaviour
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

        public void Initialize(HouseGame game, HouseGameView gameView) => OnInitialize(game, gameView);

        public void OnUpdateFourFPS() => ResourceViewMergeEnergyExt.OnUpdateFourFPS(game, gameView, this);
        public void OnButtonClick() => ResourceViewMergeEnergyExt.OnButtonClick(game, gameView, this);
        public void OnModelEventMergeEnergyChanged(EventsData.ModelEventMergeEnergyChangedData eventData) => ResourceViewMergeEnergyExt.OnModelEventMergeEnergyChanged(game, gameView, this, eventData);
    }
}
