/*
 * Overlay for a cookie-cracker round. Initialize hands the unit state to CookieCrackerGameViewExt,
 * and dig results, treasure reveals and continuing with a unit state are forwarded there too.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The cookie-cracker overlay: holds the map view and re-raises its dig taps.
    /// </summary>
    public partial class CookieCrackerGameView : UIOverlay
    {
        public CookieCrackerMapView mapView;
        public SkyAssetPrefab missedTreasuresDialogPrefab;
        /// <summary>
        /// Listeners receive the board position that a dig was requested at. OnViewDigRequested
        /// passes such a position to the Ext code.
        /// </summary>
        public System.Action<Vector2Int> viewDigRequested;
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, UnitStateFestCookieCracker unitStateGame)
        {
            this.game = game;
            this.gameView = gameView;
            CookieCrackerGameViewExt.OnInitialize(game, gameView, this, unitStateGame);
        }

        public void OnViewDigRequested(Vector2Int digPos) => CookieCrackerGameViewExt.OnViewDigRequested(this, digPos);
        /// <summary>
        /// The dig position, the grids the dig changed and isSuperDig are passed on untouched.
        /// </summary>
        public void OnModelDigDone(CookieCrackerMap map, Vector2Int digPos, List<CookieCrackerGrid> updatedGrids, bool isSuperDig) => CookieCrackerGameViewExt.OnModelDigDone(game, gameView, this, map, digPos, updatedGrids, isSuperDig);
        public void OnModelTreasuresRevealed(CookieCrackerMap map) => CookieCrackerGameViewExt.OnModelTreasuresRevealed(game, gameView, this, map);
        /// <summary>
        /// Returns an IEnumerator for the caller to drive, for example with StartCoroutine; nothing
        /// in this class starts it.
        /// </summary>
        public IEnumerator PlayRevealTreasure(CookieCrackerMap map, CookieCrackerTreasure treasure) => CookieCrackerGameViewExt.PlayRevealTreasure(game, gameView, this, map, treasure);
        public void OnContinue(UnitStateFestCookieCracker unitStateGame) => CookieCrackerGameViewExt.OnContinue(game, gameView, this, unitStateGame);
    }
}
