/*
 * View-side glue for the harvest spice mini-game overlay. It opens the reward dialog, choosing
 * which multiply button (if any) is visible. It relays dig requests from the map view to the
 * overlay's own viewDigRequested event. It passes model events (dig done, treasure revealed,
 * continue) on to HarvestSpiceMapViewController with the overlay's mapView.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using UnityEngine;
using LootData;

namespace Miraren.TravellersCafe.View.LiveEvent.HarvestSpice
{
	public static class HarvestSpiceGameOverlayController
	{
		public static SpecialGuestWatchAdsOrAltCostDialog OpenCollectRewardsDialog(CoreGame game, CoreGameView gameView, SkyAssetPrefab dialogPrefab, Chest reward, float rewardMult, Chest rewardMultCost,
			Action watchAdsCallback, Action altCostCallback, Action noAdsCallback)
		{
			SpecialGuestWatchAdsOrAltCostDialog dialog = SpecialGuestViewUtil.InstantiateWatchAdsDialog(game, gameView, dialogPrefab) as SpecialGuestWatchAdsOrAltCostDialog;

			dialog.GetComponent<UIChest>().Initialize(game, gameView, reward);

			// The random index is appended to the description key, so each opening may show a
			// different text.
			int randomIndex = game.Random.Range(0, 3);
			dialog.descText.SetText(new StringParamLoc(string.Format("LiveEvent/HarvestSpice/RewardDesc{0}", randomIndex)));

			// Three button states. With no cost, both multiply buttons are hidden. With a cost
			// whose specType is 100000, the plain accept button is shown. With any other cost, the
			// alt-cost button is shown along with the cost display. The multiplier is formatted
			// with one decimal, so 2 shows as "2.0".
			if (rewardMultCost != null)
			{
				if ((int)rewardMultCost.specType == 100000)
				{
					dialog.acceptButton.gameObject.SetActive(true);
					dialog.altCostAcceptButton.gameObject.SetActive(false);
					dialog.acceptButton.buttonText.SetText(new StringParamLoc(ScriptLocalization.Common.MultiplyRewards,
						rewardMult.ToString("0.0")));
				}
				else
				{
					dialog.acceptButton.gameObject.SetActive(false);
					dialog.altCostAcceptButton.gameObject.SetActive(true);
					dialog.altCostAcceptButton.buttonText.SetText(new StringParamLoc(ScriptLocalization.Common.MultiplyRewards,
						rewardMult.ToString("0.0")));

					dialog.uiAltCost.Initialize(game, gameView, rewardMultCost);
				}
			}
			else
			{
				dialog.acceptButton.gameObject.SetActive(false);
				dialog.altCostAcceptButton.gameObject.SetActive(false);
			}
			

			// Callbacks are set before Open so they are in place once the dialog is shown.
			dialog.AcceptedCallback = watchAdsCallback;
			dialog.AltCostAcceptedCallback = altCostCallback;
			dialog.RejectedCallback = noAdsCallback;

			dialog.Open();

			return dialog;
		}

		public static void OnInitialize(CoreGame game, CoreGameView gameView, HarvestSpiceGameOverlay overlay,
			UnitStateHarvestSpiceGame unitStateGame)
		{
			overlay.mapView.Initialize(game, gameView, unitStateGame.map);

			// Dig requests from the map view are relayed through OnViewDigRequested to the
			// overlay's event.
			overlay.mapView.viewDigRequested -= (Vector2Int digPos) => OnViewDigRequested(overlay, digPos);
			overlay.mapView.viewDigRequested += (Vector2Int digPos) => OnViewDigRequested(overlay, digPos);
		}

		public static void OnViewDigRequested(HarvestSpiceGameOverlay overlay, Vector2Int digPos)
		{
			// With no listeners, the request is dropped.
			overlay.viewDigRequested?.Invoke(digPos);
		}

		public static void OnModelDigDone(CoreGame game, CoreGameView gameView, HarvestSpiceGameOverlay overlay, HarvestSpiceMap map,
			Vector2Int digPos, List<HarvestSpiceGrid> updatedGrids, bool isSuperDig)
		{
			HarvestSpiceMapViewController.OnModelDigDone(game, gameView, overlay.mapView, map, digPos, updatedGrids, isSuperDig);
		}

		public static IEnumerator OnModelTreasureRevealed(CoreGame game, CoreGameView gameView, HarvestSpiceGameOverlay overlay, HarvestSpiceMap map,
			HarvestSpiceTreasure treasure)
		{			
			// Yielding the nested enumerator makes the caller's coroutine wait until the map
			// finishes its reveal.
			yield return HarvestSpiceMapViewController.OnModelTreasureRevealed(game, gameView, overlay.mapView, map, treasure);
		}

		public static void OnContinue(CoreGame game, CoreGameView gameView, HarvestSpiceGameOverlay overlay,
			UnitStateHarvestSpiceGame unitStateGame)
		{
			HarvestSpiceMapViewController.RefreshDigCount(game, overlay.mapView, unitStateGame.map, true);
		}
	}
}
