using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.Util;
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// LteHudButtonExt holds its logic.
    /// </summary>
    public class LteHudButton : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, string liveEventId)
        {
            this.game = game;
            this.gameView = gameView;
            LteHudButtonExt.Initialize(game, gameView, this, liveEventId);
        }

        public void OnButtonClick() => LteHudButtonExt.OnButtonClick(game, gameView, this);
    }
}
