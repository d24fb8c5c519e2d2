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
    /// ChallengeHudButton; ChallengeHudButtonExt holds its logic.
    /// </summary>
    public partial class ChallengeHudButton : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;
        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            ChallengeHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnUpdateFourFPS() => ChallengeHudButtonExt.OnUpdateFourFPS(game, gameView, this);
        public void OnButtonClick() => ChallengeHudButtonExt.OnButtonClick(game, gameView, this);
        public void OnModelEventAuxChallengeHouseUpdated(ModelEventAuxChallengeHouseUpdatedData eventData) => ChallengeHudButtonExt.OnModelEventAuxChallengeHouseUpdated(game, gameView, this, eventData);
    }
}
