/*
 * Container for live-event HUD buttons. OnInitialize stores the game context and hands control to
 * LteHudButtonsExt, which is expected to fill the map from the pool.
 */
using DG.Tweening;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util.Config;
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
    /// LteHudButtonsExt holds its logic.
    /// </summary>
    public class LteHudButtons : MonoBehaviour
    {
        /// <summary>
        /// Maps a live event id to its button. The dictionary instance never changes; only its
        /// contents do, and those are managed by the extension.
        /// </summary>
        public Dictionary<string, LteHudButton> EventIdToButtons { get; } = new Dictionary<string, LteHudButton>();
        /// <summary>
        /// Pool the buttons are drawn from.
        /// </summary>
        public UIObjectPool buttonPool;

        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // The context is stored first so later use of this object sees it.
            LteHudButtonsExt.OnInitialize(game, gameView, this);
        }

    }
}
