/*
 * Fans a unit state change out to every controller on the unit's view. Each controller's handler
 * runs as its own coroutine, all are started at once, and the routine then waits for each in turn.
 * Because all of them are already running, the total wait is the longest one, not the sum.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
	public class ModelEventUnitStateChangedViewHandler : GardenModelEventViewHandler
	{
		protected override IEnumerator PlayInternal(GardenGame gardenGame, GardenGameView gardenGameView, EventData eventData)
		{
			if (eventData == null)
			{
				yield break;
			}

			// A missing game view is logged as an error, unlike the silent skips for missing data.
			if (gardenGameView == null)
			{
				SkyDebug.LogError("[ModelEventUnitStateChangedHandler].PlayerInternal gardenGameView is null");
				yield break;
			}

			var modelEventUnitStateChangedData = (ModelEventUnitStateChangedData) eventData;

			if (modelEventUnitStateChangedData == null || modelEventUnitStateChangedData.unit == null)
			{
				yield break;
			}
			
			long instanceId = modelEventUnitStateChangedData.unit.instanceId;

			UnitView unitView = gardenGameView.GetSubView<UnitsSubView>().GetUnitView(instanceId);

			if (unitView == null)
			{
				yield break;
			}

			// The coroutines are collected first so that every handler starts before any is
			// awaited.
			var coroutines = new List<Coroutine>();

			foreach (UnitViewCtrl ctrl in unitView.ctrls)
			{
				if (ctrl != null)
				{
					UnitViewCtrlHandler handler = UnitViewCtrlHandler.GetUnitViewCtrlHandler(ctrl);

					// A controller with no registered handler is logged and skipped; the rest
					// still run.
					if (handler == null)
					{
						SkyDebug.LogError($"[ModelEventUnitStateChangedHandler].PlayInternal failed to find unitView controller: {ctrl.GetType()}");
						continue;
					}

					coroutines.Add(gardenGameView.StartCoroutine(handler.OnUnitStateChanged(gardenGame, gardenGameView, unitView, ctrl,
						modelEventUnitStateChangedData.unitStateOld, modelEventUnitStateChangedData.unitStateNew)));
				}
			}

			// Yielding a started Coroutine waits for it to finish.
			for (var i = 0; i < coroutines.Count; i++)
			{
				Coroutine coroutine = coroutines[i];
				if (coroutine != null)
				{
					yield return coroutine;
				}
			}
		}
	}
}
