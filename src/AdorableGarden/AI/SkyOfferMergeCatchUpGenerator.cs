/*
 * Builds the catch-up store offer for a merge event: a single offer that sells 1200 units of the
 * event's merge currency during the last quarter of the active event. Its price comes from the
 * store template. The subclass supplies the event type and the display name. The base class
 * decides eligibility using the window computed here. GenerateOfferSet then packages the offer and
 * copies its purchase count from the merge event manager.
 */
using I2.Loc;
using System;
using Miraren;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.SkyStore;
using Miraren.Util;

namespace Miraren.AdorableGarden.AI;

public abstract class SkyOfferMergeCatchUpGenerator : SkyOfferMergeGenerator
{
	public SkyOfferMergeCatchUpGenerator(MergeEventType mergeType)
		: base(mergeType)
	{
	}

	public static string GetOfferIdByMergeEventType(MergeEventType mergeType)
	{
		// The id is the enum name plus a suffix, so Magic gives "Magic_CatchUp". The same string
		// is the key read from mergePurchaseCount.
		return $"{mergeType}_CatchUp";
	}

	public override string GetOfferId()
	{
		return GetOfferIdByMergeEventType(mergeType);
	}

	public override LootChest GetOfferCost()
	{
		return SkyStoreTemplate.GetTemplate().mergeSpecial8.ToLootChest();
	}

	protected override string GetPopupViewUnitId()
	{
		MergeEventController mergeEventController = MergeEventController.GetMergeEventController(mergeType);
		StringIntPair[] orderUnitTemplatesBySets = mergeEventController.GetOrderUnitTemplatesBySets();
		if (orderUnitTemplatesBySets != null && orderUnitTemplatesBySets.Length != 0)
		{
			// The popup shows the unit of the last order set. When the array is null or empty, it
			// falls back to the special order unit.
			return orderUnitTemplatesBySets[orderUnitTemplatesBySets.Length - 1].key;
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
		// Worked example: an event running from 1000 to 5000 spans 4000, so the offer opens at
		// 1000 + 3000 = 4000 and closes with the event at 5000. Both times stay -1 when the event
		// is missing, inactive or of another type.
		long num = byId.endAt - byId.startAt;
		startAt = byId.startAt + num * 3 / 4;
		endAt = byId.endAt;
	}

	public override SkySpecialOfferSetBase GenerateOfferSet(GardenLogicContext context)
	{
		MergeEventDef byId = MergeEventDef.GetById(context.game.mergeEventManager.eventId);
		// Unlike IsCanGenerate, this checks only that the event exists and is active, not that its
		// type matches mergeType.
		if (byId == null || !byId.IsActive())
		{
			return null;
		}
		MergeEventController.GetMergeEventController(byId.eventType);
		GetOfferStartAndEnd(context.Game, out var startAt, out var endAt);
		SkySpecialOfferSet skySpecialOfferSet = new SkySpecialOfferSet("MergeCatchUp", (StringParamLoc)GetOfferName(), DateTimeOffset.FromUnixTimeSeconds(startAt), DateTimeOffset.FromUnixTimeSeconds(endAt), new SkySpecialOffer[1]
		{
			SkySpecialOffer.Create_v1(GetOfferId(), GetOfferName(), ScriptLocalization.Festival.OfferCatchUpDesc, 7f, 1, GetOfferCost(), new LootChest[1]
			{
				new LootChest(GetMergeCurrency(), new IdleNum(1200.0))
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
