using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using System.Collections;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UITowerGridLineViewExt holds its logic.
    /// </summary>
    public class UITowerGridLineView : MonoBehaviour
    {
        BaseGame game;
        UITowerGameView gameView;

        public void Initialize(BaseGame game, UITowerGameView gameView, EventsData.EventMediator mediator, int boxesAmount)
        {
            this.game = game;
            this.gameView = gameView;
            UITowerGridLineViewExt.Initialize(game, gameView, gameView, this, mediator, boxesAmount);
        }

        public void Refresh(int boxesAmount) => UITowerGridLineViewExt.Refresh(game, gameView, gameView, this, boxesAmount);
        public void PlayHighlight() => UITowerGridLineViewExt.PlayHighlight(gameView, this);
    }
}
