/*
 * Grid scroller for race leaderboard rows. It keeps the event id and entries it is given, and
 * UIRaceLeaderboardScrollerExt answers every GridScroller hook it overrides: data setup,
 * post-init, cell count, prefab choice and cell update. Initialize fixes the order: store the
 * fields, run PreInitialize, run OnInitialize with the delay-load flag, then call Build.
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
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
using echo17.EnhancedUI.Helpers;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The race leaderboard, one row per entry; the player's own row uses cellSelfPrefab. UIRaceLeaderboardScrollerExt holds its logic.
    /// </summary>
    public class UIRaceLeaderboardScroller : GridScroller
    {
        public EnhancedGridCell cellPrefab;
        public EnhancedGridCell cellSelfPrefab;
        public GameObject notEmptyPanel;
        public string EventId { get; private set; }
        /// <summary>
        /// Kept as the array passed to Initialize. The setter is private, so only a new Initialize
        /// replaces it.
        /// </summary>
        public dbLeaderboardEntry<Avatar>[] Entries { get; private set; }

        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// The fields are stored before any Ext step, so each step already finds EventId and
        /// Entries set. Build comes last, after both setup steps.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, string eventId, dbLeaderboardEntry<Avatar>[] entries, bool isDelayLoad, bool isKeepPosition)
        {
            this.game = game;
            this.gameView = gameView;
            EventId = eventId;
            Entries = entries;
            UIRaceLeaderboardScrollerExt.PreInitialize(game, gameView, this);
            UIRaceLeaderboardScrollerExt.OnInitialize(game, gameView, this, isDelayLoad);
            Build();
        }

        /// <summary>
        /// Returns an enumerator to run as a coroutine. The scroll takes one second unless
        /// scrollTime says otherwise.
        /// </summary>
        public IEnumerator ScrollToSelf(float scrollTime = 1f) => UIRaceLeaderboardScrollerExt.ScrollToSelf(game, gameView, this, scrollTime);

        protected override void InitializeData() => UIRaceLeaderboardScrollerExt.InitializeData(game, gameView, this);

        protected override void OnPostInitialize() => UIRaceLeaderboardScrollerExt.OnPostInitialize(game, gameView, this);

        public void Refresh() => UIRaceLeaderboardScrollerExt.Refresh(game, gameView, this);

        public override EnhancedGridCell GetCellPrefab(int dataIndex) => UIRaceLeaderboardScrollerExt.GetCellPrefab(game, gameView, this, dataIndex);

        public override int GetCellCount(EnhancedGrid grid) => UIRaceLeaderboardScrollerExt.GetCellCount(game, gameView, this, grid);

        public override void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UIRaceLeaderboardScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
