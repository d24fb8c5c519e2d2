/*
 * Builds the starter offer for a merge event, open during the first quarter of the active event.
 * GenerateOfferSet walks the event's order definitions and takes a generator item from each of the
 * first two orders that have more than one series weight. It bundles those two items with 300 gems
 * and 200 merge energy, at a price taken from the store template. It throws when fewer than two
 * such orders exist. Finally it copies the purchase count from the merge event manager into the
 * offer.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using Miraren;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.AI;

public abstract class SkyOfferMergeStarterGenerator : SkyOfferMergeGenerator
{
	public SkyOfferMergeStarterGenerator(MergeEventType mergeType)
		: base(mergeType)
	{
	}

	public static string GetOfferIdByMergeEventType(MergeEventType mergeType)
	{
		// Magic gives "Magic_Starter", which keeps this offer's purchase count separate from the
		// catch-up offer's.
		return $"{mergeType}_Starter";
	}

	public override string GetOfferId()
	{
		return GetOfferIdByMergeEventType(mergeType);
	}

	public override LootChest GetOfferCost()
	{
		return SkyStoreTemplate.GetTemplate().mergeSpecial12.ToLootChest();
	}

	protected override string GetPopupViewUnitId()
	{
		MergeEventController mergeEventController = MergeEventController.GetMergeEventController(mergeType);
		StringIntPair[] orderUnitTemplatesBySets = mergeEventController.GetOrderUnitTemplatesBySets();
		// Uses the second-to-last order set's unit, so at least two entries are required.
		// Otherwise it falls back to the special order unit.
		if (orderUnitTemplatesBySets != null && orderUnitTemplatesBySets.Length > 1)
		{
			return orderUnitTemplatesBySets[orderUnitTemplatesBySets.Length - 2].key;
		}
		return mergeEventController.GetSpecialOrderUnitTemplate();
	}

	protected override void GetOfferStartAndEnd(BaseGame game, out long startAt, out long endAt)
	{
		MergeEventDef byId = MergeEventDef.GetById(game.mergeEventManager.eventId);
		startAt = -1L;
		endAt = -1L;
		if (byId == null || !byId.IsActive() || byId.eventType != mergeType)
		{
			return;
		}
		// Worked example: an event from 1000 to 5000 spans 4000, giving a window from 1000 to
		// 2000. Integer division truncates, so a span of 4003 still ends at 2000.
		long num = byId.endAt - byId.startAt;
		startAt = byId.startAt;
		endAt = byId.startAt + num / 4;
	}

	public string GetMBGenItemForOffers(string genSeriesId, int index)
	{
		MBItemSeriesTemplate series = MBItemSeriesTemplate.GetById(genSeriesId);
		// The index is clamped to the last item, so asking for index 3 in a two-item series
		// returns index 1.
		int itemIndex = Mathf.Min(index, series.mbItemIds.Length - 1);
		string itemId = series.mbItemIds[itemIndex];
		MBItemTemplate itemTemplate = MBItemTemplate.GetById(itemId);
		// A missing template and a template that is not a generator both throw rather than
		// yielding a fallback item.
		if (itemTemplate == null)
		{
			throw new UnityException("[Miraren.AdorableGarden.AI.SkyOfferMergeStarterGenerator].GetMBGenItemForOffers itemTemplate is null for: " + itemId);
		}
		if (!(itemTemplate is MBGenItemTemplate))
		{
			throw new UnityException("[Miraren.AdorableGarden.AI.SkyOfferMergeStarterGenerator].GetMBGenItemForOffers itemTemplate is not generator " + itemId);
		}
		return itemTemplate.templateId;
	}

	public override SkySpecialOfferSetBase GenerateOfferSet(GardenLogicContext context)
	{
		MergeEventDef byId = MergeEventDef.GetById(context.game.mergeEventManager.eventId);
		if (byId == null || !byId.IsActive())
		{
			return null;
		}
		MergeOrderDef[] orderDefs = MergeEventController.GetMergeEventController(byId.eventType).GetOrderDefs();
		List<string> list = new List<string>();
		MergeOrderDef[] array = orderDefs;
		// The loop stops after two picks and skips orders with a single series weight. Each pick
		// asks for item index 3 of the order's reqSeries, clamped as above.
		foreach (MergeOrderDef mergeOrderDef in array)
		{
			if (list.Count >= 2)
			{
				break;
			}
			if (mergeOrderDef.seriesWeight.Length > 1)
			{
				list.Add(GetMBGenItemForOffers(mergeOrderDef.reqSeries, 3));
			}
		}
		if (list.Count < 2)
		{
			throw new UnityException("[SkyOfferMergeStarterGenerator].GenerateOfferSet Could not find enough generators");
		}
		GetOfferStartAndEnd(context.Game, out var startAt, out var endAt);
		// The set is dated with the first-quarter window from GetOfferStartAndEnd.
		SkySpecialOfferSet skySpecialOfferSet = new SkySpecialOfferSet("MergeStarter", (StringParamLoc)GetOfferName(), DateTimeOffset.FromUnixTimeSeconds(startAt), DateTimeOffset.FromUnixTimeSeconds(endAt), new SkySpecialOffer[1]
		{
			SkySpecialOffer.Create_v1(GetOfferId(), GetOfferName(), ScriptLocalization.Merge.OfferStarterDesc, 7f, 1, GetOfferCost(), new LootChest[4]
			{
				LootChest.ChestMergeItem(list[0]),
				LootChest.ChestMergeItem(list[1]),
				LootChest.ChestGems(300),
				LootChest.ChestMergeEnergy(200)
			})
		});
		{
			foreach (SkySpecialOffer offer in skySpecialOfferSet.offers)
			{
				// An offer id missing from mergePurchaseCount counts as bought zero times.
				int boughtCount = 0;
				if (context.Game.mergeEventManager.mergePurchaseCount.ContainsKey(offer.id))
				{
					boughtCount = context.Game.mergeEventManager.mergePurchaseCount[offer.id];
				}
				offer.boughtCount = boughtCount;
			}
			return skySpecialOfferSet;
		}
	}
}
