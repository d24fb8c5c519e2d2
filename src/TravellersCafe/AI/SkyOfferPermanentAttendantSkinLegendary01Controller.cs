/*
 * Builds the one-time offer for a legendary attendant skin, gated on the staff manager returning
 * an attendant unit. Unlike the other skin offers, its description is one fixed localized bonus
 * string with no computed values. Generate otherwise fills the same offer fields and returns the
 * offer as the single row of a SkySpecialOfferSet.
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
	public class SkyOfferPermanentAttendantSkinLegendary01Controller : SkyOfferPermanentController
	{
		public const string OFFER_ID = "PermanentAttendantLegendary01";

		public override string GetOfferId()
		{
			return OFFER_ID;
		}

		public override int GetPriority(CoreGame game)
		{
			// Sits 2002 below PRIORITY_MID, just under the icebreaker skin's 2000 and just above
			// the camp pet's 2003.
			return PRIORITY_MID - 2000 - 2;
		}

		public override bool IsCanGenerate(CoreGame game)
		{
			// A null result from the staff manager keeps the offer from generating.
			return game.staffManager.Get("AttendantStaffUnitData") != null;
		}

		public override SkySpecialOfferSet Generate(CoreGame game)
		{
			IapProduct data = SkyStoreData.GetData().iapSkinAttendant;

			SkySpecialOffer offerInfo = new SkySpecialOffer();
			offerInfo.id = OFFER_ID;
			offerInfo.name = ScriptLocalization.Skin_Attendant_Angel.Name;
			offerInfo.desc = ScriptLocalization.SpecTypeBonus.STAFF_BONUS_ATTENDANT_AUTO_CHECK_IN;
			offerInfo.cost = Chest.ChestIAPProduct(data.idIos, data.idAndroid, data.idIosChina);
			// The rewards are the angel skin, 500 gems and 3 acorn tix A, the same extras as the
			// accountant and waiter skin offers.
			offerInfo.buy = new Chest[] { Chest.ChestSkin("AttendantAngelSkinData"), Chest.ChestGems(500), Chest.ChestAcornTixA(3) };
			// One purchase reaches maxPurchaseCount of 1.
			offerInfo.boughtCount = game.generalStoreManager.GetPurchaseCount(OFFER_ID, PERMANENT_OFFER_BUY_CD);
			offerInfo.maxPurchaseCount = 1;

			offerInfo.offerPrefab = new SkyAssetPrefab(AssetLoadType.BUNDLE, "store/specialoffers/prefabs", "SkySpecialOfferSpecialView_AttendantAngel");
			offerInfo.value = 4f;

			return new SkySpecialOfferSet(OFFER_ID, null, DateTimeOffset.FromUnixTimeSeconds(0L), DateTimeOffset.FromUnixTimeSeconds(0L), new SkySpecialOfferRow(offerInfo), null, null, 1);
		}
	}
}
