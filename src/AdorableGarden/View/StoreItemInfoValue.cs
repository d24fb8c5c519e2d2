using I2.Loc;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreItemInfoValue; StoreItemInfoValueExt holds its logic.
    /// </summary>
    public class StoreItemInfoValue : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            StoreItemInfoValueExt.OnInitialize(game, gameView, this);
        }
    }
}
