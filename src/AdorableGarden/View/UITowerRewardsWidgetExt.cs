/*
 * Keeps the tower rewards widget's loot chest list in step with one pooled item view per spec
 * type. It shows either the give-up button or the claim button depending on whether any chest
 * holds a positive drop count. AddLoot adds to the running total at once, then flies the loot to
 * its view, which refreshes when the loot arrives.
 */
using System.Linq;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.AdorableGarden.Template;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
	public static class UITowerRewardsWidgetExt
	{
		public static void Initialize(BaseGame game,
			BaseGameView gameView,
			UITowerRewardsWidget widget)
		{
			bool hasLoot = false;

			if (widget.LootList.Any(loot => loot.specType == SpecType.AccessoryShadow) == false)
			{
				widget.LootList.Add(UITowerGameUtils.GetFoodLootChest());
			}

			// A count mismatch releases every pooled view and clears the map, so the views are
			// rebuilt from the list below.
			if (widget.LootList.Count != widget.LootViews.Count)
			{
				widget.LootItemsPool.ReleaseAll();
				widget.LootViews.Clear();
			}

			for (int i = 0; i < widget.LootList.Count; i++)
			{
				LootChest loot = widget.LootList[i];
				if (widget.LootViews.ContainsKey(loot.specType) == false)
				{
					widget.LootViews.Add(loot.specType, widget.LootItemsPool.Get<UITowerItemView>());
				}

				widget.LootViews[loot.specType].Initialize(game, gameView, loot, false);

				if (loot.dropCount > 0)
				{
					hasLoot = true;
				}
			}

			widget.GiveUpButton.SetActive(!hasLoot);
			widget.ClaimButton.SetActive(hasLoot);
		}

		public static void AddLoot(
			BaseGame game,
			BaseGameView gameView,
			UITowerRewardsWidget widget,
			LootChest loot,
			Vector3 sourcePosition)
		{
			if (widget.LootList.Any(l => l.specType == loot.specType) == false)
			{
				LootChest item = UITowerGameUtils.GetLootChest(loot.specType);
				widget.LootList.Add(item);
			}

			Initialize(game, gameView, widget);

			UITowerItemView lootView = widget.LootViews[loot.specType];
			int lootId = widget.LootList.FindIndex(0, l => l.specType == loot.specType);
			// The entry is replaced with the summed count; for example, 3 already held plus 2
			// incoming stores 5. The list holds the new total before the fly-up ends.
			widget.LootList[lootId] = UITowerGameUtils.GetLootChest(loot.specType, loot.dropCount + widget.LootList[lootId].dropCount);
			bool hasLoot = widget.LootList.Any(l => l.dropCount > 0);
			widget.GiveUpButton.SetActive(!hasLoot);
			widget.ClaimButton.SetActive(hasLoot);

			LootFlyUpReceiver receiver = lootView.GetOrAddComponent<LootFlyUpReceiver>();
			receiver.specType = loot.specType;

			LootGainSubView lootGainSubView = MetaManager.instance.view.GetSubView<LootGainSubView>();
			receiver.location = lootView.transform;
			// Listeners are cleared first because the receiver component stays on the view, so
			// each arrival refreshes the view only once, from the latest call.
			receiver.onLootReceived.RemoveAllListeners();
			receiver.onLootReceived.AddListener(() =>
			{
				lootView.Initialize(game, gameView, widget.LootList[lootId], false);
			});

			// The source is a world position, converted to screen space with the tower canvas
			// camera for the fly-up.
			Vector3 screenPos = widget.TowerView.Canvas.worldCamera.WorldToScreenPoint(sourcePosition);
			lootGainSubView.FlyUpLoot(game, gameView, loot, screenPos, receiver);
		}

		public static void OnExitButtonClick(
			BaseGame game,
			BaseGameView gameView,
			UITowerRewardsWidget widget)
		{
			widget?.Mediator.Publish(EventDataPool.instance.GetViewEventExitBtnClickedData());
		}
	}
}
