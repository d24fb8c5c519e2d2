/*
 * Builds the one-time offer for a legendary icebreaker skin, gated on the staff manager returning
 * an icebreaker unit. The description has two lines. The first is a localized ad-skip perk naming
 * its category. The second is an idle-bonus line filled with the spade resource name, a base count
 * and that count raised by the skin's bonus. Generate then sets the cost, rewards, purchase count
 * and prefab, and returns a one-row SkySpecialOfferSet.
 */
using System;

using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren;
using Miraren.Numeric;
using I2.Loc;
using LootData;

namespace Miraren.TravellersCafe.AI
{
	public class SkyOfferPermanentIceBreakerSkinLegendary01Controller : SkyOfferPermanentController
	{
		public const string OFFER_ID = "PermanentIceBreakerLegendary01";

		public override string GetOfferId()
		{
			return OFFER_ID;
		}

		public override int GetPriority(CoreGame game)
		{
			// Exactly 2000 below PRIORITY_MID, the highest offer in that band.
			return PRIORITY_MID - 2000;
		}

		public override bool IsCanGenerate(CoreGame game)
		{
			return game.staffManager.Get("IcebreakerStaffUnitData") != null;
		}

		public override SkySpecialOfferSet Generate(CoreGame game)
		{
			IapProduct data = SkyStoreData.GetData().iapSkinIceBreaker;

			int skip = 2;
			int skip2 = 2;
			// The base of 2 is raised by the skin's StaffBonus10004_AdCheck value, rounded. A
			// value of 1 gives 3.
			int skinSkip = skip2 + GetCustomBonusDropCountFromSkin("IcebreakerFlowerSkinData", SpecType.StaffBonus10004_AdCheck).RoundToInt();
			// The second line's template receives the spade name, the base count and the count
			// with the skin applied, in that order.
			StringParamLoc desc = new StringParamLoc("{0}\n{1}", new StringParamLoc("SpecTypeBonus/PERK_SKIP_AD_CATEGORY", new StringParamLoc(ScriptLocalization.SpecTypeBonus_AdCategory.StaffNora)), new StringParamLoc("IAP/Offer/IdleBonus/Des", ScriptLocalization.Resources.Spade, skip, skinSkip));

			SkySpecialOffer offerInfo = new SkySpecialOffer();
			offerInfo.id = OFFER_ID;
			offerInfo.name = ScriptLocalization.Skin_Icebreaker_Flower.Name;
			offerInfo.desc = desc;
			offerInfo.cost = Chest.ChestIAPProduct(data.idIos, data.idAndroid, data.idIosChina);
			// The extras are 1000 gems and 1 acorn tix B.
			offerInfo.buy = new Chest[] { Chest.ChestSkin("IcebreakerFlowerSkinData"), Chest.ChestGems(1000), Chest.ChestAcornTixB(1) };
			offerInfo.boughtCount = game.generalStoreManager.GetPurchaseCount(OFFER_ID, PERMANENT_OFFER_BUY_CD);
			// A single purchase reaches maxPurchaseCount.
			offerInfo.maxPurchaseCount = 1;

			offerInfo.offerPrefab = new SkyAssetPrefab(AssetLoadType.BUNDLE, "store/specialoffers/prefabs", "SkySpecialOfferSpecialView_IcebreakerFlower");
			offerInfo.value = 6f;

			return new SkySpecialOfferSet(OFFER_ID, null, DateTimeOffset.FromUnixTimeSeconds(0L), DateTimeOffset.FromUnixTimeSeconds(0L), new SkySpecialOfferRow(offerInfo), null, null, 1);
		}
	}
}
