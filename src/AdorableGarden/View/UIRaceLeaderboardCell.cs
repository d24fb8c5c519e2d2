/*
 * One leaderboard row in the race grid, showing rank, name, score, avatar and rewards.
 * UIRaceLeaderboardCellExt fills it from a single entry.
 */
using DG.Tweening;
using EnhancedUI.EnhancedScroller;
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
    /// UIRaceLeaderboardCellExt holds its logic.
    /// </summary>
    public partial class UIRaceLeaderboardCell : EnhancedGridCell
    {
        public TMP_Text nameText;
        public SpriteSelector rankSpriteSelector;
        public TMP_Text rankText;
        public UIObjectPool rewardPool;
        public TMP_Text scoreText;
        public UIUnitInfo unitInfo;

        /// <summary>
        /// The last game and gameView passed to Initialize. Nothing else in this class sets them.
        /// </summary>
        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// The event id and entry reach only the Ext setup. The cell stores neither, so each fill
        /// needs both passed in again.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, string eventId, dbLeaderboardEntry<Avatar> entry)
        {
            this.game = game;
            this.gameView = gameView;
            UIRaceLeaderboardCellExt.Initialize(game, gameView, this, eventId, entry);
        }

    }
}
