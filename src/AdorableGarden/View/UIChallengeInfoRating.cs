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
    /// UIChallengeInfoRating; UIChallengeInfoRatingExt holds its logic.
    /// </summary>
    public partial class UIChallengeInfoRating : MonoBehaviour
    {
        HouseGame game;
        HouseGameView gameView;
        public void OnInitialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIChallengeInfoRatingExt.OnInitialize(game, gameView, this);
        }

        public void SetNormalizedRating(float normalizedRating) => UIChallengeInfoRatingExt.SetNormalizedRating(this, normalizedRating);
        public void PlayAnimation() => UIChallengeInfoRatingExt.PlayAnimation(this);
        public void SkipAnimation() => UIChallengeInfoRatingExt.SkipAnimation(this);
    }
}
