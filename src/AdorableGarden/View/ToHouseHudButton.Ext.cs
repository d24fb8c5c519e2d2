using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Joins ToHouseHudButtonExt to the button: its alerts refresh four times a second; its tap
    /// asks for the house.
    /// </summary>
    public partial class ToHouseHudButton
    {
        GardenGame game;
        GardenGameView gameView;
        float fourFPSTimer;

        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
        }

        void Update()
        {
            if (game == null)
                return;
            fourFPSTimer -= Time.deltaTime;
            if (fourFPSTimer <= 0f)
            {
                fourFPSTimer = 0.25f;
                ToHouseHudButtonExt.OnUpdateFourFPS(game, gameView, this);
            }
        }

        /// <summary>
        /// ToHouseHudButtonExt.OnButtonClick does nothing, so the button asks the garden view for the
        /// house itself, as the to-garden button does for the garden.
        /// </summary>
        public void OnButtonClick()
        {
            ToHouseHudButtonExt.OnButtonClick(game, gameView, this);
            gameView.ViewEventGameViewStateChangeRequested?.Invoke(EventDataPool.instance.GetViewEventGameViewStateChangeRequestedData(GameViewState.House));
        }
    }
}
