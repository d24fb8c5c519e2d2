/*
 * Drives a floor's level button. It shows the floor level as a 1-based number and enables the
 * button only when the config allows manual upgrades. It also adds or removes an alert child
 * depending on whether current gold exceeds the cost of the next level. Initialize runs SetLevel
 * and UpdateAlert, and UpdateAlert can be called again later to refresh the alert.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.Util.Config;

namespace Miraren.AdorableGarden.View {
	public static class UIFloorLevelButtonExt {
		public static void Initialize(GardenGame game, GardenGameView gameView, FloorView floorView, UIFloorLevelButton levelButton) {
			var floor = game.floorManager.GetFloor(floorView.FloorId);
			SetLevel(levelButton, floor.lvl);

			UpdateAlert(game, gameView, levelButton);
			var isUpgradeManual = ConfigUtilExt.IsUpgradeManual();
			levelButton.button.buttonState = isUpgradeManual ? ButtonState.NORMAL : ButtonState.DISABLED;
		}

		public static void OnButtonClick(UIFloorLevelButton levelButton) {
			levelButton.onClick?.Invoke();
		}

		public static void SetLevel(UIFloorLevelButton levelButton, int levelRaw) {
			// Levels are stored 0-based, so a raw level of 0 is displayed as 1.
			var loc = new StringParamLoc(I2.Loc.ScriptLocalization.Common.LevelNumShort, levelRaw + 1);
			levelButton.levelText.SetText(loc);
		}

		public static void UpdateAlert(GardenGame game, GardenGameView gameView, UIFloorLevelButton levelButton) {
			var isUpgradeManual = ConfigUtilExt.IsUpgradeManual();
			// When upgrades are not manual, the alert is left as it is rather than removed.
			if (!isUpgradeManual) {
				return;
			}
			var anchorAlert = levelButton.anchorAlert;
			if (anchorAlert == null) {
				return;
			}
			var hasReadyToLevelUp = false;

			var floor = game.floorManager.GetFloor(levelButton.FloorView.FloorId);
			// A missing floor or a negative level counts as not ready.
			if (floor != null && floor.lvl >= 0) {
				// The max level type is turned into the last valid 0-based index; a value of 50
				// gives 49, so a floor at level 49 never shows the alert.
				var maxGardenLvlIndex = (int)GardenTemplate.GetGardenTemplateById(levelButton.FloorView.GardenTemplateId).gardenMaxLvlType - 1;
				if (floor.lvl < maxGardenLvlIndex) {
					IdleNum cost = game.GetFloorLvlUpCost(levelButton.FloorView.FloorId);
					var gold = game.GetResourceCount(SpecType.RESOURCE_GOLD);
					// The comparison is strict, so gold exactly equal to the cost shows no alert.
					if (gold > cost) {
						hasReadyToLevelUp = true;
					}
				}
			}

			// The same call adds the alert when ready and removes it otherwise, so each refresh
			// reflects the current state.
			anchorAlert.AddOrRemoveChild(hasReadyToLevelUp);
		}
	}
}
