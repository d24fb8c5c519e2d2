/*
 * Holds the cookie board for CookieCrackerMapViewExt. It keeps grid views in a two-dimensional
 * array, treasure views in a dictionary keyed by int, the dig counter, and pools for tap, break,
 * side-break, destroy and super-fork effects. Initialize builds the board from a CookieCrackerMap,
 * and dig results and treasure reveals arrive through OnModelDigDone and OnModelTreasuresRevealed.
 * GetMapLocalPos turns board coordinates into local positions.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The hex cookie board: grid and treasure views, the dig counter and the VFX pools.
    /// </summary>
    public partial class CookieCrackerMapView : MonoBehaviour
    {
        public CookieCrackerGridView gridViewPrefab;
        public Transform gridParent;
        public Transform treasureParent;
        public Transform frontParent;
        public float gridSize = 1f;
        public GameObject countdownPanel;
        public TMP_Text digCountText;
        public Animation digCountAnim;
        public CookieCrackerCollectedTreasureListView treasureListView;
        public GameObjectPool vfxCookieTapPool;
        public GameObjectPool vfxCookieBreakPool;
        public GameObjectPool vfxCookieBreakSidePool;
        public GameObjectPool vfxCookieDestroyPool;
        public GameObjectPool vfxSuperForkPool;
        /// <summary>
        /// Same signature as CookieCrackerGameView.viewDigRequested: listeners receive the board
        /// position a dig was requested at.
        /// </summary>
        public System.Action<Vector2Int> viewDigRequested;
        /// <summary>
        /// IsInputLocked, GridViews and TreasureViews hold false, null and null until assigned.
        /// </summary>
        public bool IsInputLocked { get; set; }
        public CookieCrackerGridView[,] GridViews { get; set; }
        public Dictionary<int, CookieCrackerTreasureView> TreasureViews { get; set; }
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, CookieCrackerMap map)
        {
            this.game = game;
            this.gameView = gameView;
            CookieCrackerMapViewExt.OnInitialize(game, gameView, this, map);
        }

        public void DebugRefresh(CookieCrackerMap map) => CookieCrackerMapViewExt.DebugRefresh(game, gameView, this, map);
        /// <summary>
        /// Callers that omit isShowSuperFork pass true.
        /// </summary>
        public void SetDigCount(CookieCrackerMap map, bool isShowSuperFork = true) => CookieCrackerMapViewExt.SetDigCount(game, this, map, isShowSuperFork);
        public void OnModelDigDone(CookieCrackerMap map, Vector2Int digPos, List<CookieCrackerGrid> updatedGrids, bool isSuperDig) => CookieCrackerMapViewExt.OnModelDigDone(game, gameView, this, map, digPos, updatedGrids, isSuperDig);
        public void OnModelTreasuresRevealed(CookieCrackerMap map) => CookieCrackerMapViewExt.OnModelTreasuresRevealed(game, gameView, this, map);
        /// <summary>
        /// Returns an IEnumerator for the caller to drive; nothing in this class starts it.
        /// </summary>
        public IEnumerator PlayRevealTreasure(CookieCrackerMap map, CookieCrackerTreasure treasure) => CookieCrackerMapViewExt.PlayRevealTreasure(game, gameView, this, map, treasure);
        public CookieCrackerTreasureView GetTreasureView(int treasureUUID) => CookieCrackerMapViewExt.GetTreasureView(this, treasureUUID);
        /// <summary>
        /// Takes the map together with x and y, so the result can depend on the map as well as on
        /// the coordinates.
        /// </summary>
        public Vector2 GetMapLocalPos(CookieCrackerMap map, int x, int y) => CookieCrackerMapViewExt.GetMapLocalPos(this, map, x, y);
    }
}
