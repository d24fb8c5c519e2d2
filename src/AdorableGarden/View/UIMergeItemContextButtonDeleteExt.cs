/*
 * Controls the context-menu button for deleting an item or popping a bubble. Its visibility rule
 * complements the sell button's, so for any deletable item exactly one of delete or sell is shown.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
	public class UIMergeItemContextButtonDeleteExt
	{
		public static void OnInitialize(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonDelete buttonView, MergeItem item, MergeBoard board)
		{
			var isVisible = IsVisible(game, gameView, buttonView, item, board);
			buttonView.gameObject.SetActive(isVisible);
			if (isVisible == false) { return; }

			// A Bubble item shows the pop sprite and any other item shows the delete sprite, but
			// both raise the same delete request.
			var isStinkBubble = item.status == MergeItemStatus.Bubble;
			buttonView.iconRndr.SetAndUpdateSprite(isStinkBubble ? buttonView.bubblePopSprite : buttonView.deleteSprite);
		}

		private static bool IsVisible(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonDelete buttonView, MergeItem item, MergeBoard board)
		{
			if (item.IsItemDeletable() == false) { return false; }
			// Shown for deletable items that cannot be sold (sell value zero) and for bubbles
			// whatever their value. Non-bubble items with a positive sell value get the sell
			// button instead.
			return MBItemTemplate.GetById(item.templateId).GetSellValue() == 0 || item.status == MergeItemStatus.Bubble;
		}

		public static void OnClick(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonDelete buttonView, MergeItem item, MergeBoard board)
		{
			var coords = board.GetItemCoordinate(item.uuid);
			gameView.ViewEventMergeDeleteItemDataRequested?.Invoke(EventDataPool.instance.GetViewEventMergeDeleteItemRequestedData(coords.x, coords.y, item));
		}
		
		public static void OnUnload(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonDelete buttonView, MergeItem item, MergeBoard board)
		{
			buttonView.iconRndr.Unload();
		}
	}
}
