using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Holds the next-story HUD button and shows it while a story guest waits with a story that
    /// can start.
    /// </summary>
    public class NextStoryHudButtonAnchor : MonoBehaviour
    {
        public NextStoryHudButton hudButton;
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            hudButton.OnInitialize(game, gameView);
            OnUpdateFourFPS();
        }

        public void OnUpdateFourFPS()
        {
            hudButton.gameObject.SetActive(IsDisplayButton());
        }

        public bool IsDisplayButton() => NextStoryHudButtonAnchorExt.IsDisplayButton(game, gameView, this);
    }
}
