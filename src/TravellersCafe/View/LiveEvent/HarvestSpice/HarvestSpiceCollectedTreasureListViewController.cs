/*
 * Builds and updates a row of collected-treasure slots taken from a view pool. Initialize resets
 * the row: each found treasure gets a slot that is revealed at once, and each hidden treasure gets
 * an empty slot appended after them. Later, RegisterTreasure claims the next slot through
 * LastRevealedIndex and writes the treasure's value. RevealTreasure then plays the animated reveal
 * on that slot, copying the sprite from the dug-up treasure view. Initialize must run first,
 * because it fills CollectedTreasureViews and sets the index that RegisterTreasure advances.
 */
using System.Collections.Generic;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using LootData;

namespace Miraren.TravellersCafe.View.LiveEvent.HarvestSpice
{
	public static class HarvestSpiceCollectedTreasureListViewController
	{
		public static void Initialize(CoreGame game, CoreGameView gameView, HarvestSpiceCollectedTreasureListView listView,
			List<HarvestSpiceTreasure> foundTreasures, List<HarvestSpiceTreasure> hiddenTreasures)
		{
			// -1 means RegisterTreasure has claimed no slot yet. Each call increments the index
			// before reading the list.
			listView.LastRevealedIndex = -1;

			if (listView.CollectedTreasureViews == null)
			{
				listView.CollectedTreasureViews = new List<HarvestSpiceCollectedTreasureView>();
			}
			else
			{
				listView.CollectedTreasureViews.Clear();
			}

			// Returns every view handed out earlier to the pool so the Get calls below reuse them.
			// The list was just emptied, so it holds none of the released views.
			listView.collectedTreasureViewPool.ReleaseAll();

			for (int i = 0; i < foundTreasures.Count; i++)
			{
				HarvestSpiceCollectedTreasureView view = listView.collectedTreasureViewPool.Get<HarvestSpiceCollectedTreasureView>();
				RevealTreasureInstant(game, gameView, listView, view, foundTreasures[i]);

				listView.CollectedTreasureViews.Add(view);
			}

			// Hidden treasures get blank placeholder slots with no reveal. For example, 2 found
			// and 3 hidden give 5 slots, indices 0 to 4.
			for (int i = 0; i < hiddenTreasures.Count; i++)
			{
				HarvestSpiceCollectedTreasureView view = listView.collectedTreasureViewPool.Get<HarvestSpiceCollectedTreasureView>();
				listView.CollectedTreasureViews.Add(view);
			}
		}

		/// <summary>
		/// Precondition: LastRevealedIndex + 1 must be below CollectedTreasureViews.Count, or the
		/// indexer throws.
		/// </summary>
		public static HarvestSpiceCollectedTreasureView RegisterTreasure(HarvestSpiceCollectedTreasureListView listView,
			HarvestSpiceTreasure treasure)
		{
			listView.LastRevealedIndex++;
			HarvestSpiceCollectedTreasureView collectedView = listView.CollectedTreasureViews[listView.LastRevealedIndex];
			collectedView.valueText.SetValue(treasure.value);

			return collectedView;
		}

		/// <summary>
		/// Animated reveal: plays a sound, shows the live event's token icon, takes the candy
		/// sprite from the treasure view on the map, fires "Reveal", and places a pooled effect at
		/// the slot.
		/// </summary>
		public static void RevealTreasure(CoreGame game, CoreGameView gameView, HarvestSpiceCollectedTreasureListView listView,
			HarvestSpiceTreasureView treasureView, HarvestSpiceCollectedTreasureView collectedView)
		{
			AudioTrigger.PlaySound("SFX_RewardGain_Quick");

			SkyLiveEventController liveEventController = SkyLiveEventController.GetControllerByEventType(game.liveEventManager.liveEventSeasonData.eventType);
			Chest reward = new Chest()
			{
				specType = liveEventController.GetEventTokenType(),
			};

			collectedView.uiResource.Initialize(game, gameView, reward);
			collectedView.candyRndr.SetAndUpdateSprite(treasureView.candyRndr.sprite);
			collectedView.anim.SetTrigger("Reveal");

			listView.revealVfxPool.Get().transform.position = collectedView.transform.position;
		}

		public static void RevealTreasureInstant(CoreGame game, CoreGameView gameView, HarvestSpiceCollectedTreasureListView listView,
			HarvestSpiceCollectedTreasureView collectedView, HarvestSpiceTreasure treasure)
		{
			// The treasure view comes from the tile set's prefab instead of a scene object,
			// because found treasures are shown without a map view.
			HarvestSpiceCandyTileSet harvestSpiceTileSet = HarvestSpiceTileSetCollection.Instance.GetTileSetById(treasure.tileSetId) as HarvestSpiceCandyTileSet;
			HarvestSpiceTreasureView treasureView = harvestSpiceTileSet.prefabAsset.GetPrefab<HarvestSpiceTreasureView>();

			SkyLiveEventController liveEventController = SkyLiveEventController.GetControllerByEventType(game.liveEventManager.liveEventSeasonData.eventType);
			Chest reward = new Chest()
			{
				specType = liveEventController.GetEventTokenType(),
			};

			collectedView.uiResource.Initialize(game, gameView, reward);
			collectedView.candyRndr.SetAndUpdateSprite(treasureView.candyRndr.sprite);
			collectedView.anim.SetTrigger("RevealInstant");

			// Unloaded only after the sprite has been assigned to the slot.
			harvestSpiceTileSet.prefabAsset.UnloadCachedPrefab();
		}
	}
}
