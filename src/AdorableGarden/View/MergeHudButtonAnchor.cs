using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// MergeHudButtonAnchorExt holds its logic.
    /// </summary>
    public class MergeHudButtonAnchor : MonoBehaviour
    {
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            MergeHudButtonAnchorExt.OnInitialize(game, gameView, this);
        }

        public bool IsDisplayButton() => MergeHudButtonAnchorExt.IsDisplayButton(game, gameView, this);
        public void InitializeHudButton() => MergeHudButtonAnchorExt.InitializeHudButton(game, gameView, this);
        public void OnModelEventMergeEventIdChanged(ModelEventMergeEventIdChangedData eventData) => MergeHudButtonAnchorExt.OnModelEventMergeEventIdChanged(game, gameView, this, eventData);
    }
}
