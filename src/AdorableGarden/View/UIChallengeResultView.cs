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
    /// UIChallengeResultView; UIChallengeResultViewExt holds its logic.
    /// </summary>
    public partial class UIChallengeResultView : MonoBehaviour
    {
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView, ChallengeHouseResult result)
        {
            this.game = game;
            this.gameView = gameView;
            UIChallengeResultViewExt.Initialize(game, gameView, this, result);
        }

        public void OnScreenButtonClick() => UIChallengeResultViewExt.OnScreenButtonClick(this);
        public void Anim_SetReadyToShowRating(ChallengeHouseResult result) => UIChallengeResultViewExt.Anim_SetReadyToShowRating(this, result);
    }
}
