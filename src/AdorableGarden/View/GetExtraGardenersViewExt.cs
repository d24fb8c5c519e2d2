/*
 * Sets up an offer to hire more gardeners: the unit info, a localized button text that includes
 * the unit count, and a cost button priced as one ad watch. Closing invokes the reject callback
 * and confirming invokes the accept callback. Either path clears both callbacks, so each offer
 * resolves at most once and a later close or confirm does nothing.
 */
using Miraren.Numeric;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View {
	public static class GetExtraGardenersViewExt {
		public static void Initialize(GardenGame game, GardenGameView gameView, GetExtraGardenersView gardenerView, string unitTemplateId, int unitCount) {
			gardenerView.unitInfo.Initialize(game, gameView, unitTemplateId);
			var loc = new StringParamLoc(I2.Loc.ScriptLocalization.Garden.HireMore, unitCount);
			gardenerView.buttonText.SetText(loc);

			var resource = LootChest.ChestWatchAd(1);
			gardenerView.costButton.Initialize(game, gameView, resource, null);
		}

		public static void OnClose(GardenGame game, GardenGameView gameView, GetExtraGardenersView gardenerView) {
			gardenerView.RejectCallback?.Invoke();
			gardenerView.AcceptCallback = null;
			gardenerView.RejectCallback = null;
		}

		public static void OnConfirmButtonClick(GardenGame game, GardenGameView gameView, GetExtraGardenersView gardenerView) {
			gardenerView.AcceptCallback?.Invoke();
			gardenerView.AcceptCallback = null;
			gardenerView.RejectCallback = null;
		}
	}
}
