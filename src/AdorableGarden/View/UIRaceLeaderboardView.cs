/*
 * Full leaderboard overlay for a race: a title and a leaderboard scroller, both filled by
 * UIRaceLeaderboardViewExt from the event id and entries.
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
    /// UIRaceLeaderboardViewExt holds its logic.
    /// </summary>
    public partial class UIRaceLeaderboardView : UIOverlay
    {
        public UIRaceLeaderboardScroller leaderboardScroller;
        public TMP_Text titleText;

        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// The only entry point. It subscribes to nothing and stores neither the event id nor the
        /// entries, so showing other entries means calling Initialize again.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, string eventId, dbLeaderboardEntry<Avatar>[] leaderboardEntries)
        {
            this.game = game;
            this.gameView = gameView;
            UIRaceLeaderboardViewExt.Initialize(game, gameView, this, eventId, leaderboardEntries);
        }

    }
}
