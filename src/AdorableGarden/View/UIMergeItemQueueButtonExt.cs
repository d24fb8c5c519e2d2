/*
 * Drives the button for the queue of items waiting to be placed on the merge board. It is hidden
 * while the queue's first entry is empty. Otherwise it shows the queue size in an alert badge and
 * the first item's info. A click places the first item on the board unless the board is full, and
 * each queue-updated model event rebuilds the button through Initialize.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
	public static class UIMergeItemQueueButtonExt
	{
		public static void Initialize(HouseGame game, HouseGameView gameView, UIMergeItemQueueButton queueButton)
		{
			var firstItem = game.mergeEventManager.PeekFirstItem();
			// A null or empty first entry counts as an empty queue.
			if (string.IsNullOrEmpty(firstItem))
			{
				queueButton.gameObject.SetActive(false);
				return;
			}
			queueButton.gameObject.SetActive(true);
			
			var queuedItems = game.mergeEventManager.queuedItems;
			// The badge shows the size of the whole queue, not only the first item.
			queueButton.anchorAlert.AddOrGetChild<UIText>().text.SetText(StringUtil.ToString(queuedItems.Count, null, false, 2.2f));
			
			queueButton.itemInfo.Initialize(game, gameView, firstItem);
		}
		
		public static void OnButtonClick(HouseGame game, HouseGameView gameView, UIMergeItemQueueButton queueButton)
		{
			// A click on an empty queue is logged and ignored; normally the button is already
			// hidden then.
			if (string.IsNullOrEmpty(game.mergeEventManager.PeekFirstItem()))
			{
				SkyDebug.LogError("[UIMergeItemQueueButtonExt].OnButtonClick Empty queue");
				return;
			}
		
			// When the board is full the item stays in the queue, and a floating message is shown
			// instead.
			if (game.mergeEventManager.board.IsFull() == true)
			{
				//Board is Full. Show floating text
				DebugUtil.AddFloatingText(I2.Loc.ScriptLocalization.Merge.BoardFull, 1.5f, queueButton.transform.position, 0.5f, queueButton.transform.GetCanvas().worldCamera);
				return;
			}
			// The button's world position is turned into a screen point for the game's call that
			// pops the first item and places it on the board.
			var position = (Vector2)queueButton.GetCanvas().worldCamera.WorldToScreenPoint(queueButton.transform.position);
			game.QueuePopFirstItemToCreateOnBoard(position);
		}
		
		public static void OnModelEventMergeQueueUpdated(HouseGame game, HouseGameView gameView, UIMergeItemQueueButton queueButton, ModelEventMergeQueueUpdatedData eventData)
		{
			SkyDebug.Log("[UIMergeItemQueueButtonExt].OnModelEventMergeQueueUpdated");
			// Re-running Initialize keeps the button's visibility, badge count and first item in
			// step with the queue.
			Initialize(game, gameView, queueButton);
		}
	}
}
