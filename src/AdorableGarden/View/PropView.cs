/*
 * A prop view with tier bounds and sprite anchors. Initialize stores the garden game and view and
 * hands setup, together with the display flag, to PropViewExt, and UpgradeProp forwards there as
 * well.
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
    /// PropView; PropViewExt holds its logic.
    /// </summary>
    public partial class PropView : MonoBehaviour
    {
        /// <summary>
        /// The tiers the prop shows at; a negative maxTier has no upper bound.
        /// </summary>
        public int minTier;
        public int maxTier = -1;
        /// <summary>
        /// Defaults to an empty array rather than null, so a loop over a prop with no anchors runs
        /// zero times.
        /// </summary>
        public Anchor[] anchorPropSprites = new Anchor[0];
        /// <summary>
        /// As a property it is runtime state and is not serialized by Unity.
        /// </summary>
        public bool IsDisplayed { get; set; }
        GardenGame game;
        GardenGameView gameView;
        public void Initialize(GardenGame game, GardenGameView gameView, bool isDisplay)
        {
            this.game = game;
            this.gameView = gameView;
            PropViewExt.Initialize(game, gameView, this, isDisplay);
        }

        public void UpgradeProp() => PropViewExt.UpgradeProp(game, gameView, this);
    }
}
