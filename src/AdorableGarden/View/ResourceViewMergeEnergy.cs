using Miraren.AdorableGarden.Model;
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// ResourceViewMergeEnergyExt holds its logic.
    /// </summary>
    public class ResourceViewMergeEnergy : MonoBehaviour
    {
        HouseGame game;
        HouseGameView gameView;

        public void OnInitialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            ResourceViewMergeEnergyExt.OnInitialize(game, gameView, this);
        }

        public void OnUpdateFourFPS() => ResourceViewMergeEnergyExt.OnUpdateFourFPS(game, gameView, this);
        public void OnButtonClick() => ResourceViewMergeEnergyExt.OnButtonClick(game, gameView, this);
        public void OnModelEventMergeEnergyChanged(EventsData.ModelEventMergeEnergyChangedData eventData) => ResourceViewMergeEnergyExt.OnModelEventMergeEnergyChanged(game, gameView, this, eventData);
    }
}
