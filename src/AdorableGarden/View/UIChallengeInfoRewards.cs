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
    /// UIChallengeInfoRewards; UIChallengeInfoRewardsExt holds its logic.
    /// </summary>
    public partial class UIChallengeInfoRewards : MonoBehaviour
    {
        HouseGame game;
        HouseGameView gameView;
        public void OnInitialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIChallengeInfoRewardsExt.OnInitialize(game, gameView, this);
        }

        public void SetRating(float normalizedRating) => UIChallengeInfoRewardsExt.SetRating(game, gameView, this, normalizedRating);
    }
}
