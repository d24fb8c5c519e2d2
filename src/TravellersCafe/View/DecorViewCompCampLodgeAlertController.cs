/*
 * Shows or hides a treasure-hunt alert over a camp lodge decor, depending on whether the player
 * can pay the current dig cost. OnUpdate10FPS counts ticks on the comp and hands every tenth tick
 * to OnUpdate1FPS. That method creates the alert through ViewUtil.InstantiateUI when the cost is
 * payable and removes it otherwise. The comp's alertInstance holds the shown instance between
 * calls.
 */
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
	//==================================================
	public class DecorViewCompCampLodgeAlertController : DecorViewCompController
	{
		public SkyAssetPrefab alertPrefab = new SkyAssetPrefab(AssetLoadType.Prefab, "camp/treasurehunt/prefabs", "DecorAlert_CampLodgeTreasureHunt");

		public override void OnUpdate10FPS(Core.CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
		{
			base.OnUpdate10FPS(game, gameView, decorView, comp);

			DecorViewCompCampLodgeAlert compCampLodgeAlert = comp as DecorViewCompCampLodgeAlert;

			// Tick 0 runs the check at once, then ticks 10, 20 and so on, so at ten ticks a second
			// the alert is re-evaluated once per second.
			if (compCampLodgeAlert.updateFrameCount % 10 == 0)
			{
				OnUpdate1FPS(game, gameView, decorView, comp);
			}
			compCampLodgeAlert.updateFrameCount++;
		}

		private void OnUpdate1FPS(Core.CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
		{
			DecorViewCompCampLodgeAlert compCampLodgeAlert = comp as DecorViewCompCampLodgeAlert;

			Model.Room room = game.GetRoomByDecorSlot(decorView.TemplateObject.templateId);
			RoomView roomView = gameView.GetRoomViewByRoomId(room.templateId);
			var digCost = game.GetTreasureHuntDigCost();
			var playersHaveEnough = digCost.dropCount.RoundToInt() > 0 && game.IsHaveEnough(digCost);
			// Parsed as (alertInstance != null) != playersHaveEnough, so the UI is touched only
			// when the shown state and the wanted state differ: with no alert and enough resources
			// it adds one, with an alert and not enough it removes it, and otherwise it does
			// nothing.
			var updateAlert = compCampLodgeAlert.alertInstance != null != playersHaveEnough;
			if (updateAlert)
			{
				//add alert
				if (playersHaveEnough)
				{
					compCampLodgeAlert.alertInstance = ViewUtil.InstantiateUI(gameView, compCampLodgeAlert.alertInstance, alertPrefab, roomView, compCampLodgeAlert.locAlert);
				}
				//remove alert
				else
				{
					ViewUtil.RemoveUI(compCampLodgeAlert.alertInstance);
					compCampLodgeAlert.alertInstance = null;
				}
			}
		}
	}
}
