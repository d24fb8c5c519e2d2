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
    /// UIFestivalMamaBearAFKRewardButton; UIFestivalMamaBearAFKRewardButtonExt holds its logic.
    /// </summary>
    public partial class UIFestivalMamaBearAFKRewardButton : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;
        public void Initialize(BaseGame game, BaseGameView gameView, long unitInstanceId)
        {
            this.game = game;
            this.gameView = gameView;
            UIFestivalMamaBearAFKRewardButtonExt.Initialize(game, gameView, this, unitInstanceId);
        }

    }
}
