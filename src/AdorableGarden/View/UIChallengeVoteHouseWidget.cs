/*
 * Shows one house option in a vote: Initialize keeps the game, game view and option, then passes
 * them, with the option's index, to UIChallengeVoteHouseWidgetExt. The Ext starts, finishes and
 * checks the reveal animation, and IsPlayingAnim is settable state on the widget. Unload releases
 * the house render and clears the option.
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
    /// UIChallengeVoteHouseWidget; UIChallengeVoteHouseWidgetExt holds its logic.
    /// </summary>
    public partial class UIChallengeVoteHouseWidget : MonoBehaviour
    {
        public UIButton button;
        public Animator anim;
        public UIHouseRender houseRndr;
        public UIChallengeInfoRating rating;
        public bool IsPlayingAnim { get; set; }
        public ChallengeHouseVoteOption VoteOption { get; set; }
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView, ChallengeHouseVoteOption voteOption, int optionIndex)
        {
            this.game = game;
            this.gameView = gameView;
            // VoteOption is assigned before the Ext runs, so it is already set on the widget
            // during the Ext's setup.
            VoteOption = voteOption;
            UIChallengeVoteHouseWidgetExt.Initialize(game, gameView, this, voteOption, optionIndex);
        }

        public void PlayRevealAnimation(bool isVoted) => UIChallengeVoteHouseWidgetExt.PlayRevealAnimation(game, gameView, this, isVoted);
        public void OnRevealAnimationDone() => UIChallengeVoteHouseWidgetExt.OnRevealAnimationDone(this);
        public bool IsRevealAnimationDone() => UIChallengeVoteHouseWidgetExt.IsRevealAnimationDone(this);

        /// <summary>
        /// Unload clears only the render and the option; game, gameView and IsPlayingAnim keep
        /// their values until the next Initialize.
        /// </summary>
        public void Unload()
        {
            houseRndr.Unload();
            VoteOption = null;
        }
    }
}
