/*
 * Describes the permanent offer that removes forced interstitial ads. It grants the skip perk, the
 * outfit shards a fox outfit needs for its next level, and 50 gems. IsCanGenerate requires the
 * forced-interstitial config flag and an unlocked forced-interstitial feature. As a side effect,
 * IsCanGenerate records in static state whether the icon should show, which GetIconPrefab reads
 * later. The price switches to a cheaper template entry under certain config flags.
 */
using System.Collections.Generic;
using Miraren;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.Util.Config;

namespace Miraren.AdorableGarden.AI;

public class SkyOfferSkipForcedAdGenerator : SkyOfferGenerator
{
	public const string OFFER_ID = "SkipForcedAd";

	public const string PERK_ID = "PermaSkipForcedAdSharedPerkTemplate";

	/// <summary>
	/// This static flag is shared by all instances and written only in IsCanGenerate, so
	/// GetIconPrefab sees false and returns no icon until IsCanGenerate has run.
	/// </summary>
	private static bool isShowIcon;

	public override bool IsCanGenerate(GardenLogicContext context, List<SkySpecialOfferSetBase> curOfferSets)
	{
		// Set before the config checks, so the flag updates even when the offer is rejected. It is
		// true while race is still locked.
		isShowIcon = !RaceGardenAISubControllerExt.IsRaceUnlocked(context.Game);
		if (!ConfigUtilExt.IsAdMon3ForcedInter())
		{
			return false;
		}
		if (!ForcedInterstitialGardenAISubControllerExt.IsUnlocked(context.Game))
		{
			return false;
		}
		return true;
	}

	public override string GetOfferId()
	{
		return "SkipForcedAd";
	}

	public override long GetPopupOfferCD()
	{
		return 86400L;
	}

	public override LootChest GetOfferCost()
	{
		SkyStoreTemplate template = SkyStoreTemplate.GetTemplate();
		// The cheaper price applies only when Inter10 is off and at least one of the two
		// cheaper-price flags is on. Otherwise the standard price applies.
		if (!ConfigUtilExt.IsInter10() && (ConfigUtilExt.IsAdMon3_CheaperSkipForcedAd() || ConfigUtilExt.IsRetention1_InterCheapLateMidToSlow()))
		{
			return template.skipForcedAdLow.ToLootChest();
		}
		return template.skipForcedAd.ToLootChest();
	}

	public override SkySpecialOfferSetBase GenerateOfferSet(GardenLogicContext context)
	{
		SkyStoreTemplate.GetTemplate();
		// The shard count is read when the set is generated: exactly enough for the outfit's next
		// level at that moment.
		int shardsToNextLvl = OutfitTemplate.GetById("BdFoxOutfitTemplate").GetShardsToNextLvl();
		SkySpecialOffer skySpecialOffer = SkySpecialOffer.Create_v1("SkipForcedAd", "Offer/Perma/SkipForceAd", "Offer/Perma/SkipForceAdDesc", 1f, 1, GetOfferCost(), new LootChest[3]
		{
			LootChest.ChestPerkSharedPerma("PermaSkipForcedAdSharedPerkTemplate", 1),
			LootChest.ChestOutfitShard("BdFoxOutfitTemplate", shardsToNextLvl),
			LootChest.ChestGems(50)
		});
		Perk perk = context.Game.metaPerksManager.GetPerk("PermaSkipForcedAdSharedPerkTemplate");
		int num = 0;
		// A missing perk or level 0 gives a bought count of 0; any higher level gives 1.
		if (perk != null && perk.lvl > 0)
		{
			num = 1;
		}
		skySpecialOffer.boughtCount = num;
		return new SkySpecialOfferSetBase("SkipForcedAd", (StringParamLoc)"Offer/Perma/SkipForceAd", new SkySpecialOffer[1] { skySpecialOffer });
	}

	public override SkyAssetPrefab GetPopupPrefab()
	{
		return new SkyAssetPrefab(AssetLoadType.Asset, new string[2] { "meta/store/offers/permanent/prefabs", "StoreOfferPopup_SkipForceAd" });
	}

	public override SkyAssetPrefab GetStoreOfferPrefab()
	{
		return new SkyAssetPrefab(AssetLoadType.Asset, new string[2] { "meta/store/offers/permanent/prefabs", "StoreOffer_BG_SkipForceAd" });
	}

	public override SkyAssetPrefab GetIconPrefab()
	{
		// Returning null hides the icon, which is the case once race is unlocked.
		if (!isShowIcon)
		{
			return null;
		}
		return new SkyAssetPrefab(AssetLoadType.Asset, new string[2] { "meta/store/offers/permanent/prefabs", "StoreOffer_Icon_SkipForceAd" });
	}

	public override bool IsShowBuyItems()
	{
		return true;
	}

	public override string GetOfferPopupCategory()
	{
		return "Perma";
	}
}
