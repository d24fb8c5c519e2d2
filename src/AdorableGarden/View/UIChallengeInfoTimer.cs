using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIChallengeInfoTimer; UIChallengeInfoTimerExt holds its logic.
    /// </summary>
    public partial class UIChallengeInfoTimer : MonoBehaviour
    {
        HouseGame game;
        HouseGameView gameView;
        public void OnInitialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIChallengeInfoTimerExt.OnInitialize(game, gameView, this);
        }

        public void OnUpdateFourFPS() => UIChallengeInfoTimerExt.OnUpdateFourFPS(game, gameView, this);
    }
}
