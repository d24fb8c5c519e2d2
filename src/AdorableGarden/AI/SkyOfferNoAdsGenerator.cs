/*
 * Describes the permanent no-ads offer: an IAP product from the store template that grants the
 * shared no-ads perk. IsCanGenerate returns false unconditionally, so generation is never admitted
 * through that check. GenerateOfferSet builds the set on request and marks it bought once the perk
 * has a level above zero. Popups use a one-day cooldown and the "Perma" category.
 */
using System.Collections.Generic;
using Miraren;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.AI;

public class SkyOfferNoAdsGenerator : SkyOfferGenerator
{
	public const string OFFER_ID = "NoAdsForever";

	public const string PERMA_NO_ADS_PERK_ID = "PermaNoAdsSharedPerkTemplate";

	public override bool IsCanGenerate(GardenLogicContext context, List<SkySpecialOfferSetBase> curOfferSets)
	{
		return false;
	}

	public override string GetOfferId()
	{
		return "NoAdsForever";
	}

	public override long GetPopupOfferCD()
	{
		// 86400 seconds is one day.
		return 86400L;
	}

	public override LootChest GetOfferCost()
	{
		SkyStoreTemplate template = SkyStoreTemplate.GetTemplate();
		return LootChest.ChestIAPProduct(template.noAds_19.idIos, template.noAds_19.idAndroid);
	}

	public override SkySpecialOfferSetBase GenerateOfferSet(GardenLogicContext context)
	{
		SkySpecialOffer skySpecialOffer = SkySpecialOffer.Create_v1("NoAdsForever", "Offer/Perma/NoAds", "Offer/Perma/NoAds", 1f, 1, GetOfferCost(), new LootChest[1]
		{
			LootChest.ChestPerkSharedPerma("PermaNoAdsSharedPerkTemplate", 1)
		});
		Perk perk = context.Game.metaPerksManager.GetPerk("PermaNoAdsSharedPerkTemplate");
		int num = 0;
		// The bought count comes from the perk, not from purchase records. A missing perk or level
		// 0 gives 0; any higher level gives 1.
		if (perk != null && perk.lvl > 0)
		{
			num = 1;
		}
		skySpecialOffer.boughtCount = num;
		// The set is built with the base type and no start or end date.
		return new SkySpecialOfferSetBase("NoAdsForever", (StringParamLoc)"Offer/Perma/NoAds", new SkySpecialOffer[1] { skySpecialOffer });
	}

	public override SkyAssetPrefab GetPopupPrefab()
	{
		return new SkyAssetPrefab(AssetLoadType.Asset, new string[2] { "meta/store/offers/permanent/prefabs", "StoreOfferPopup_NoAds" });
	}

	public override SkyAssetPrefab GetStoreOfferPrefab()
	{
		return new SkyAssetPrefab(AssetLoadType.Asset, new string[2] { "meta/store/offers/permanent/prefabs", "StoreOffer_BG_NoAds" });
	}

	public override string GetOfferPopupCategory()
	{
		return "Perma";
	}
}
