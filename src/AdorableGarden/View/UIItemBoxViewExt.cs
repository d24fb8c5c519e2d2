/*
 * Shows or hides an item box's UI panel based on the model's total item value. The panel is
 * visible only when that value is positive, and then the value label is set up with the
 * definition's spec type. Updates for the matching box rerun the same initialization. A button
 * press fires the button's onClick and then the panel's onPress, which the item box views
 * subscribe to.
 */
using UnityEngine;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
	public static class UIItemBoxViewExt
	{
		public static void OnInitialize(BaseGame game, BaseGameView gameView, ItemBoxView itemBoxView, UIItemBoxView uiView)
		{
			// The box is found through uiView.ItemBoxView rather than the itemBoxView parameter. A
			// null manager leaves visibility unchanged.
			var itemBox = game.GetItemBoxManager(uiView.ItemBoxView.TemplateId)?.GetOrAddItemBox(uiView.ItemBoxView.TemplateId);
			if (itemBox == null) return;

			// A total of zero or below hides the whole panel, whatever the item count.
			var hasValue = itemBox.totalItemValue > 0.0d;
			if (hasValue)
			{
				uiView.gameObject.SetActive(true);
				
				if (uiView.uiTotalValue != null && uiView.ItemBoxView.ItemBoxDef != null)
				{
					if (hasValue)
					{
						uiView.uiTotalValue.gameObject.SetActive(true);
						// The label is skipped when either the label or the box definition is
						// null. The panel stays visible anyway.
						uiView.uiTotalValue.Initialize(game, uiView.ItemBoxView.ItemBoxDef.specType, itemBox.totalItemValue);
					}
					else
						uiView.uiTotalValue.gameObject.SetActive(false);
				}
			}
			else
			{
				uiView.gameObject.SetActive(false);
			}
		}

		public static void OnModelEventItemBoxUpdated(BaseGame game, BaseGameView gameView, UIItemBoxView uiView, ModelEventItemBoxUpdatedData eventData)
		{
			if (eventData.itemBoxId == uiView.ItemBoxView.TemplateId)
			{
				OnInitialize(game, gameView, uiView.ItemBoxView, uiView);
			}
		}

		public static void OnButtonPress(BaseGame game, BaseGameView gameView, UIItemBoxView uiView)
		{
			uiView.button.onClick?.Invoke();
			uiView.onPress?.Invoke();
		}
	}
}
