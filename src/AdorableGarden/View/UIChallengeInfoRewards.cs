/*
 * Shows a challenge's rewards: OnInitialize keeps the game and game view and passes them, with
 * itself, to UIChallengeInfoRewardsExt. The reward lists, RatingNormalized and ChallengeDef are
 * plain settable state, and this class never writes them itself. SetRating hands the new value
 * straight to the Ext rather than storing it here.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System;
using System.Collections;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIChallengeInfoRewards; UIChallengeInfoRewardsExt holds its logic.
    /// </summary>
    public partial class UIChallengeInfoRewards : MonoBehaviour, IUIChallengeInfoPart
    {
        public UIChestInfo completeReward;
        public List<UIChestInfo> FiveStarRewards { get; set; }
        public List<UIChestInfo> FourStarRewards { get; set; }
        public float RatingNormalized { get; set; }
        public UIObjectPool starRewardPool;
        public HouseChallengeDef ChallengeDef { get; set; }
        HouseGame game;
        HouseGameView gameView;
        public void OnInitialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIChallengeInfoRewardsExt.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// Needs OnInitialize to have run first, or game and gameView reach the Ext as null.
        /// </summary>
        public void SetRating(float normalizedRating) => UIChallengeInfoRewardsExt.SetRating(game, gameView, this, normalizedRating);
    }
}
