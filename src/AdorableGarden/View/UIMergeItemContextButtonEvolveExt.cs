/*
 * Controls the context-menu button that evolves an item for gems. The button is shown only for
 * items whose template is an evolve template, and it displays the gem cost computed from the item
 * and game.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;

namespace Miraren.AdorableGarden.View
{
	public class UIMergeItemContextButtonEvolveExt
	{
		public static void OnInitialize(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonEvolve buttonView, MergeItem item, MergeBoard board)
		{
			var isVisible = IsVisible(game, gameView, buttonView, item, board);
			buttonView.gameObject.SetActive(isVisible);
			if (isVisible == false) { return; }

			var chest = LootChest.ChestGems(item.GetItemEvolveCost(game));
			buttonView.costButton.Initialize(game, gameView, chest, null);
		}

		private static bool IsVisible(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonEvolve buttonView, MergeItem item, MergeBoard board)
		{
			if (item == null) { return false; }
			var template = MBItemTemplate.GetById(item.templateId);
			if ((template is MBEvolveItemTemplate) == false) { return false; }
			return true;
		}

		public static void OnClick(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonEvolve buttonView, MergeItem item, MergeBoard board)
		{
			// The cost is computed again at click time, so the check uses the current price rather
			// than the one shown at initialization.
			var chest = LootChest.ChestGems(item.GetItemEvolveCost(game));
			// If the check returns false, no evolve request is raised.
			if (ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(game, gameView, chest, null) == false) { return; }
			
			var coords = board.GetItemCoordinate(item.uuid);
			gameView.ViewEventMergeEvolveItemDataRequested?.Invoke(EventDataPool.instance.GetViewEventMergeEvolveItemRequestedData(coords.x, coords.y, item));
		}
		
		public static void OnUnload(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonEvolve buttonView, MergeItem item, MergeBoard board)
		{
			buttonView.costButton.Unload();
		}
	}
}
