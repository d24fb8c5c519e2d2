/*
 * Builds the one-time pet offer for the cafe room, available once that room is unlocked. Generate
 * turns the pet's bonus for that room into a whole percentage and puts it, with the room and pet
 * names, into the shared pet name and description templates. It then sets the IAP ids, rewards,
 * purchase count and prefab, and returns the offer as a one-row SkySpecialOfferSet. The camp and
 * sanctuary pet controllers follow the same steps with their own room, pet and rewards.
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
	public class SkyOfferPermanentCafePetController : SkyOfferPermanentController
	{
		public const string OFFER_ID = "PermanentCafePet";

		public override string GetOfferId()
		{
			return OFFER_ID;
		}

		public override int GetPriority(CoreGame game)
		{
			// Only 3 below PRIORITY_MID, the highest value among the permanent offers shown.
			return PRIORITY_MID - 3;
		}

		public override bool IsCanGenerate(CoreGame game)
		{
			// The room id comes from CoreGameSettings, the same setting used below when reading
			// the pet bonus.
			return game.IsRoomUnlocked(CoreGameSettings.GetSettings().cafeRoomId);
		}

		public override SkySpecialOfferSet Generate(CoreGame game)
		{
			SkyStoreData data = SkyStoreData.GetData();

			// This converts a fraction to a whole percent: a bonus of -0.25 times 100 rounds to
			// -25.
			int idleBonus = (GetBonusFromPet("CafePetUnitData", SpecType.PetCafe9, CoreGameSettings.GetSettings().cafeRoomId) * (SkyNum)100d).RoundToInt();

			SkySpecialOffer offerInfo = new SkySpecialOffer();
			offerInfo.id = OFFER_ID;
			offerInfo.name = new StringParamLoc("IAP/Offer/Pet/Name", new StringParamLoc(ScriptLocalization.Cafe.Name), new StringParamLoc(ScriptLocalization.Pet_Cafe.Name));
			// The value is negated for display, so -25 reads "25%", while a positive bonus would
			// show with a minus sign.
			offerInfo.desc = new StringParamLoc("IAP/Offer/Pet/Des", new StringParamLoc(ScriptLocalization.Cafe.Name), string.Format("{0}%", -idleBonus));
			offerInfo.cost = Chest.ChestIAPProduct(data.iapPetCafe01.idIos, data.iapPetCafe01.idAndroid, data.iapPetCafe01.idIosChina);
			// The rewards are the pet, 1500 gems and 1 acorn tix C.
			offerInfo.buy = new Chest[] { Chest.ChestPet("CafePetUnitData"), Chest.ChestGems(1500), Chest.ChestAcornTixC(1) };
			offerInfo.boughtCount = game.generalStoreManager.GetPurchaseCount(OFFER_ID, PERMANENT_OFFER_BUY_CD);
			offerInfo.maxPurchaseCount = 1;

			offerInfo.offerPrefab = new SkyAssetPrefab(AssetLoadType.BUNDLE, "store/specialoffers/prefabs", "SkySpecialOfferSpecialView_PetSushiRolly");
			// Every pet offer shown uses a value of 12.
			offerInfo.value = 12f;

			return new SkySpecialOfferSet(OFFER_ID, null, DateTimeOffset.FromUnixTimeSeconds(0L), DateTimeOffset.FromUnixTimeSeconds(0L), new SkySpecialOfferRow(offerInfo), null, null, 1);
		}
	}
}
