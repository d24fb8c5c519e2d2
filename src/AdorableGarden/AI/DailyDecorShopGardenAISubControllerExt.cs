using System;

using UnityEngine;


using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.Util;
using Miraren.View;

namespace Miraren.AdorableGarden.AI
{
	/// <summary>
	/// Daily Decor Shop Guest auto-spawn.
	/// Only ONE guest is allowed at any time. When that guest is gone,
	/// this controller spawns the next one.
	/// </summary>
	public static class DailyDecorShopGardenAISubControllerExt
	{
		//Wait after a failed spawn attempt before retrying
		private const float SPAWN_RETRY_WAIT_SEC = 5;

		private static bool IsOverlayOpen()
		{
			return ViewUIUtil.IsHaveOverlayOpen();
		}

		private static bool IsInputLocked()
		{
			return TutorialViewExt.IsInputLocked(MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView);
		}

		//Get the active guest's instance id, or 0 when no guest is alive
		public static long GetLiveGuestInstanceId(GardenLogicContext context)
		{
			// Returns 0 when the controller is not registered, the same as having no guest.
			DailyDecorShopGardenAISubController sc = context.Ai.GetAISubController<DailyDecorShopGardenAISubController>();
			if (sc == null)
			{
				return 0;
			}

			return sc.liveGuestInstanceId;
		}

		//Get the active guest unit, or null if it already exited the scene (removed from Game.units)
		private static Unit GetLiveGuest(DailyDecorShopGardenAISubController sc, GardenLogicContext context)
		{
			if (sc.liveGuestInstanceId == 0)
			{
				return null;
			}

			Unit unit = context.Game.GetUnit(sc.liveGuestInstanceId);
			// An id that now points to a unit of another template counts as a gone guest.
			if (unit == null || !AIDispatchDecorShopGuest.IsGuestTemplate(UnitTemplate.GetUnitById(unit.templateId)))
			{
				return null;
			}

			return unit;
		}

		public static void Initialize(DailyDecorShopGardenAISubController sc, LogicContext context)
		{
			sc.liveGuestInstanceId = 0;
			sc.spawnRetryWaitSec = 0;
		}

		public static void OnUpdateFourFPS(DailyDecorShopGardenAISubController sc, LogicContext logicContext, float deltaTime)
		{
			GardenLogicContext context = (GardenLogicContext)logicContext;

			//A spawn attempt failed earlier, wait before retrying
			if (sc.spawnRetryWaitSec > 0)
			{
				sc.spawnRetryWaitSec -= deltaTime;
				return;
			}

			//Visits are not allowed right now
			if (!IsVisitAllowed(context))
			{
				return;
			}

			//The guest we spawned earlier is still alive.
			//Keep waiting until it leaves
			if (sc.liveGuestInstanceId != 0)
			{
				// The gone-guest cleanup runs even while a menu is open; only spawning waits for
				// the UI.
				if (GetLiveGuest(sc, context) != null)
				{
					return;
				}

				//The guest unit is gone without leaving; forget about it and respawn later
				SkyDebug.LogWarning("[DailyDecorShopGardenAISubControllerExt].OnUpdateFourFPS" +
					" guest unit " + sc.liveGuestInstanceId + " is gone without leaving" +
					"; respawning in " + SPAWN_RETRY_WAIT_SEC + "s");
				// Clearing the id lets the next tick after the wait spawn a fresh guest.
				sc.liveGuestInstanceId = 0;
				sc.spawnRetryWaitSec = SPAWN_RETRY_WAIT_SEC;
				return;
			}

			// Spawning needs no overlay open and no tutorial input lock.
			if (IsOverlayOpen() || IsInputLocked())
			{
				//Wait until the player is done with UI
				return;
			}

			TrySpawn(sc, context);
		}

		/// <summary>
		/// Can we spawn new guests right now ?
		/// Does not check the single-guest limit
		/// </summary>
		public static bool IsVisitAllowed(GardenLogicContext context)
		{
			//Not yet unlocked
			if (!DailyDecorShopController.IsDecorShopUnlocked(context.Game))
			{
				return false;
			}

			//Wait until the scene finished loading
			if (SkySceneManager.instance == null || SkySceneManager.instance.isLoading)
			{
				return false;
			}

			//Need more than one floor unlocked
			if (context.Game.CalcNumFloorsUnlocked() <= 1)
			{
				return false;
			}

			// Also waits until the garden view is shown.
			return context.View.IsViewDisplayed;
		}

		/// <summary>
		/// Spawn a new guest and remember it as the live guest.
		/// Returns true if a guest was spawned
		/// </summary>
		private static bool TrySpawn(DailyDecorShopGardenAISubController sc, GardenLogicContext context)
		{
			long liveGuestInstanceId = SpawnGuestUnit(sc, context);
			// On failure the live id stays 0 and SpawnGuestUnit has already set the retry wait.
			if (liveGuestInstanceId == 0)
			{
				return false;
			}

			sc.liveGuestInstanceId = liveGuestInstanceId;
			return true;
		}

		/// <summary>
		/// Spawn the guest unit.
		/// Returns the spawned guest unit's instance id, or 0 if the spawn failed (a retry wait is set then).
		/// </summary>
		private static long SpawnGuestUnit(DailyDecorShopGardenAISubController sc, GardenLogicContext context)
		{
			try
			{
				// Spawn errors are caught and logged, so a failure only delays the next attempt
				// instead of ending the update.
				return GardenGameAIExt.CreateNewDecorShopGuestUnit(context);
			}
			catch (Exception e)
			{
				SkyDebug.LogWarning("[DailyDecorShopGardenAISubControllerExt].SpawnGuestUnit" +
					" failed, retrying in " + SPAWN_RETRY_WAIT_SEC + "s: " + e);
				sc.spawnRetryWaitSec = SPAWN_RETRY_WAIT_SEC;
				return 0;
			}
		}

		public static void OpenShop(GardenLogicContext context)
		{
			// With no listener attached, nothing opens.
			context.View.ViewEventDecorShopOverlayOpen?.Invoke(
				EventDataPool.instance.GetViewEventDecorShopOverlayOpenData(
					AnalyticsSource.DailyDecorShopVisitBag));
		}
	}
}
