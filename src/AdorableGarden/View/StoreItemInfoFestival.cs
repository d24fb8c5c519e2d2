using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreItemInfoFestivalExt holds its logic.
    /// </summary>
    public class StoreItemInfoFestival : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            StoreItemInfoFestivalExt.OnInitialize(game, gameView, this);
        }

    }
}
