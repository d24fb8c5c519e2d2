using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreItemInfoBackground; StoreItemInfoBackgroundExt holds its logic.
    /// </summary>
    public class StoreItemInfoBackground : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            StoreItemInfoBackgroundExt.OnInitialize(game, gameView, this);
        }
    }
}
