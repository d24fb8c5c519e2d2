/*
 * Fits a multi-slot box's UI panel around its items. The panel is hidden when the model count is
 * zero. Otherwise it is sized to the union of every item view's sprite bounds, projected through
 * the target camera by UIUtil.
 */
using UnityEngine;
using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
	public static class UIItemBoxMultiViewExt
	{
		public static void OnInitialize(BaseGame game, BaseGameView gameView, ItemBoxMultiView itemBoxView, UIItemBoxMultiView uiView)
		{
			if (game.GetItemBoxManager(itemBoxView.TemplateId).GetOrAddItemBox(itemBoxView.TemplateId).numItems > 0)
			{
				uiView.gameObject.SetActive(true);
				RecalculateBounds(game, gameView, itemBoxView, uiView);
			}
			else
			{
				uiView.gameObject.SetActive(false);
			}
		}

		public static void RecalculateBounds(BaseGame game, BaseGameView gameView, ItemBoxMultiView itemBoxView, UIItemBoxMultiView uiView)
		{
			var targetCamera = gameView.GetSubView<CameraSubView>().targetCamera;
			// Starts as a zero-size bounds at the origin and is replaced by the first item's
			// bounds. With no item views, that zero bounds is what gets matched.
			var combinedBounds = new Bounds();
			
			for (int i = 0; i < itemBoxView.ItemViews.Count; i++)
			{
				// Uses the first SpriteRenderer found under each item view.
				var bounds = itemBoxView.ItemViews[i].GetComponentInChildren<SpriteRenderer>().bounds;
				if (i == 0)
				{
					combinedBounds = bounds;
				}
				else
				{
					combinedBounds = UnionBounds(combinedBounds, bounds);
				}
			}
			
			UIUtil.MatchRectTransformToBounds(uiView.rectTrans, combinedBounds.max, combinedBounds.min, targetCamera);
		}

		/// <summary>
		/// Example: a from (0,0,0) to (1,1,0) and b from (2,-1,0) to (3,0,0) give min (0,-1,0) and
		/// size (3,2,0), centred at (1.5,0,0).
		/// </summary>
		private static Bounds UnionBounds(Bounds a, Bounds b)
		{
			var min = Vector3.Min(a.min, b.min);
			var size = Vector3.Max(a.max, b.max) - min;
			return new Bounds(min + size / 2, size);
		}
	}
}
