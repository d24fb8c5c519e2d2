/*
 * Drives the race set bonus grid for one event. Initialize stores the game, view and event id,
 * runs the Ext class's PreInitialize and OnInitialize steps, and then calls Build. Every
 * GridScroller override below is forwarded to UIRaceSetBonusScrollerExt with the stored game and
 * view and this scroller, so they only get real values once Initialize has run.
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
    /// The race's set bonuses, one row per perk of the event. UIRaceSetBonusScrollerExt holds its logic.
    /// </summary>
    public class UIRaceSetBonusScroller : GridScroller
    {
        public EnhancedGridCell cellPrefab;
        public string EventId { get; private set; }

        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// The order of steps matters: EventId, game and view are set before PreInitialize and
        /// Build, so any override reached while building already forwards the right values.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, string eventId, bool isDelayLoad, bool isKeepPosition)
        {
            this.game = game;
            this.gameView = gameView;
            EventId = eventId;
            UIRaceSetBonusScrollerExt.PreInitialize(game, gameView, this);
            // OnInitialize gets only the two flags, not the scroller, game or view.
            UIRaceSetBonusScrollerExt.OnInitialize(isDelayLoad, isKeepPosition);
            Build();
        }


        protected override void InitializeData() => UIRaceSetBonusScrollerExt.InitializeData(game, gameView, this);

        protected override void OnPostInitialize() => UIRaceSetBonusScrollerExt.OnPostInitialize(game, gameView, this);

        /// <summary>
        /// Uses the stored game and view, so before Initialize it passes null for both.
        /// </summary>
        public void Refresh() => UIRaceSetBonusScrollerExt.Refresh(game, gameView, this);

        /// <summary>
        /// The Ext class picks the prefab for each data index; cellPrefab is the serialized prefab
        /// available to it.
        /// </summary>
        public override EnhancedGridCell GetCellPrefab(int dataIndex) => UIRaceSetBonusScrollerExt.GetCellPrefab(game, gameView, this, dataIndex);

        public override int GetCellCount(EnhancedGrid grid) => UIRaceSetBonusScrollerExt.GetCellCount(game, gameView, this, grid);

        public override void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UIRaceSetBonusScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
