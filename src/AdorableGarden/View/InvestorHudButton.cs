using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HUD button shown while the investor visits; it opens the investor's reward dialog.
    /// </summary>
    public class InvestorHudButton : MonoBehaviour
    {
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            InvestorHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnButtonClick() => InvestorHudButtonExt.OnButtonClick(game, gameView, this);
    }
}
