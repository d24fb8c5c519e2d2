/*
 * Grid of tower lines that acts as its own EnhancedGrid delegate. Initialize stores the game,
 * view, tower view, mediator and size, lets UITowerGridViewExt set up, and only then calls
 * InitializeGrid with this object. The count, prefab and cell callbacks all route to
 * UITowerGridViewExt. MoveCurrentLineBorderTo animates the current-line border as a coroutine.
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
    /// UITowerGridViewExt holds its logic.
    /// </summary>
    public partial class UITowerGridView : MonoBehaviour, IEnhancedGridDelegate
    {
        public EnhancedGrid enhancedGrid;
        public SkyAssetPrefab CellPrefab;
        public TMP_Text CurrentLineText;
        public UITowerGridLineView[] Lines { get; set; }
        public EventMediator Mediator { get; private set; }
        public Vector2Int TowerSize { get; set; }
        public UITowerGameView TowerView { get; private set; }

        public RectTransform CurrentLineBorder;

        /// <summary>
        /// Slides the current-line border onto target over duration seconds.
        /// </summary>
        public IEnumerator MoveCurrentLineBorderTo(Transform target, float duration)
        {
            // The start point is taken once, but target.position is read every frame, so a target
            // that moves is followed.
            Vector3 start = CurrentLineBorder.position;
            // Advances by frame time. With duration 0 the loop never runs and the border jumps
            // straight to the target; with duration 0.5 and t at 0.25, the border sits halfway.
            for (float t = 0f; t < duration; t += Time.deltaTime)
            {
                CurrentLineBorder.position = Vector3.Lerp(start, target.position, t / duration);
                yield return null;
            }
            // The last loop step uses a t below duration, so this final assignment snaps the
            // border exactly onto the target.
            CurrentLineBorder.position = target.position;
        }

        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, UITowerGameView towerView, EventMediator mediator, Vector2Int towerSize)
        {
            this.game = game;
            this.gameView = gameView;
            TowerView = towerView;
            Mediator = mediator;
            TowerSize = towerSize;
            UITowerGridViewExt.Initialize(game, gameView, this, towerView, mediator, towerSize);
            // Runs after the Ext setup, so any delegate call made while the grid initializes finds
            // the stored state.
            enhancedGrid.InitializeGrid(this);
        }

        public void Refresh() => UITowerGridViewExt.Refresh(game, gameView, this, TowerView);
        public void OnUnload() => UITowerGridViewExt.OnUnload(game, gameView, this, TowerView);
        public EnhancedGridCell GetCellPrefab(int dataIndex) => UITowerGridViewExt.GetCellPrefab(game, gameView, this, dataIndex);
        public int GetCellCount(EnhancedGrid grid) => UITowerGridViewExt.GetCellCount(game, gameView, this, grid);
        /// <summary>
        /// The IEnhancedGridDelegate form: it wraps the one-argument overload and returns the
        /// cell's GameObject.
        /// </summary>
        public GameObject GetCellPrefab(EnhancedGrid grid, int dataIndex) => GetCellPrefab(dataIndex).gameObject;
        /// <summary>
        /// UpdateCell only relays to UpdateChildCell, so both reach the Ext class the same way.
        /// </summary>
        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UpdateChildCell(grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
        public void UpdateChildCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UITowerGridViewExt.UpdateChildCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
