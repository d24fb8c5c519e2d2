/*
 * Dig map view. Initialize stores the game and view and lets HarvestSpiceMapViewController build
 * the grid views and treasure views from the map. The game reports digs and treasure reveals
 * through the OnModel methods, and the dig count is redrawn from the map. Tile positions and
 * treasure lookups also come from the controller. Every call needs the current map except the
 * treasure lookup.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.HarvestSpice
{
    /// <summary>
    /// The dig map: a grid view per cookie tile, the treasures under them, the digs left and the vfx pools;
    /// a tapped tile asks for a dig through viewDigRequested.
    /// </summary>
    public class HarvestSpiceMapView : MonoBehaviour
    {
        public HarvestSpiceGridView gridViewPrefab;
        public Transform gridParent;
        public Transform treasureParent;
        public Transform frontParent;
        /// <summary>
        /// Defaults to 1 when a prefab does not set it.
        /// </summary>
        public float gridSize = 1f;
        public GameObject countdownPanel;
        public UITextInt digCountText;
        public Animation digCountAnim;
        public GameObject normalDigIcon;
        public GameObject superDigIcon;
        public UIAnchor anchorBoosterView;
        public HarvestSpiceCollectedTreasureListView treasureListView;
        public GameObjectPool vfxCookieTapPool;
        public GameObjectPool vfxCookieBreakPool;
        public GameObjectPool vfxCookieBreakSidePool;
        public GameObjectPool vfxCookieDestroyPool;
        public GameObjectPool vfxSuperForkPool;
        /// <summary>
        /// A plain delegate field that stays null until something assigns it. It carries the tile's
        /// x and y.
        /// </summary>
        public System.Action<Vector2Int> viewDigRequested;

        public bool IsInputLocked { get; set; }
        /// <summary>
        /// Indexed by tile coordinates. TreasureViews is keyed by the int that GetTreasureView
        /// names treasureUUID.
        /// </summary>
        public HarvestSpiceGridView[,] GridViews { get; set; }
        public Dictionary<int, HarvestSpiceTreasureView> TreasureViews { get; set; }

        CoreGame game;
        CoreGameView gameView;

        public void Initialize(CoreGame game, CoreGameView gameView, HarvestSpiceMap map)
        {
            this.game = game;
            this.gameView = gameView;
            HarvestSpiceMapViewController.OnInitialize(game, gameView, this, map);
        }

        public void DebugRefresh(HarvestSpiceMap map) => HarvestSpiceMapViewController.DebugRefresh(game, gameView, this, map);
        /// <summary>
        /// Callers that leave out the flag pass true.
        /// </summary>
        public void RefreshDigCount(HarvestSpiceMap map, bool isShowSuperFork = true) => HarvestSpiceMapViewController.RefreshDigCount(game, this, map, isShowSuperFork);
        public void OnModelDigDone(HarvestSpiceMap map, Vector2Int digPos, List<HarvestSpiceGrid> updatedGrids, bool isSuperDig) => HarvestSpiceMapViewController.OnModelDigDone(game, gameView, this, map, digPos, updatedGrids, isSuperDig);
        /// <summary>
        /// Returns an enumerator for the caller to drive, for example as a Unity coroutine, so a
        /// reveal can span several frames.
        /// </summary>
        public IEnumerator OnModelTreasureRevealed(HarvestSpiceMap map, HarvestSpiceTreasure treasure) => HarvestSpiceMapViewController.OnModelTreasureRevealed(game, gameView, this, map, treasure);
        public HarvestSpiceTreasureView GetTreasureView(int treasureUUID) => HarvestSpiceMapViewController.GetTreasureView(this, treasureUUID);
        /// <summary>
        /// Turns tile x and y of the given map into a local position. It uses only this view and
        /// the map, not the game.
        /// </summary>
        public Vector2 GetMapLocalPos(HarvestSpiceMap map, int x, int y) => HarvestSpiceMapViewController.GetMapLocalPos(this, map, x, y);
    }
}
