using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HUD button that brings the camera to the story guest and opens the next story's dialog.
    /// </summary>
    public class NextStoryHudButton : MonoBehaviour
    {
        public UIButton button;
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
        }

        public void OnButtonClick() => NextStoryHudButtonExt.OnButtonClick(game, gameView, this);
    }
}
