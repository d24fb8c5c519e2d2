/*
 * Builds and updates the hex board of cookie tiles and hidden treasures for a map model.
 * OnInitialize starts a coroutine that hides the countdown, locks input, spawns every tile with a
 * staggered appear animation and waits for all of them. It then creates the treasure views and the
 * collected-treasure list and unlocks input. GridViews is a [y, x] array and TreasureViews a
 * dictionary keyed by treasure UUID. Dig results clear array entries as tiles break, and reveals
 * remove dictionary entries. IsInputLocked is shared state: SetDigCount ties it to numDigsLeft,
 * and clicks are ignored while it is set. GetMapLocalPos converts grid coordinates into local
 * positions on an offset hex layout.
 */
using UnityEngine;
using System;
using System.Collections;
using Miraren.UI;
using System.Collections.Generic;
using Miraren.Audio;
using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Model;
using Miraren.Util;

namespace Miraren.AdorableGarden.View
{
    public static class CookieCrackerMapViewExt
    {
        /// <summary>
        /// Destroys every current tile and treasure view, then runs the normal initialization. That
        /// initialization allocates a new GridViews array and a new TreasureViews dictionary.
        /// </summary>
        public static void  DebugRefresh(Model.BaseGame game, BaseGameView gameView, CookieCrackerMapView mapView, Model.CookieCrackerMap map)
        {
                //Clear current board
                for(int y = 0; y < mapView.GridViews.GetLength(0); ++y)
                {
                    for (int x = 0; x < mapView.GridViews.GetLength(1); ++x)
                    {
                        // Null entries are tiles that a dig has already removed.
                        if (mapView.GridViews[y, x] != null)
                            UnityEngine.Object.Destroy(mapView.GridViews[y, x].gameObject);
                    }
                }

                //Clear treasure
                foreach (var treasureView in mapView.TreasureViews.Values)
                {
                    UnityEngine.GameObject.Destroy(treasureView.gameObject);
                }

                OnInitialize(game, gameView, mapView, map);
        }

        public static void OnInitialize(Model.BaseGame game, BaseGameView gameView, CookieCrackerMapView mapView, Model.CookieCrackerMap map)
        {
            mapView.StartCoroutine(HandleInitialization(game, gameView, mapView, map));
        }

        private static System.Collections.IEnumerator HandleInitialization(Model.BaseGame game, BaseGameView gameView, CookieCrackerMapView mapView, Model.CookieCrackerMap map)
        {
            //Hiding countdown
            mapView.countdownPanel.SetActive(false);

            // Shows the current dig count before the tiles appear. The lock it sets is overridden
            // by the next step.
            SetDigCount(game, mapView, map, false);

            //Lock Input
            mapView.IsInputLocked = true;
            
            // Treasures are built and input is unlocked only after every tile's appear animation
            // has finished.
            yield return HandleInitializeGrids(game, mapView, map);
            // Input is unlocked below even when numDigsLeft is 0. OnGridViewButtonClick still
            // rejects clicks in that case.
            InitializeTreasures(game, gameView, mapView, map);

            //Unlock Input
            mapView.IsInputLocked = false;
        }

        public static void SetDigCount(Model.BaseGame game, CookieCrackerMapView mapView, CookieCrackerMap map, bool isShowSuperFork = true)
        {
            // For example, 2 digs left unlocks input and 0 locks it. The counter text and its
            // animation are refreshed on every call.
            if (map.numDigsLeft > 0)
            {
                //Unlock if there's still dig moves left.
                mapView.IsInputLocked = false;
            }
            else
            {
                mapView.IsInputLocked = true;
            }

            mapView.digCountText.SetText(map.numDigsLeft.ToString(), true);
            mapView.digCountAnim.Play();
        }

        public static void OnModelDigDone(BaseGame game, BaseGameView gameView, CookieCrackerMapView mapView, 
            CookieCrackerMap map, Vector2Int digPos, System.Collections.Generic.List<CookieCrackerGrid> updatedGrids, bool isSuperDig)
        {
            SetDigCount(game, mapView, map);

            //Grace count down
            if (map.numDigsLeft == 3)
            {
                mapView.countdownPanel.SetActive(true);
            }

            foreach (var updatedGrid in updatedGrids)
            {
                // Returns null when the tile view is already gone or the position is outside the
                // array.
                CookieCrackerGridView gridView = GetGridView(mapView, updatedGrid.pos.x, updatedGrid.pos.y);
                // The main dig is the tapped cell. Other entries are neighbouring cells that the
                // same dig damaged.
                bool isMainDig = (digPos == updatedGrid.pos);

                // The effects are positioned from map coordinates, so they still play for cells
                // whose tile view is already gone.
                Vector2 gridViewLocalPos = GetMapLocalPos(mapView, map, updatedGrid.pos.x, updatedGrid.pos.y);
                if (isMainDig)
                {
                    GameObject breakVfx = mapView.vfxCookieBreakPool.Get();
                    breakVfx.transform.localPosition = new Vector3(gridViewLocalPos.x, gridViewLocalPos.y, 0);
                    
                    if (isSuperDig)
                    {
                        GameObject superForkVfx = mapView.vfxSuperForkPool.Get();
                        superForkVfx.transform.localPosition = new Vector3(gridViewLocalPos.x, gridViewLocalPos.y, 0);
                    }
                }
                else
                {
                    GameObject vfx = mapView.vfxCookieBreakSidePool.Get();
                    vfx.transform.localPosition =  new Vector3(gridViewLocalPos.x, gridViewLocalPos.y, 0);
                }

                // Without a tile view only the effects above play. Sound, hp and animation need a
                // live view.
                if (gridView != null)
                {
                    CookieCrackerGridViewExt.SetHp(gridView, updatedGrid.maxHp, updatedGrid.hp);

                    AudioTrigger.PlaySound("SFX_CookieCrack");
                    // A broken tile is moved under frontParent so its destroy animation draws
                    // above the board. Its click handler is cleared so it cannot be dug again. Its
                    // array slot is nulled so later lookups skip it.
                    if (updatedGrid.hp <= 0)
                    {
                        Debug.Log($"[{nameof(CookieCrackerMapViewExt)}].RemoveFromBoard: [{updatedGrid.pos.x}, {updatedGrid.pos.y}]");

                        gridView.transform.SetParent(mapView.frontParent);
                        gridView.onButtonClick = null;
                        CookieCrackerGridViewExt.Destroy(mapView, gridView);
                        RemoveGridViewFromList(mapView, updatedGrid);
                    }
                    else
                    {
                        // Only the tapped cell gets the tap effect. Every surviving damaged tile
                        // plays the break animation.
                        if (isMainDig)
                        {
                            CookieCrackerGridViewExt.OnTap(mapView, gridView);
                        }

                        CookieCrackerGridViewExt.OnBreak(mapView, gridView);
                        
                    }
                }
            }
        }

        public static void OnModelTreasuresRevealed(Model.BaseGame game, BaseGameView gameView, CookieCrackerMapView mapView, CookieCrackerMap map)
        {
            // Input is locked once no treasures remain hidden or no digs are left.
            if (map.hiddenTreasures.Count == 0 || map.numDigsLeft <= 0)
            {
                //Nothing left to do. just lock input.
                mapView.IsInputLocked = true;
            }
        }

        public static IEnumerator PlayRevealTreasure(Model.BaseGame game, BaseGameView gameView, CookieCrackerMapView mapView, CookieCrackerMap map, CookieCrackerTreasure treasure)
        {
            // The entry is removed before the animation starts, so a second reveal for the same
            // UUID finds no view and the inner overload exits at once.
            CookieCrackerTreasureView treasureView = GetTreasureView(mapView, treasure.treasureUUID);
            mapView.TreasureViews.Remove(treasure.treasureUUID);

            yield return PlayRevealTreasure(game, gameView, mapView, treasureView, treasure);
        }

        private static System.Collections.IEnumerator HandleInitializeGrids(Model.BaseGame game, CookieCrackerMapView mapView, Model.CookieCrackerMap map)
        {
            // The array is sized [Height, Width] and indexed [y, x], matching the model's list of
            // rows.
            mapView.GridViews = new CookieCrackerGridView[map.Height, map.Width];


            var grids = map.grids;

            // The pooled list collects each appear coroutine and is returned to the pool after all
            // of them finish.
            List<Coroutine> coroutines = ListPool<Coroutine>.Get();

            for (int y = 0; y < grids.Count; y++)
            {
                var rows = grids[y];
                for (int x = 0; x < rows.Length; x++)
                {
                    //Init grid
                    float delay = UnityEngine.Random.Range(0f, 0.5f);
                    var gridView = CreateGridView(game, mapView, map, rows[x]);
                    coroutines.Add(mapView.StartCoroutine(CookieCrackerGridViewExt.PlayAppear(gridView, delay)));
                    mapView.GridViews[y, x] = gridView;
                }
            }

            // Yielding each coroutine in turn ends once all have finished, so the total wait is
            // about the longest single appear.
            foreach (var c in  coroutines)
                yield return c;

            ListPool<Coroutine>.Release(coroutines);
        }

        private static void OnGridViewButtonClick(CookieCrackerMapView mapView, CookieCrackerMap map, CookieCrackerGridView gridView)
        {
            // A click only becomes a dig request when input is unlocked and at least one dig
            // remains.
            if (mapView.IsInputLocked)
                return;

            if (map.numDigsLeft <= 0)
                return;

            mapView.viewDigRequested?.Invoke(gridView.Pos);
        }

        private static CookieCrackerGridView CreateGridView(Model.BaseGame game, CookieCrackerMapView mapView, Model.CookieCrackerMap map,  
            Model.CookieCrackerGrid grid)
        {
            var gridView = Miraren.UI.UIUtil.CreateUI<CookieCrackerGridView>(mapView.gridViewPrefab, mapView.gridParent);

            Vector2 viewLocalPos = GetMapLocalPos(mapView, map, grid.pos.x, grid.pos.y);
            gridView.transform.localPosition = new Vector3(viewLocalPos.x, viewLocalPos.y, 0);

            CookieCrackerGridViewExt.Initialize(game, mapView, gridView, grid);
            // Clearing the handler before adding one leaves exactly one click handler bound to
            // this map and tile.
            gridView.onButtonClick = null;
            gridView.onButtonClick += () => OnGridViewButtonClick(mapView, map, gridView);

            return gridView;
        }

        private static void RemoveGridViewFromList(CookieCrackerMapView mapView, CookieCrackerGrid grid)
        {
            // Only the upper bounds are checked before the slot is cleared.
            if (grid.pos.y < mapView.GridViews.GetLength(0) && grid.pos.x < mapView.GridViews.GetLength(1))
            {
                mapView.GridViews[grid.pos.y, grid.pos.x] = null;
            }
        }

        private static CookieCrackerGridView GetGridView(CookieCrackerMapView mapView, int x, int y)
        {
            // Returns null before the grids are built or for positions past the array's size.
            if (mapView.GridViews == null || y >= mapView.GridViews.GetLength(0) || x >= mapView.GridViews.GetLength(1))
                return null;

            return mapView.GridViews[y, x];
        }
       
        private static void InitializeTreasures(Model.BaseGame game, BaseGameView gameView, CookieCrackerMapView mapView, Model.CookieCrackerMap map)
        {
            // Each initialization starts a new dictionary. A repeated treasure UUID would replace
            // the earlier view.
            mapView.TreasureViews = new System.Collections.Generic.Dictionary<int, CookieCrackerTreasureView>();
            foreach (var treasure in map.hiddenTreasures)
            {
                var treasureView = CreateTreasureView(game, mapView, map, treasure);
                mapView.TreasureViews[treasure.treasureUUID] = treasureView;
            }

            // The collected list is set up from both the found and the hidden treasures.
            CookieCrackerCollectedTreasureListViewExt.Initialize(game, gameView, mapView.treasureListView, map.foundTreasures, map.hiddenTreasures);
        }

        private static CookieCrackerTreasureView  CreateTreasureView(Model.BaseGame game, CookieCrackerMapView mapView, Model.CookieCrackerMap map, CookieCrackerTreasure treasure)
        {
            var festivalCtrl = AI.FestivalController.GetCurFestivalController(game) as AI.FestivalCookieCrackerController;
            var tileSet =  festivalCtrl.GetTileSetCollection().GetTileSetById(treasure.tileSetId)
                    as Template.CookieCrackerTreasureTileSet;

            // The treasure prefab comes from the tile set named by the treasure's tileSetId.
            var treasureView = Miraren.UI.UIUtil.CreateUI<CookieCrackerTreasureView>(tileSet.prefabAsset, mapView.treasureParent);
            CookieCrackerTreasureViewExt.Initialize( mapView, treasureView, map, treasure);

            // Logs the treasure's rotation and every cell it covers, with the view as the log
            // context.
            using(var sb = StringBuild.Get())
            {
                sb.Append($"[{nameof(CookieCrackerMapViewExt)}].CreateTreasureView: Rot -- "); 
                sb.Append(treasure.rot);
                sb.Append(" Pos -- ");

                var treasurePosList = treasure.pos;
                foreach (Vector2Int treasurePos in treasurePosList)
                {
                    sb.AppendFormat("[{0}, {1}]", treasurePos.x, treasurePos.y);
                }
               
                SkyDebug.Log(sb.ToString(), treasureView);
            }

            return treasureView;
        }

        public static CookieCrackerTreasureView GetTreasureView(CookieCrackerMapView mapView, int treasureUUID)
        {
            // Returns null when the dictionary does not exist yet or holds no entry for the UUID.
            if (mapView.TreasureViews == null || !mapView.TreasureViews.ContainsKey(treasureUUID))
                return null;

            return mapView.TreasureViews[treasureUUID];
        }

        private static IEnumerator PlayRevealTreasure(Model.BaseGame game, BaseGameView gameView, 
            CookieCrackerMapView mapView, CookieCrackerTreasureView treasureView, CookieCrackerTreasure treasure)
        {
            if (treasureView == null)
                yield break;

            // Passing true keeps the world position, so the treasure does not jump when it moves
            // above the board for its flight.
            treasureView.transform.SetParent(mapView.frontParent, true);

            // Registering the treasure gives it a slot in the list. The flight aims at that slot's
            // candy renderer.
            CookieCrackerCollectedTreasureView collectedView = CookieCrackerCollectedTreasureListViewExt.RegisterTreasure(mapView.treasureListView, treasure);
            yield return CookieCrackerTreasureViewExt.PlayReveal(treasureView, collectedView.candyRndr.transform.position);
            // The list view reveals the slot only after the flight animation has finished, and
            // then the board's treasure view is destroyed.
            CookieCrackerCollectedTreasureListViewExt.RevealTreasure(game, gameView, mapView.treasureListView, treasureView, collectedView);

            GameObject.Destroy(treasureView.gameObject);
        }

        /// <summary>
        /// Odd rows shift half a cell to the right, so the row width is Width + 0.5 cells, centred
        /// on zero. The 60° angle gives hexamidLen ≈ 0.2887 and a row step of hexagonHeight ≈ 0.866
        /// cells. For example, with Width 6, Height 4 and gridSize 100: xMapMargin is -325, cell
        /// (0, 0) has x -275 and cell (0, 1) has x -225. yMapMargin ≈ 187.6, so row 0 has y ≈ 137.6
        /// and row 1 has y ≈ 51.0.
        /// </summary>
        public static Vector2 GetMapLocalPos(CookieCrackerMapView mapView, CookieCrackerMap map, int x, int y)
        {
            float gridWidth = map.Width + 0.5f;
            float xMapMargin =  - (gridWidth * mapView.gridSize) / 2;
            float gridViewLocalPosX = xMapMargin + mapView.gridSize * ((y % 2 == 0) ? 0.5f + x :  1.0f + x);

            float radiance = ((float) 60 / 360) * 2 * Mathf.PI;
            float hexamidLen = 0.5f / Mathf.Tan(radiance);
            float hexagonHeight = 0.5f / Mathf.Sin(radiance) + hexamidLen;

            float yMapMargin = (mapView.gridSize * (((float)map.Height  * hexagonHeight) + hexamidLen)) / 2;

            float gridViewLocalPosY = yMapMargin - mapView.gridSize * (0.5f + (y * hexagonHeight));

            return new Vector2(gridViewLocalPosX, gridViewLocalPosY);
        }
    }

}
