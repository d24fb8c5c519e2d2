/*
 * The star rating part of the challenge info panel. OnInitialize gives setup to
 * UIChallengeInfoRatingExt. SetNormalizedRating, PlayAnimation and SkipAnimation work on this
 * component alone, changing the rating and animation properties. It can run inside a panel or
 * alone through Initialize.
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
    /// UIChallengeInfoRating; UIChallengeInfoRatingExt holds its logic.
    /// </summary>
    public partial class UIChallengeInfoRating : MonoBehaviour, IUIChallengeInfoPart
    {
        /// <summary>
        /// The Ext can raise this with an int while the stars animate.
        /// </summary>
        public Action<int> onAnimStarCompleted;
        public float NormalizedRating { get; set; }
        public float animDuration;
        public bool playAnimOnInitialize;
        public TMP_Text ratingText;
        public UIObjectPool starRatingPool;
        public HouseChallengeDef ChallengeDef { get; set; }
        /// <summary>
        /// Kept apart from NormalizedRating, so the shown value and the target value can differ.
        /// </summary>
        public float DisplayRating { get; set; }
        public bool IsPlayingAnim { get; set; }
        public bool IsSkipAnim { get; set; }
        HouseGame game;
        HouseGameView gameView;
        public void OnInitialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIChallengeInfoRatingExt.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// These three need only the component, so they do not depend on the stored game or view.
        /// </summary>
        public void SetNormalizedRating(float normalizedRating) => UIChallengeInfoRatingExt.SetNormalizedRating(this, normalizedRating);
        public void PlayAnimation() => UIChallengeInfoRatingExt.PlayAnimation(this);
        public void SkipAnimation() => UIChallengeInfoRatingExt.SkipAnimation(this);

        /// <summary>
        /// Shows the challenge on its own (outside a UIChallengeInfo panel).
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, HouseChallengeEventDef eventDef, HouseChallengeDef challengeDef)
        {
            // Sets the def first because OnInitialize reads it; eventDef is not used here.
            ChallengeDef = challengeDef;
            OnInitialize(game, gameView);
        }
    }
}
