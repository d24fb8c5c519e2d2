/*
 * Controls the context-menu button for claiming a loot item. The button is shown only when the
 * item's template is a loot template. When shown, it fills the loot list and a "+count" label from
 * the item's consumable loot, and a click raises the claim request with the item's board
 * coordinates.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;

namespace Miraren.AdorableGarden.View
{
	public class UIMergeItemContextButtonClaimExt
	{
		public static void OnInitialize(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonClaim buttonView, MergeItem item, MergeBoard board)
		{
			var isVisible = IsVisible(game, gameView, buttonView, item, board);
			buttonView.gameObject.SetActive(isVisible);
			if (isVisible == false) { return; }

			var chest = item.GetConsumableItemLoot();
			// With no consumable loot the button stays shown but keeps whatever loot list and text
			// it already had.
			if (chest == null) { return; }
			
			buttonView.lootInfoList.Initialize(game, gameView, chest);

			// A drop count of 3 gives the label "+3".
			var amountText = new StringParamLoc("+{0}", new object[] { chest.dropCount });
			buttonView.lootAmountText.SetText((string)amountText);
		}

		private static bool IsVisible(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonClaim buttonView, MergeItem item, MergeBoard board)
		{
			if (item == null) { return false; }
			var template = MBItemTemplate.GetById(item.templateId);
			if ((template is MBLootItemTemplate) == false) { return false; }
			return true;
		}

		public static void OnClick(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonClaim buttonView, MergeItem item, MergeBoard board)
		{
			var coords = board.GetItemCoordinate(item.uuid);
			// The request is only raised when something is subscribed; otherwise the click does
			// nothing.
			gameView.ViewEventMergeClaimConsumableDataRequested?.Invoke(EventDataPool.instance.GetViewEventMergeClaimConsumableRequestedData(coords.x, coords.y, item));
		}
		
		public static void OnUnload(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonClaim buttonView, MergeItem item, MergeBoard board)
		{
			buttonView.lootInfoList.Unload();
		}
	}
}
