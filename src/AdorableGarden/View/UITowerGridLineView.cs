/*
 * One line of the tower grid as a grid cell. It holds its box views, the coroutine handle for its
 * box highlight, and its line id and fancy flag. Building, refreshing and highlighting are left to
 * UITowerGridLineViewExt.
 */
using DG.Tweening;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.UI;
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
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UITowerGridLineViewExt holds its logic.
    /// </summary>
    public partial class UITowerGridLineView : EnhancedGridCell
    {
        /// <summary>
        /// The property is get-only, but the list itself is mutable; it is filled and read outside
        /// this class.
        /// </summary>
        public List<UITowerGridBoxView> Boxes { get; } = new List<UITowerGridBoxView>();
        public Coroutine BoxesHighlight { get; set; }
        public UIObjectPool BoxesPool;
        public GameObject DimLayer;
        public UITowerItemView DimOverlayLoot;
        public bool IsFancy { get; private set; }
        public int LineId { get; private set; }
        public EventMediator Mediator { get; private set; }

        BaseGame game;
        BaseGameView gameView;
        UITowerGameView towerView;

        /// <summary>
        /// The grid recycles line cells: each bind gives the line its index and whether it is a fancy line.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, UITowerGameView towerView, EventsData.EventMediator mediator, int boxesAmount, int lineId, bool isFancy)
        {
            this.game = game;
            this.gameView = gameView;
            this.towerView = towerView;
            Mediator = mediator;
            LineId = lineId;
            IsFancy = isFancy;
            // boxesAmount is used only for this call and is not stored; Refresh uses Boxes.Count
            // instead.
            UITowerGridLineViewExt.Initialize(game, gameView, towerView, this, mediator, boxesAmount);
        }

        /// <summary>
        /// Passes the number of boxes currently held, not the boxesAmount given to Initialize.
        /// </summary>
        public override void Refresh() => UITowerGridLineViewExt.Refresh(game, gameView, towerView, this, Boxes.Count);
        /// <summary>
        /// Uses the tower view stored by Initialize. The overload below takes one explicitly, as
        /// UITowerGameView.PlayHighlight does.
        /// </summary>
        public void PlayHighlight() => UITowerGridLineViewExt.PlayHighlight(towerView, this);
        public void PlayHighlight(UITowerGameView towerView) => UITowerGridLineViewExt.PlayHighlight(towerView, this);
    }
}
