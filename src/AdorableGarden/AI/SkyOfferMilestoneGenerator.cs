/*
 * Base for chapter milestone offers, keyed by main and sub chapter. IsCanGenerate keeps any offer
 * that already has a store status. Otherwise it requires the milestone config flag; no other
 * milestone or garden offer active or pending; no earlier purchase or expiry; player progress at
 * or past the milestone; and, for IAP-priced offers, no other active or pending offer on the same
 * product. GenerateOfferSet wraps one offer of the subclass's items in a set that lasts 12 hours
 * from now, or keeps the stored start and expiry.
 */
using System;
using System.Collections.Generic;
using Miraren;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.Util.Config;

namespace Miraren.AdorableGarden.AI;

public abstract class SkyOfferMilestoneGenerator : SkyOfferGenerator
{
	public int mainChap { get; protected set; }

	public int subChap { get; protected set; }

	public StringParamLoc offerName { get; protected set; }

	/// <summary>
	/// Filled lazily by GetOfferId and reused afterwards.
	/// </summary>
	protected string offerId;

	public SkyAssetPrefab offerPrefab { get; private set; }

	public SkyOfferMilestoneGenerator(int mainChap, int subChap)
	{
		this.mainChap = mainChap;
		this.subChap = subChap;
		// The display name counts chapters from one, so mainChap 0 gives "Completion Offer
		// Chapter: 1".
		this.offerName = (StringParamLoc)("Completion Offer Chapter: " + ((mainChap + 1).ToString() ?? ""));
	}

	protected abstract LootChest[] GetItemsToBuy();

	public override string GetOfferId()
	{
		if (offerId == null)
		{
			// For example, mainChap 2 and subChap 1 give "Garden-2-1".
			this.offerId = $"Garden-{mainChap}-{subChap}";
		}
		return offerId;
	}

	public override long GetPopupOfferCD()
	{
		return 0L;
	}

	public override bool IsNeedLastChance(LogicContext context)
	{
		return true;
	}

	/// <summary>
	/// Counts active store offers whose generator is a milestone or garden generator, including
	/// this one if it is active. Offer ids with no generator are skipped.
	/// </summary>
	private int CountActiveOfferOfThisType(GardenLogicContext context)
	{
		int offerCount = 0;
		{
			foreach (SkySpecialOfferStatus activeOffer in context.Game.storeManager.activeOffers)
			{
				SkyOfferGenerator generatorByOfferId = SkyOfferGenerator.GetGeneratorByOfferId(activeOffer.offerId);
				if (generatorByOfferId != null && (generatorByOfferId is SkyOfferMilestoneGenerator || generatorByOfferId is SkyOfferGardenGenerator))
				{
					offerCount++;
				}
			}
			return offerCount;
		}
	}

	private int CountActiveOfferOfThisTypeBySets(IEnumerable<SkySpecialOfferSetBase> curOfferSets)
	{
		int offerCount = 0;
		{
			foreach (SkySpecialOfferSetBase curOfferSet in curOfferSets)
			{
				// Each pending set is classified by the id of its first offer only.
				SkyOfferGenerator generatorByOfferId = SkyOfferGenerator.GetGeneratorByOfferId(curOfferSet.offers[0].id);
				if (generatorByOfferId is SkyOfferMilestoneGenerator || generatorByOfferId is SkyOfferGardenGenerator)
				{
					offerCount++;
				}
			}
			return offerCount;
		}
	}

	protected int CountActiveOffersWithSameIapCost(GardenLogicContext context, string iosProductId, string androidProductId)
	{
		int num = 0;
		{
			foreach (SkySpecialOfferStatus activeOffer in context.Game.storeManager.activeOffers)
			{
				SkyOfferGenerator generatorByOfferId = SkyOfferGenerator.GetGeneratorByOfferId(activeOffer.offerId);
				if (generatorByOfferId != null)
				{
					LootChest offerCost = generatorByOfferId.GetOfferCost();
					// Counts only IAPBuyAlways costs where both product ids match.
					if (offerCost.specType == SpecType.IAPBuyAlways && offerCost.prop1 == iosProductId && offerCost.prop2 == androidProductId)
					{
						num++;
					}
				}
			}
			return num;
		}
	}

	protected int CountActiveOffersWithSameIapCost(IEnumerable<SkySpecialOfferSetBase> curOfferSets, string iosProductId, string androidProductId)
	{
		int num = 0;
		{
			foreach (SkySpecialOfferSetBase curOfferSet in curOfferSets)
			{
				// Unlike the store-based overload, this ignores the cost type. It counts a set
				// when either product id equals either prop of the set's first cost; for example,
				// the iOS id matching prop2 still counts.
				string prop = curOfferSet.offers[0].cost.prop1;
				string prop2 = curOfferSet.offers[0].cost.prop2;
				if (iosProductId == prop || iosProductId == prop2)
				{
					num++;
				}
				else if (androidProductId == prop || androidProductId == prop2)
				{
					num++;
				}
			}
			return num;
		}
	}

	public override bool IsCanGenerate(GardenLogicContext context, List<SkySpecialOfferSetBase> curOfferSets)
	{
		// An offer that already has a store status skips every later check, so it keeps being
		// generated while it is live.
		if (context.game.storeManager.GetOfferStatus(GetOfferId()) != null)
		{
			return true;
		}
		if (!ConfigUtilExt.IsMonetize1_MilestoneOffers())
		{
			return false;
		}
		// Together with the next check, at most one milestone or garden offer exists across the
		// store and the pending sets.
		if (CountActiveOfferOfThisType(context) >= 1)
		{
			return false;
		}
		if (CountActiveOfferOfThisTypeBySets(curOfferSets) >= 1)
		{
			return false;
		}
		if (context.Game.storeManager.GetPurchaseCount(GetOfferId()) > 0)
		{
			return false;
		}
		// A non-negative expiry time means the offer ran before, so it is not offered again.
		if (context.Game.storeManager.GetOfferExpiredAt(GetOfferId()) >= 0)
		{
			return false;
		}
		int maxChapterReached = context.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.MaxChapterReached, 0);
		int maxContinentReached = context.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.MaxContinentReached, 0);
		// Worked example for mainChap 2, subChap 1: a max chapter of 3 passes; chapter 2 also
		// needs continent 1 or more; chapter 1 fails.
		if (maxChapterReached < mainChap)
		{
			return false;
		}
		if (maxChapterReached == mainChap && maxContinentReached < subChap)
		{
			return false;
		}
		LootChest offerCost = GetOfferCost();
		// Non-IAP costs skip the duplicate-product checks.
		if (offerCost.specType != SpecType.IAPBuyAlways)
		{
			return true;
		}
		if (CountActiveOffersWithSameIapCost(context, offerCost.prop1, offerCost.prop2) > 0)
		{
			return false;
		}
		if (CountActiveOffersWithSameIapCost(curOfferSets, offerCost.prop1, offerCost.prop2) > 0)
		{
			return false;
		}
		return true;
	}

	protected SkySpecialOfferSet OfferToOfferSet(GardenLogicContext context, SkySpecialOffer offer)
	{
		long num = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
		// New sets last 43200 seconds, which is 12 hours.
		long epochSeconds = num + 43200;
		SkySpecialOfferStatus offerStatus = context.Game.storeManager.GetOfferStatus(GetOfferId());
		// An existing status keeps its original window, so regenerating the set does not extend
		// it.
		if (offerStatus != null)
		{
			num = offerStatus.startAt;
			epochSeconds = offerStatus.expireAt;
		}
		return new SkySpecialOfferSet(GetOfferId(), new StringParamLoc("Special {0} Set", "TBD"), DateTimeOffset.FromUnixTimeSeconds(num), DateTimeOffset.FromUnixTimeSeconds(epochSeconds), new SkySpecialOffer[1] { offer });
	}

	public override SkyAssetPrefab GetPopupPrefab()
	{
		return new SkyAssetPrefab(AssetLoadType.Asset, new string[2] { "meta/store/offers/limitedtime/prefabs", "StoreOfferPopup_LimitedTime" });
	}

	public virtual float GetOfferValue()
	{
		return 1f;
	}

	public override SkySpecialOfferSetBase GenerateOfferSet(GardenLogicContext context)
	{
		SkySpecialOffer offer = SkySpecialOffer.Create_v1(GetOfferId(), (string)offerName, (string)offerName, GetOfferValue(), 1, GetOfferCost(), GetItemsToBuy());
		return OfferToOfferSet(context, offer);
	}
}
