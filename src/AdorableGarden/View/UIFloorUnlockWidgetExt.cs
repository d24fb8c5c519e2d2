/*
 * Unlock panel for a locked floor. It shows crop info and the gold cost, and enables the button
 * only while the floor is locked and affordable. A click checks the lock again, asks the store
 * utility whether there is enough gold (which may open the store), and only then raises an unlock
 * request. A level-up event for this floor hides the panel, and gold updates refresh the button
 * and cost.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.UI;

namespace Miraren.AdorableGarden.View {
	public static class UIFloorUnlockWidgetExt {
		public static void Initialize(GardenGame game, GardenGameView gameView, UIFloorUnlockWidget unlockView, string floorId) {
			unlockView.cropInfo?.Initialize(game, gameView, floorId);
			InitializeButtonAndCost(game, gameView, unlockView);
		}

		public static void OnUnlockButtonClick(GardenGame game, GardenGameView gameView, UIFloorUnlockWidget unlockView, string floorId) {
			// Clicks on a floor that is already unlocked are logged and go no further, so no
			// duplicate request is raised.
			if (game.IsFloorUnlocked(floorId)) {
				SkyDebug.LogWarning($"[{nameof(UIFloorUnlockWidgetExt)}].OnUnlockButtonClick: Floor already unlocked [{floorId}]");
				return;
			}

			var cost = game.GetFloorUnlockCost(unlockView.FloorId);
			var haveEnough = ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(game, gameView, LootChest.ChestGold(cost), null);
			// When gold is short, no request is sent; any store opening is left to the utility
			// call above.
			if (!haveEnough) {
				return;
			}

			var data = EventDataPool.instance.GetViewEventFloorUnlockRequestedData(floorId);
			gameView.ViewEventFloorUnlockRequested?.Invoke(data);
		}

		public static void OnModelEventFloorLvlUp(GardenGame game, GardenGameView gameView, UIFloorUnlockWidget unlockView, ModelEventFloorLvlUpData eventData) {
			// Any level-up event for this widget's floor hides it.
			if (eventData.floorId == unlockView.FloorId) {
				unlockView.Hide();
			}
		}

		public static void OnModelEventResourceUpdated(GardenGame game, GardenGameView gameView, UIFloorUnlockWidget unlockView, ModelEventResourceUpdatedData eventData) {
			if (eventData.specType == SpecType.RESOURCE_GOLD) {
				InitializeButtonAndCost(game, gameView, unlockView);
			}
		}

		private static void InitializeButtonAndCost(GardenGame game, GardenGameView gameView, UIFloorUnlockWidget unlockView) {
			IdleNum cost = game.GetFloorUnlockCost(unlockView.FloorId);
			var isUnlocked = game.IsFloorUnlocked(unlockView.FloorId);
			// Once unlocked, the button stays disabled whatever the gold.
			if (isUnlocked) {
				unlockView.unlockButton.buttonState = ButtonState.DISABLED;
			} else {
				var gold = game.GetResourceCount(SpecType.RESOURCE_GOLD);
				var didAfford = gold >= cost;
				unlockView.unlockButton.buttonState = didAfford ? ButtonState.NORMAL : ButtonState.DISABLED;
			}
			// The cost is shown in both the locked and unlocked states.
			unlockView.uiCost.Initialize(game, SpecType.RESOURCE_GOLD, cost);
		}
	}
}
