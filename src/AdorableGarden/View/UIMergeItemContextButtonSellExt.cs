/*
 * Controls the context-menu button that sells an item. It is shown for deletable, non-bubble items
 * whose template has a positive sell value, and it lists the sell loot with a "+count" label. A
 * click raises a sell request at the item's board coordinates.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;

namespace Miraren.AdorableGarden.View
{
	public class UIMergeItemContextButtonSellExt
	{
		public static void OnInitialize(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonSell buttonView, MergeItem item, MergeBoard board)
		{
			var isVisible = IsVisible(game, gameView, buttonView, item, board);
			buttonView.gameObject.SetActive(isVisible);
			if (isVisible == false) { return; }
			
			var chest = item.GetSellItemLoot();
			// Unlike the claim button, the loot is not checked for null, so a visible sell button
			// needs sell loot.
			buttonView.lootInfoList.Initialize(game, gameView, chest);

			// A drop count of 5 gives the label "+5".
			var amountText = new StringParamLoc("+{0}", new object[] { chest.dropCount });
			buttonView.lootAmountText.SetText((string)amountText);
		}

		private static bool IsVisible(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonSell buttonView, MergeItem item, MergeBoard board)
		{
			if (item.IsItemDeletable() == false) { return false; }
			// Bubbles are never sold; they get the delete button with the pop sprite.
			if (item.status == MergeItemStatus.Bubble) { return false; }
			return MBItemTemplate.GetById(item.templateId).GetSellValue() > 0;
		}

		public static void OnClick(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonSell buttonView, MergeItem item, MergeBoard board)
		{
			var coords = board.GetItemCoordinate(item.uuid);
			gameView.ViewEventMergeSellItemDataRequested?.Invoke(EventDataPool.instance.GetViewEventMergeSellItemRequestedData(coords.x, coords.y, item));
		}
		
		public static void OnUnload(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonSell buttonView, MergeItem item, MergeBoard board)
		{
			buttonView.lootInfoList.Unload();
		}
	}
}
