/*
 * Backs the prestige overlay with its title, hint, rewards pool and prestige button. Initialize
 * stores the game and view, then hands setup to YardPrestigeViewExt. The button click later
 * forwards those stored fields, so it passes null if Initialize has not run.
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
    /// YardPrestigeView; YardPrestigeViewExt holds its logic.
    /// </summary>
    public partial class YardPrestigeView : UIOverlay
    {
        public TMP_Text hintText;
        public UIButton prestigeButton;
        public UIObjectPool rewardsPool;
        public SkyAssetSpriteRenderer thumbnailRndr;
        public TMP_Text titleText;
        YardGame game;
        YardGameView gameView;
        public void Initialize(YardGame game, YardGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            YardPrestigeViewExt.Initialize(game, gameView, this);
        }

        /// <summary>
        /// Forwards with no guard of its own, so a click is not ignored here even during setup.
        /// </summary>
        public void OnPrestigeButtonClick() => YardPrestigeViewExt.OnPrestigeButtonClick(game, gameView, this);
    }
}
