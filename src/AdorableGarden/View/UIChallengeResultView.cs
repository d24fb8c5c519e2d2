/*
 * Shows a challenge's result: Initialize keeps the game and game view and passes them, with itself
 * and the ChallengeHouseResult, to UIChallengeResultViewExt. The screen button and the
 * Anim_SetReadyToShowRating animation callback pass only this view to the Ext, not the game.
 * DisplayRating and the three animation flags are settable state that persists on the view between
 * those calls.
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
    /// UIChallengeResultView; UIChallengeResultViewExt holds its logic.
    /// </summary>
    public partial class UIChallengeResultView : UIOverlay
    {
        public UIChallengeInfo challengeInfo;
        public float DisplayRating { get; set; }
        public UIHouseRender houseRender;
        public TMP_Text ratingText;
        public GameObject rewardPanel;
        public UIChallengeInfoRewards rewards;
        public Button screenButton;
        public UIObjectPool starRatingPool;
        public UIObjectPool vfxPool;
        /// <summary>
        /// The flags live on the component, so the button handler and the animation callbacks all
        /// see the same values across separate calls.
        /// </summary>
        public bool IsCanStartRatingAnim { get; set; }
        public bool IsPlayingAnim { get; set; }
        public bool IsSkipAnim { get; set; }
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView, ChallengeHouseResult result)
        {
            this.game = game;
            this.gameView = gameView;
            UIChallengeResultViewExt.Initialize(game, gameView, this, result);
        }

        public void OnScreenButtonClick() => UIChallengeResultViewExt.OnScreenButtonClick(this);
        /// <summary>
        /// The result comes in again as an argument, because Initialize does not store it on the
        /// view.
        /// </summary>
        public void Anim_SetReadyToShowRating(ChallengeHouseResult result) => UIChallengeResultViewExt.Anim_SetReadyToShowRating(this, result);
    }
}
