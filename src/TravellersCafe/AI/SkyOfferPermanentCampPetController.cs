/*
 * Builds the one-time pet offer for the camp room, available once that room is unlocked. Generate
 * scales the camp pet's bonus to a rounded percentage and fills the shared pet name and
 * description templates with the camp name. It returns one SkySpecialOffer wrapped in a single-row
 * SkySpecialOfferSet.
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
	public class SkyOfferPermanentCampPetController : SkyOfferPermanentController
	{
		public const string OFFER_ID = "PermanentCampPet";

		public override string GetOfferId()
		{
			return OFFER_ID;
		}

		public override int GetPriority(CoreGame game)
		{
			// Sits 2003 below PRIORITY_MID, the lowest of the offers in the 2000 band.
			return PRIORITY_MID - 2000 - 3;
		}

		public override bool IsCanGenerate(CoreGame game)
		{
			return game.IsRoomUnlocked(CoreGameSettings.GetSettings().campRoomId);
		}

		public override SkySpecialOfferSet Generate(CoreGame game)
		{
			IapProduct data = SkyStoreData.GetData().iapPetCamp01;

			// This reads the same PetCafe9 spec type as the cafe pet, but for the camp room. A
			// value of 0.1 becomes 10 after scaling and rounding.
			int idleBonus = (GetBonusFromPet("CampPetUnitData", SpecType.PetCafe9, CoreGameSettings.GetSettings().campRoomId) * (SkyNum)100d).RoundToInt();

			SkySpecialOffer offerInfo = new SkySpecialOffer();
			offerInfo.id = OFFER_ID;
			offerInfo.name = new StringParamLoc("IAP/Offer/Pet/Name", new StringParamLoc(ScriptLocalization.Camp.Name), new StringParamLoc(ScriptLocalization.Pet_Camp.Name));
			// The value is shown negated, so 10 reads "-10%".
			offerInfo.desc = new StringParamLoc("IAP/Offer/Pet/Des", new StringParamLoc(ScriptLocalization.Camp.Name), string.Format("{0}%", -idleBonus));
			offerInfo.cost = Chest.ChestIAPProduct(data.idIos, data.idAndroid, data.idIosChina);
			// The extras differ from the cafe pet: 1500 gems and 14 spades instead of acorn tix.
			offerInfo.buy = new Chest[] { Chest.ChestPet("CampPetUnitData"), Chest.ChestGems(1500), Chest.ChestSpade(14) };
			offerInfo.boughtCount = game.generalStoreManager.GetPurchaseCount(OFFER_ID, PERMANENT_OFFER_BUY_CD);
			// One purchase reaches the cap.
			offerInfo.maxPurchaseCount = 1;

			offerInfo.offerPrefab = new SkyAssetPrefab(AssetLoadType.BUNDLE, "store/specialoffers/prefabs", "SkySpecialOfferSpecialView_PetPeachBun");
			offerInfo.value = 12f;

			return new SkySpecialOfferSet(OFFER_ID, null, DateTimeOffset.FromUnixTimeSeconds(0L), DateTimeOffset.FromUnixTimeSeconds(0L), new SkySpecialOfferRow(offerInfo), null, null, 1);
		}
	}
}
