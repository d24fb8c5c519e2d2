/*
 * Passes the game overlay's events to the helpers for its map view. OnInitialize sets up the map
 * view from the unit state's map and routes the map's dig requests out through the overlay's own
 * viewDigRequested event. Dig results, treasure reveals, the reveal animation and continuing the
 * game are each handed to CookieCrackerMapViewExt, with overlay.mapView standing in for the
 * overlay.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;
using TMPro;
using Miraren.Audio;
using Miraren.UI;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
	public static class CookieCrackerGameViewExt
	{
		public static void OnInitialize(BaseGame game, BaseGameView gameView, CookieCrackerGameView overlay,  UnitStateFestCookieCracker unitStateGame)
		{
			overlay.mapView.Initialize(game, gameView, unitStateGame.map);
			overlay.mapView.viewDigRequested -= (digPos) => OnViewDigRequested(overlay, digPos);
			// A tap on the map is raised again on the overlay through OnViewDigRequested, so
			// listeners only need to subscribe to the overlay.
			overlay.mapView.viewDigRequested += (digPos) => OnViewDigRequested(overlay, digPos);
		}

		public static void OnViewDigRequested(CookieCrackerGameView overlay,  Vector2Int digPos)
		{
			// With no subscribers the null-conditional call does nothing, so the dig request is
			// dropped.
			overlay.viewDigRequested?.Invoke(digPos);
		}

		public static void OnModelDigDone(BaseGame game, BaseGameView gameView, CookieCrackerGameView overlay, 
			CookieCrackerMap map, Vector2Int digPos, System.Collections.Generic.List<CookieCrackerGrid> updatedGrids, bool isSuperDig)
		{
			CookieCrackerMapViewExt.OnModelDigDone(game, gameView, overlay.mapView, map, digPos,  updatedGrids, isSuperDig);
		}

		public static void OnModelTreasuresRevealed(BaseGame game, BaseGameView gameView, CookieCrackerGameView overlay, CookieCrackerMap map)
		{
			CookieCrackerMapViewExt.OnModelTreasuresRevealed(game, gameView, overlay.mapView, map);
		}

		public static IEnumerator PlayRevealTreasure(BaseGame game, BaseGameView gameView, CookieCrackerGameView overlay, CookieCrackerMap map, 
			CookieCrackerTreasure treasure)
		{
			yield return CookieCrackerMapViewExt.PlayRevealTreasure(game, gameView, overlay.mapView, map,  treasure);
		}

		public static void OnContinue(BaseGame game, BaseGameView gameView, CookieCrackerGameView overlay, UnitStateFestCookieCracker unitStateGame)
		{
			// After continuing, the dig counter is redrawn and the input lock is reset from
			// map.numDigsLeft.
			CookieCrackerMapViewExt.SetDigCount(game, overlay.mapView, unitStateGame.map);
		}

	}
}
