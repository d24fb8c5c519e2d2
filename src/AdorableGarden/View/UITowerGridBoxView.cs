/*
 * One box in the tower grid. Initialize records the box's coordinate, fancy and revealed flags and
 * mediator. InitializeLoot later attaches the item data. Refresh, clicks and visibility changes go
 * through UITowerGridBoxViewExt with the game, view and tower view stored by Initialize.
 */
using DG.Tweening;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.UI;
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
    /// UITowerGridBoxViewExt holds its logic.
    /// </summary>
    public partial class UITowerGridBoxView : MonoBehaviour
    {
        public Vector2Int Coord { get; private set; }
        public PetTowerGridItemData Data { get; private set; }
        /// <summary>
        /// IsFancy, IsRevealed and IsVisible have public setters, so their values can change after
        /// Initialize.
        /// </summary>
        public bool IsFancy { get; set; }
        public bool IsRevealed { get; set; }
        public bool IsVisible { get; set; }
        public GameObject LootGroup;
        public UITowerItemView LootInfo;
        public EventMediator Mediator { get; private set; }
        public UITowerGridBoxWorldView MyWorldView { get; set; }
        public SkyAssetPrefab MyWorldViewPrefab;
        public Button button;

        BaseGame game;
        BaseGameView gameView;
        UITowerGameView towerView;

        /// <summary>
        /// The properties are set before the Ext call, so they already hold the new values while it
        /// runs.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, UITowerGameView towerView, EventsData.EventMediator mediator, Vector2Int coord, bool isFancy, bool isRevealed)
        {
            this.game = game;
            this.gameView = gameView;
            this.towerView = towerView;
            Mediator = mediator;
            Coord = coord;
            IsFancy = isFancy;
            IsRevealed = isRevealed;
            UITowerGridBoxViewExt.Initialize(game, gameView, towerView, this, mediator, coord, isFancy, isRevealed);
        }

        /// <summary>
        /// Only Data is stored here. The game, view and tower view passed in go straight to the Ext
        /// call and are not kept, so later Refresh and click calls still use the ones from
        /// Initialize.
        /// </summary>
        public void InitializeLoot(BaseGame game, BaseGameView gameView, UITowerGameView towerView, PetTowerGridItemData data)
        {
            Data = data;
            UITowerGridBoxViewExt.InitializeLoot(game, gameView, towerView, this, data);
        }

        public void Refresh() => UITowerGridBoxViewExt.Refresh(game, gameView, towerView, this);
        public void OnButtonClick() => UITowerGridBoxViewExt.OnButtonClick(game, gameView, towerView, this);
        public void SetVisible(bool isVisible) => UITowerGridBoxViewExt.SetVisible(game, gameView, towerView, this, isVisible);
    }
}
