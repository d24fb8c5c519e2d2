/*
 * Keeps a campsite decor's timer, sleeping "Zzz" effect, wait-at-tent button and clickability in
 * step with the camping state of the unit in its decor slot. OnInitialize reads the slot's child
 * unit and passes it to HandleUnitChildUpdated. That method sends a UnitStateCamping, with its
 * endAt, to HandleCampingStart, and sends any other case, including a missing unit or state, to
 * HandleChildRemoval. The CampingTimer is created the first time it is needed and kept on the comp
 * until HandleChildRemoval destroys it, so later calls reuse one instance. OnUnload also ends in
 * HandleChildRemoval.
 */
using System;

namespace Miraren.TravellersCafe.View
{
	//==================================================
	public class DecorViewCompCampingController : DecorViewCompController
	{
		public override void OnInitialize(Core.CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
		{
			base.OnInitialize(game, gameView, decorView, comp);

			Model.DecorSlot decorSlot = game.GetDecorSlot(decorView.DecorSlotId);
			Model.Unit unit = game.GetUnitByInstanceId(decorSlot.childUnitId);
			Model.UnitState unitState = unit?.unitState;
			HandleUnitChildUpdated(gameView, game, decorView, comp, unit, unitState);
		}
		public override void OnUnload(Core.CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
		{
			base.OnUnload(game, gameView, decorView, comp);

			HandleChildRemoval(decorView, comp as DecorViewCompCamping);
		}
		/// <summary>
		/// Does not call the base, and sets the decor clickable on every tick, so a
		/// SetIsCanClick(false) from HandleCampingStart or HandleChildRemoval holds only until the
		/// next tick.
		/// </summary>
		public override void OnUpdate10FPS(Core.CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
		{
			decorView.SetIsCanClick(true);
		}

		public void StartCamping(Model.Staff staff, Model.DecorSlot decorSlot, DecorView decorView, DecorViewComp comp)
		{
			SkyDebug.LogWarning("[DecorViewCompCampingController].StartCamping");
		}
		public void HandleEndCamp(Model.DecorSlot decorSlot, DecorView decorView, DecorViewComp comp)
		{
			SkyDebug.LogWarning("[DecorViewCompCampingController].EndCamping");
		}

		public override void HandleUnitChildUpdated(CoreGameView coreGameView, Core.CoreGame coreGame, DecorView decorView, DecorViewComp comp, Model.Unit unit, Model.UnitState unitState)
		{
			if (unit == null || unitState == null)
			{
				HandleChildRemoval(decorView, comp as DecorViewCompCamping);
				return;
			}

			if (unitState is Model.UnitStateCamping)
			{
				HandleCampingStart(coreGameView, coreGame, decorView, comp as DecorViewCompCamping, unit,
					(unitState as Model.UnitStateCamping).endAt);
			}
			else
			{
				HandleChildRemoval(decorView, comp as DecorViewCompCamping);
			}
		}

		/// <summary>
		/// Loads the wait-at-tent button into its anchor and reparents it to the room's UI layer at
		/// the anchor's world position. It then wires the button's click to the comp's decor-click
		/// handler.
		/// </summary>
		private void HandleCampWaitAtTent(CoreGameView gameView, Core.CoreGame game,
			DecorView decorView, DecorViewCompCamping comp, Model.Unit unit)
		{
			comp.anchorWaitAtTentButton?.SetPrefab(comp.waitAtTentButtonPrefab);
			CampingWaitAtTentButton waitAtTent = comp.anchorWaitAtTentButton?.AddOrGetChild<CampingWaitAtTentButton>();
			comp.waitAtTentButton = waitAtTent;
			RoomView roomView = gameView.GetSubView<RoomsSubView>().GetRoomViewByUnit(unit);
			if (waitAtTent != null)
			{
				waitAtTent.transform.SetParent(roomView?.uiParent, false);
				waitAtTent.transform.position = comp.anchorWaitAtTentButton.transform.position;
				// Removing before adding keeps exactly one subscription when this runs again for
				// the same button instance.
				waitAtTent.onClick -= comp.ViewEventDecorClicked;
				waitAtTent.onClick += comp.ViewEventDecorClicked;
			}
			decorView.SetIsCanClick(true);
		}

		/// <summary>
		/// Drops the sleeping effect, reuses or creates the timer, and leaves the decor clickable.
		/// </summary>
		private void HandleCampWaitToPay(CoreGameView gameView, Core.CoreGame game,
			DecorView decorView, DecorViewCompCamping comp, Model.Unit unit)
		{
			comp.anchorCampingZzz?.Unload();

			if (comp.campingTimer == null)
			{
				comp.campingTimer = comp.campingTimerPrefab?.Instantiate<CampingTimer>();
				Model.Room room = game.GetRoomByDecorSlot((decorView.TemplateObject as Model.DecorSlot).templateId);
				RoomView roomView = gameView.GetRoomViewByRoomId(room.templateId);
				// SetParent with false keeps the timer's local transform values under uiParent;
				// its world position is set separately from locCampingTimer below.
				comp.campingTimer?.transform.SetParent(roomView?.uiParent, false);
			}

			//Camping Timer will show "Time is up!"
			if (comp.campingTimer != null)
			{
				// Ten seconds before the current server time, so the end time handed to the timer
				// has already passed.
				comp.campingTimer.Initialize(unit, ServerTimeSubManager.serverTimeUtc.AddSeconds(-10));
				comp.campingTimer.transform.position = comp.locCampingTimer.transform.position;
			}

			decorView.SetIsCanClick(true);
		}

		public void HandleCampingStart(CoreGameView gameView, Core.CoreGame game,
			DecorView decorView, DecorViewCompCamping comp, Model.Unit unit, DateTimeOffset endAt)
		{
			// Any wait-at-tent button is unloaded and its reference cleared before the timer and
			// the Zzz effect are shown for the running camp.
			comp.anchorWaitAtTentButton?.Unload();
			comp.waitAtTentButton = null;

			if (comp.campingTimer == null)
			{
				comp.campingTimer = comp.campingTimerPrefab?.Instantiate<CampingTimer>();
				Model.Room room = game.GetRoomByDecorSlot((decorView.TemplateObject as Model.DecorSlot).templateId);
				RoomView roomView = gameView.GetRoomViewByRoomId(room.templateId);
				comp.campingTimer?.transform.SetParent(roomView?.uiParent, false);
			}

			if (comp.campingTimer != null)
			{
				comp.campingTimer.Initialize(unit, endAt);
				comp.campingTimer.transform.position = comp.locCampingTimer.transform.position;
			}

			comp.anchorCampingZzz?.SetPrefab(comp.campingZzzPrefab);
			comp.anchorCampingZzz?.AddChild();

			decorView.SetIsCanClick(false);
		}

		private void HandleChildRemoval(DecorView decorView, DecorViewCompCamping comp)
		{
			SkyDebug.Log("Camping ChildRemoval");

			// Nulling the field after Destroy lets the next HandleCampingStart or
			// HandleCampWaitToPay create a fresh timer, since both only instantiate one when the
			// field is null.
			if (comp.campingTimer != null)
			{
				UnityEngine.Object.Destroy(comp.campingTimer.gameObject);
				comp.campingTimer = null;
			}
			comp.anchorCampingZzz?.Unload();

			decorView.SetIsCanClick(false);
		}
	}
}
