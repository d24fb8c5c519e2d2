using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIMergeEventStoreButtonExt holds its logic.
    /// </summary>
    public class UIMergeEventStoreButton : MonoBehaviour
    {
        HouseGame game;
        HouseGameView gameView;

        public void Initialize(HouseGame game, HouseGameView gameView, string eventId)
        {
            this.game = game;
            this.gameView = gameView;
            UIMergeEventStoreButtonExt.Initialize(game, gameView, this, eventId);
        }

        public void OnUpdateFourFPS() => UIMergeEventStoreButtonExt.OnUpdateFourFPS(game, gameView, this);
        public void OnButtonClick() => UIMergeEventStoreButtonExt.OnButtonClick(this);
    }
}
