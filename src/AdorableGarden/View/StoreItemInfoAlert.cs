using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreItemInfoAlert; StoreItemInfoAlertExt holds its logic.
    /// </summary>
    public class StoreItemInfoAlert : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            StoreItemInfoAlertExt.OnInitialize(game, gameView, this);
        }

        public void OnUnload() => StoreItemInfoAlertExt.OnUnload(game, gameView, this);
    }
}
