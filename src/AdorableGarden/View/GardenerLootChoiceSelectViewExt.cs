/*
 * Fills a gardener choice panel with one choice view per loot choice and forwards each view's
 * selection to the panel's own onSelected callback. It also sets up a reroll button priced as one
 * ad watch. A reroll click disables that button and raises a floor reroll event. When the model
 * reports new staff choices for the panel's floor, Initialize runs again, which rebinds the views
 * and sets the reroll button back to normal.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.View {
	public static class GardenerLootChoiceSelectViewExt {
		public static void Initialize(GardenGame game, GardenGameView gameView, GardenerLootChoiceSelectView selectView, string floorId, LootChoice[] choices) {
			var numChoices = choices.Length;

			for (var i = 0; i < numChoices; i++) {
				// This assumes lootChoiceViews has at least as many entries as there are choices;
				// any extra views are left as they were.
				var lootChoiceView = selectView.lootChoiceViews[i];
				lootChoiceView.Initialize(game, gameView, choices[i], i);
				// Clearing the delegate before adding keeps repeated Initialize calls from
				// stacking handlers, so one selection fires the panel callback once.
				lootChoiceView.onSelected = null;
				lootChoiceView.onSelected += (index, costIndex) => {
					OnChoiceSelected(selectView, index, costIndex);
				};
			}

			selectView.rerollButton.Initialize(game, gameView, LootChest.ChestWatchAd(1), null);
			selectView.rerollButton.button.buttonState = ButtonState.NORMAL;
		}

		public static void OnRerollButtonClick(GardenGame game, GardenGameView gameView, GardenerLootChoiceSelectView selectView) {
			// The button stays disabled until the new choices arrive and Initialize turns it back
			// on, which blocks repeated reroll requests in between.
			selectView.rerollButton.button.buttonState = ButtonState.DISABLED;
			gameView.ViewEventFloorRerollGardener?.Invoke(EventDataPool.instance.GetViewEventFloorRerollGardenerData(selectView.FloorId));
		}

		public static void OnModelEventFloorStaffChoicesChanged(GardenGame game, GardenGameView gameView, GardenerLootChoiceSelectView selectView, ModelEventFloorStaffChoicesChangedData eventData) {
			// Events for other floors are ignored, since every panel receives the same model
			// event.
			if (eventData.floorId == selectView.FloorId) {
				Initialize(game, gameView, selectView, eventData.floorId, eventData.choices);
			}
		}

		static void OnChoiceSelected(GardenerLootChoiceSelectView selectView, int choiceIndex, int costIndex) {
			selectView.onSelected?.Invoke(choiceIndex, costIndex);
		}
	}
}
