/*
 * Shows a one-item box: one anchored item view and a VFX object appear when the model box holds
 * any items, and are removed or hidden when it is empty. An attached UI panel is created on first
 * use and refreshed each time. A model update for this box reruns the whole initialization instead
 * of comparing counts, and clicks forward a claim request.
 */
using UnityEngine;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
	public static class ItemBoxSingleViewExt
	{
		public static void OnInitialize(BaseGame game, BaseGameView gameView, ItemBoxSingleView itemBoxView)
		{
			var itemBox = game.GetItemBoxManager(itemBoxView.TemplateId).GetOrAddItemBox(itemBoxView.TemplateId);
			// The prefab is set before the child is added or fetched, so the child comes from this
			// definition's item prefab.
			itemBoxView.anchorItem.SetPrefab(itemBoxView.ItemBoxDef.itemPrefab);
			// Only zero versus non-zero matters here: one item and many items look the same.
			if (itemBox.numItems > 0)
			{
				itemBoxView.anchorItem.AddOrGetChild<ItemView>();
				itemBoxView.vfx.gameObject.SetActive(true);
			}
			else
			{
				itemBoxView.anchorItem.RemoveChild();
				itemBoxView.vfx.gameObject.SetActive(false);
			}

			InitializeItemBoxUI(game, gameView, itemBoxView);
		}

		public static void OnUnload(BaseGame game, BaseGameView gameView, ItemBoxSingleView itemBoxView)
		{
			itemBoxView.anchorItem.Unload();
		}

		public static void OnClicked(BaseGame game, BaseGameView gameView, ItemBoxSingleView itemBoxView)
		{
			gameView.ViewEventItemBoxClaim?.Invoke(EventDataPool.instance.GetViewEventItemBoxClaimData(itemBoxView.TemplateId));
		}

		public static void OnModelEventItemBoxUpdated(BaseGame game, BaseGameView gameView, ItemBoxSingleView itemBoxView, ModelEventItemBoxUpdatedData eventData)
		{
			if (eventData.itemBoxId != itemBoxView.TemplateId) return;
			
			OnInitialize(game, gameView, itemBoxView);
		}

		private static void InitializeItemBoxUI(BaseGame game, BaseGameView gameView, ItemBoxSingleView itemBoxView)
		{
			var targetCamera = gameView.GetSubView<CameraSubView>().targetCamera;
			if (itemBoxView.UiItemBoxView == null)
			{
				itemBoxView.UiItemBoxView = ViewUIUtil.InstantiateUI(gameView.roomUiParent, itemBoxView.UiItemBoxView,
					itemBoxView.uiItemBoxViewPrefab, null, targetCamera);
				// Removing the handler before adding it keeps a single OnClicked subscription.
				itemBoxView.UiItemBoxView.onPress -= itemBoxView.OnClicked;
				itemBoxView.UiItemBoxView.onPress += itemBoxView.OnClicked;
			}

			itemBoxView.UiItemBoxView.Initialize(game, gameView, itemBoxView);
			// The panel is moved to the box's world position on every refresh, not only when it is
			// created.
			itemBoxView.UiItemBoxView.transform.position = itemBoxView.transform.position;
		}
	}
}
