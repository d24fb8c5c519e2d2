using System.Collections;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.HarvestSpice
{
    /// <summary>
    /// The harvest spice dig game: its map, and the dig requests of the map passed on to the buff that runs
    /// the game.
    /// </summary>
    public class HarvestSpiceGameOverlay : UIOverlay
    {
        public HarvestSpiceMapView mapView;
        public SkyAssetPrefab missedCandiesDialogPrefab;
        public System.Action<Vector2Int> viewDigRequested;

        CoreGame game;
        CoreGameView gameView;

        /// <summary>
        /// A blank prefab has no map view: it is made here, as the prefab's child, with its parts, and its close button is
        /// hidden (the game ends when its digs are spent; a close would leave the cafe paused).
        /// </summary>
        void Awake()
        {
            if (mapView == null)
            {
                JoinCloseButton();
                CloseButton.gameObject.SetActive(false);
                mapView = new GameObject("MapView").AddComponent<HarvestSpiceMapView>();
                mapView.transform.SetParent(transform, false);
                BlankPrefabParts.Add(mapView);
            }
        }

        public void Initialize(CoreGame game, CoreGameView gameView, UnitStateHarvestSpiceGame unitStateGame)
        {
            this.game = game;
            this.gameView = gameView;
            HarvestSpiceGameOverlayController.OnInitialize(game, gameView, this, unitStateGame);
        }

        public void OnViewDigRequested(Vector2Int digPos) => HarvestSpiceGameOverlayController.OnViewDigRequested(this, digPos);
        public void OnModelDigDone(HarvestSpiceMap map, Vector2Int digPos, List<HarvestSpiceGrid> updatedGrids, bool isSuperDig) => HarvestSpiceGameOverlayController.OnModelDigDone(game, gameView, this, map, digPos, updatedGrids, isSuperDig);
        public IEnumerator OnModelTreasureRevealed(HarvestSpiceMap map, HarvestSpiceTreasure treasure) => HarvestSpiceGameOverlayController.OnModelTreasureRevealed(game, gameView, this, map, treasure);
        public void OnContinue(UnitStateHarvestSpiceGame unitStateGame) => HarvestSpiceGameOverlayController.OnContinue(game, gameView, this, unitStateGame);
    }
}
