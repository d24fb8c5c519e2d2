/*
 * One featured outfit tile on the race screen, with panels for the equipped and locked states.
 * UIRaceFeaturedOutfitViewExt sets it up from the outfit id and refreshes it.
 */
using DG.Tweening;
using Miraren;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIRaceFeaturedOutfitViewExt holds its logic.
    /// </summary>
    public partial class UIRaceFeaturedOutfitView : MonoBehaviour
    {
        /// <summary>
        /// Set before the Ext setup runs, so that code can read the id from the view.
        /// </summary>
        public string OutfitId { get; set; }
        public GameObject isEquippedPanel;
        public GameObject lockedPanel;
        public UIOutfitInfo outfitInfo;

        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, string outfitId)
        {
            this.game = game;
            this.gameView = gameView;
            OutfitId = outfitId;
            UIRaceFeaturedOutfitViewExt.Initialize(game, gameView, this, outfitId);
        }

        /// <summary>
        /// The game and gameView parameters shadow the fields, so Refresh uses what the caller
        /// passes. The pair stored by Initialize is neither read nor changed here.
        /// </summary>
        public void Refresh(BaseGame game, BaseGameView gameView) => UIRaceFeaturedOutfitViewExt.Refresh(game, gameView, this);
    }
}
