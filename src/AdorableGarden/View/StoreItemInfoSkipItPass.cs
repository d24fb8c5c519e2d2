using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden;
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreItemInfoSkipItPass; StoreItemInfoSkipItPassExt holds its logic.
    /// </summary>
    public class StoreItemInfoSkipItPass : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            StoreItemInfoSkipItPassExt.OnInitialize(game, gameView, this);
        }

        public void OnUpdateFourFPS() => StoreItemInfoSkipItPassExt.OnUpdateFourFPS(game, gameView, this);
    }
}
