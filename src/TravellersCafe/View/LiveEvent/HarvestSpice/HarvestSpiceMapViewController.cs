/*
 * Presents the dig map: a staggered grid of cookie tiles hiding treasures, a dig counter and a
 * super-fork booster icon. OnInitialize starts a coroutine that locks input, builds all tile views
 * and waits for their appear animations, builds the treasure views, optionally plays the booster
 * animation, and then unlocks input. Tile clicks are filtered and forwarded as dig requests; the
 * results come back through OnModelDigDone and OnModelTreasureRevealed, which update the shared
 * GridViews array and TreasureViews dictionary on the map view. GetMapLocalPos maps grid
 * coordinates to local positions for tiles, effects and treasures alike.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;

namespace Miraren.TravellersCafe.View.LiveEvent.HarvestSpice {
    public static class HarvestSpiceMapViewController {
        
        // Debug
        public static void DebugRefresh(CoreGame game, CoreGameView gameView, HarvestSpiceMapView mapView, HarvestSpiceMap map) {
            // Destroys every remaining tile and treasure view and runs the normal initialization
            // again; the new run allocates a fresh GridViews array and TreasureViews dictionary.
            for (int y = 0, height = mapView.GridViews.GetLength(0); y < height; y++) {
                for (int x = 0, width = mapView.GridViews.GetLength(1); x < width; x++) {
                    if (mapView.GridViews[y, x] != null) {
                        Object.Destroy(mapView.GridViews[y, x].gameObject);
                    }
                }
            }

            foreach (var treasureView in mapView.TreasureViews.Values) {
                Object.Destroy(treasureView.gameObject);
            }
            
            OnInitialize(game, gameView, mapView, map);
        }

        // Monobehaviour Function(s)
        public static void OnInitialize(CoreGame game, CoreGameView gameView, HarvestSpiceMapView mapView, HarvestSpiceMap map) {
            // The setup runs as a coroutine on the map view, so it stops if that MonoBehaviour is
            // disabled or destroyed.
            mapView.StartCoroutine(HandleInitialization(game, gameView, mapView, map));
        }

        // Model Handler
        public static void RefreshDigCount(CoreGame game, HarvestSpiceMapView mapView, HarvestSpiceMap map, bool isShowSuperFork = true) {
            // dig count
            if (mapView.digCountText.Value != map.numDigsLeft) {
                // The value is set and animated only when it changes, so repeated refreshes do not
                // replay the count animation.
                mapView.digCountText.SetValue(map.numDigsLeft);
                mapView.digCountAnim.Play();
            }
            // dig booster
            var isUseSuperFork = isShowSuperFork && map.superForkUseCount > 0;
            // The super icon shows only when the caller allows it and at least one super-fork use
            // remains; passing false forces the normal icon.
            mapView.normalDigIcon.SetActive(!isUseSuperFork);
            mapView.superDigIcon.SetActive(isUseSuperFork);
        }

        public static void OnModelDigDone(CoreGame game, CoreGameView gameView, HarvestSpiceMapView mapView, HarvestSpiceMap map, Vector2Int digPos, List<HarvestSpiceGrid> updatedGrids, bool isSuperDig) {
            // Updates the counter, reveals the countdown panel, then plays each updated tile's
            // result.
            RefreshDigCount(game, mapView, map);
            // reveal countdown panel
            if (map.numDigsLeft == 3) {
                // The panel appears only when exactly three digs remain and is never hidden here;
                // initialization hides it.
                mapView.countdownPanel.SetActive(true);
            }
            // crack
            foreach (var gridModel in updatedGrids) {
                // The view can be null when the tile was already destroyed, in which case only the
                // effects below are spawned.
                var gridView = GetGridView(mapView, gridModel.pos.x, gridModel.pos.y);
                var isTapped = digPos == gridModel.pos;
                var vfxPosition = GetMapLocalPos(mapView, map, gridModel.pos.x, gridModel.pos.y);
                // vfx
                var breakPool = isTapped ? mapView.vfxCookieBreakPool : mapView.vfxCookieBreakSidePool;
                var vfx = breakPool.Get();
                vfx.transform.localPosition = vfxPosition;
                if (isTapped && isSuperDig) {
                    var vfxSuperFork = mapView.vfxSuperForkPool.Get();
                    vfxSuperFork.transform.localPosition = vfxPosition;
                }
                if (gridView != null) {
                    HarvestSpiceGridViewController.SetHp(gridView, gridModel.maxHp, gridModel.hp);
                    // audio
                    AudioTrigger.PlaySound("SFX_CookieCrack");
                    // destroy
                    if (gridModel.hp <= 0) {
                        // A tile at zero hp leaves gridParent for frontParent, starts its destroy
                        // animation and is cleared from GridViews so later lookups at that cell
                        // return null.
                        Debug.Log($"[HarvestSpiceMapViewController].RemoveFromBoard: [{gridModel.pos.x}, {gridModel.pos.y}]");
                        gridView.transform.SetParent(mapView.frontParent);
                        HarvestSpiceGridViewController.Destroy(mapView, gridView);
                        RemoveGridViewFromList(mapView, gridModel);
                    } else {
                        // A surviving tile plays the tap effect only if it was the one dug, while
                        // the break animation plays on every hit tile.
                        if (isTapped) {
                            HarvestSpiceGridViewController.OnTap(mapView, gridView);
                        }
                        HarvestSpiceGridViewController.OnBreak(mapView, gridView);
                    }
                }
            }
        }

        public static IEnumerator OnModelTreasureRevealed(CoreGame game, CoreGameView gameView, HarvestSpiceMapView mapView, HarvestSpiceMap map, HarvestSpiceTreasure treasure) {
            // get treasure view
            var treasureView = GetTreasureView(mapView, treasure.treasureUUID);
            // The entry is removed before the reveal so the same treasure cannot be fetched and
            // revealed twice; a missing view makes the reveal end at once.
            mapView.TreasureViews.Remove(treasure.treasureUUID);
            // reveal
            yield return PlayRevealTreasure(game, gameView, mapView, treasureView, treasure);
        }

        #region Private

        private static IEnumerator HandleInitialization(CoreGame game, CoreGameView gameView, HarvestSpiceMapView mapView, HarvestSpiceMap map) {
            // Input stays locked until grids, treasures and the booster presentation are done, so
            // no dig can be requested during setup.
            mapView.IsInputLocked = true;
            mapView.countdownPanel.SetActive(false);
            // Passing false keeps the normal dig icon visible even with super-fork uses left,
            // because HandleShowBoosterView swaps in the super icon after its animation.
            RefreshDigCount(game, mapView, map, false);
            // create grids
            yield return HandleInitializeGrids(mapView, map);
            // create treasures
            InitializeTreasures(game, gameView, mapView, map);
            // booster
            if (map.superForkUseCount > 0) {
                yield return HandleShowBoosterView(mapView);
            }
            mapView.IsInputLocked = false;
        }

        private static IEnumerator HandleShowBoosterView(HarvestSpiceMapView mapView) {
            // Its EndPoint is placed on the super dig icon, and the coroutine then waits frame by
            // frame until layer 0 of the booster animator reaches a state tagged Hidden.
            var viewData = mapView.anchorBoosterView.AddOrGetChild<ObjectData>();
            viewData.GetData<Transform>("EndPoint").position = mapView.superDigIcon.transform.position;
            var anim = viewData.GetComponent<Animator>();
            string tagCheck = "Hidden";
            var stateInfo = anim.GetCurrentAnimatorStateInfo(0);
            while (!stateInfo.IsTag(tagCheck)) {
                yield return null;
                stateInfo = anim.GetCurrentAnimatorStateInfo(0);
            }
            // reveal super fork under plate
            mapView.normalDigIcon.SetActive(false);
            mapView.superDigIcon.SetActive(true);
            // audio
            AudioTrigger.PlaySound("SFX_RewardGain_Quick");
        }
        
        /// <summary>
        /// The array is indexed [y, x], sized from map.Height and map.Width, and filled from
        /// map.grids row by row.
        /// </summary>
        private static IEnumerator HandleInitializeGrids(HarvestSpiceMapView mapView, HarvestSpiceMap map) {
            // create list
            mapView.GridViews = new HarvestSpiceGridView[map.Height, map.Width];
            // create grid views
            var modelRows = map.grids;
            var coroutines = ListPool<Coroutine>.Get();
            for (int y = 0; y < modelRows.Length; y++) {
                var gridModels = modelRows[y];
                for (int x = 0; x < gridModels.Length; x++) {
                    // Each tile waits a random 0 to 0.5 seconds before appearing, giving a
                    // staggered entrance.
                    var delay = Random.Range(0f, 0.5f);
                    var gridView = CreateGridView(mapView, map, gridModels[x]);
                    coroutines.Add(mapView.StartCoroutine(HarvestSpiceGridViewController.PlayAppear(gridView, delay)));
                    mapView.GridViews[y, x] = gridView;
                }
            }
            // wait
            foreach (var c in coroutines) {
                // Yielding on each started coroutine in turn means this finishes only once the
                // slowest tile has reached Idle; the pooled list is released afterwards.
                yield return c;
            }
            ListPool<Coroutine>.Release(coroutines);
        }
        
        private static void OnGridViewButtonClick(HarvestSpiceMapView mapView, HarvestSpiceMap map, HarvestSpiceGridView gridView) {
            // Clicks are dropped while input is locked or when no digs remain; otherwise the
            // tile's grid position is raised through viewDigRequested.
            if (mapView.IsInputLocked) return;
            if (map.numDigsLeft <= 0) return;
            mapView.viewDigRequested?.Invoke(gridView.Pos);
        }

        private static HarvestSpiceGridView CreateGridView(HarvestSpiceMapView mapView, HarvestSpiceMap map, HarvestSpiceGrid grid) {
            var gridView = Miraren.UI.UIUtil.CreateUI(mapView.gridViewPrefab, mapView.gridParent, false);
            // Position comes from the tile's own grid coordinates, not from its index in
            // map.grids.
            gridView.transform.localPosition = GetMapLocalPos(mapView, map, grid.pos.x, grid.pos.y);
            HarvestSpiceGridViewController.Initialize(mapView, gridView, grid);
            gridView.onButtonClick -= () => OnGridViewButtonClick(mapView, map, gridView);
            gridView.onButtonClick += () => OnGridViewButtonClick(mapView, map, gridView); ;
            return gridView;
        }

        private static void RemoveGridViewFromList(HarvestSpiceMapView mapView, HarvestSpiceGrid grid) {
            // Only the upper bounds are checked; an out-of-range position leaves the array
            // untouched.
            if (grid.pos.y < mapView.GridViews.GetLength(0) && grid.pos.x < mapView.GridViews.GetLength(1)) {
                mapView.GridViews[grid.pos.y, grid.pos.x] = null;
            }
        }

        private static HarvestSpiceGridView GetGridView(HarvestSpiceMapView mapView, int x, int y) {
            // Null is returned before initialization or when the position is past the array's
            // height or width.
            if (mapView.GridViews == null || y >= mapView.GridViews.GetLength(0) || x >= mapView.GridViews.GetLength(1)) {
                return null;
            }
            return mapView.GridViews[y, x];
        }

        private static void InitializeTreasures(CoreGame game, CoreGameView gameView, HarvestSpiceMapView mapView, HarvestSpiceMap map) {
            // The dictionary is keyed by treasureUUID; a repeated UUID overwrites the earlier view
            // in the dictionary.
            mapView.TreasureViews = new Dictionary<int, HarvestSpiceTreasureView>();
            // create hidden treasures
            foreach (var treasure in map.hiddenTreasures) {
                var treasureView = CreateTreasureView(mapView, map, treasure);
                mapView.TreasureViews[treasure.treasureUUID] = treasureView;
            }
            // initialize treasure list
            HarvestSpiceCollectedTreasureListViewController.Initialize(game, gameView, mapView.treasureListView, map.foundTreasures, map.hiddenTreasures);
        }
        
        private static HarvestSpiceTreasureView CreateTreasureView(HarvestSpiceMapView mapView, HarvestSpiceMap map, HarvestSpiceTreasure treasure) {
            // The treasure's tile set must be a HarvestSpiceCandyTileSet, whose prefab becomes the
            // view.
            var tileSet = HarvestSpiceTileSetCollection.Instance.GetTileSetById(treasure.tileSetId) as HarvestSpiceCandyTileSet;
            var prefab = tileSet.prefabAsset;
            var treasureView = Miraren.UI.UIUtil.CreateUI<HarvestSpiceTreasureView>(prefab, mapView.treasureParent, false);
            HarvestSpiceTreasureViewController.Initialize(mapView, treasureView, map, treasure);
            // Logs the rotation and every cell the treasure covers, with the view as log context.
            using (var b = StringBuild.Get()) {
                b.Append("[HarvestSpiceMapViewController].CreateTreasureView: Rot -- ");
                b.Append(treasure.rot);
                b.Append(" Pos -- ");
                foreach (Vector2Int vector2Int in treasure.pos)
                {
                    b.AppendFormat("[{0}, {1}]",  vector2Int.x,  vector2Int.y);
                }
                SkyDebug.Log(b.ToString(), treasureView);
            }
            return treasureView;
        }

        public static HarvestSpiceTreasureView GetTreasureView(HarvestSpiceMapView mapView, int treasureUUID) {
            if (mapView.TreasureViews == null || !mapView.TreasureViews.ContainsKey(treasureUUID)) {
                return null;
            }
            return mapView.TreasureViews[treasureUUID];
        }

        private static IEnumerator PlayRevealTreasure(CoreGame game, CoreGameView gameView, HarvestSpiceMapView mapView, HarvestSpiceTreasureView treasureView, HarvestSpiceTreasure treasure) {
            if (treasureView == null) yield break;
            // Reparenting keeps the world position, so the treasure stays where it is while moving
            // to frontParent.
            treasureView.transform.SetParent(mapView.frontParent, true);
            // register collected treasure slot
            var collectedView = HarvestSpiceCollectedTreasureListViewController.RegisterTreasure(mapView.treasureListView, treasure);
            // Play reveal
            yield return HarvestSpiceTreasureViewController.PlayReveal(treasureView, collectedView.candyRndr.transform.position);
            // reveal collected treasure slot
            HarvestSpiceCollectedTreasureListViewController.RevealTreasure(game, gameView, mapView.treasureListView, treasureView, collectedView);
            // release
            Object.Destroy(treasureView.gameObject);
        }

        #endregion

        /// <summary>
        /// Rows are staggered: even rows start half a unit in, odd rows a full unit, and rows are R
        /// + r = sin 60° apart. For a 3x3 map, cell (0, 0) gives x = -1.75 + 0.5 = -1.25 units and
        /// cell (0, 1) gives -0.75, while y falls from about 0.94 units for row 0 to 0.08 for row
        /// 1, all multiplied by gridSize.
        /// </summary>
        public static Vector2 GetMapLocalPos(HarvestSpiceMapView mapView, HarvestSpiceMap map, int x, int y) {
            // get map position by grid position
            const float DEG_2_RAD = Mathf.PI / 180;
            const float ROTATION = 60f;
            float radian = ROTATION * DEG_2_RAD;
            var unitSize = mapView.gridSize;
            float xOffset = unitSize * (-((map.Width + 0.5f) / 2f) + (y % 2 == 0 ? 0.5f + x : 1f + x));
            // With a 60-degree angle, R is about 0.577 and r about 0.289, so ySpace is about
            // 0.866.
            var R = 0.5f / Mathf.Sin(radian);
            var r = 0.5f / Mathf.Tan(radian);
            var ySpace = R + r;
            float yOffset = unitSize * (map.Height * ySpace + r) / 2f - unitSize * (0.5f + y * ySpace);
            return new Vector2(xOffset, yOffset);
        }
    }
}
