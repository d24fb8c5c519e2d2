/*
 * Builds the one-time pet offer for the sanctuary room, available once that room is unlocked.
 * Generate reads the sanctuary pet's PetCafe9 bonus for that room and rounds it to a whole
 * percentage. It fills the shared pet name and description templates with the sanctuary name, sets
 * IAP ids, rewards and prefab, and returns the offer in a single-row SkySpecialOfferSet.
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
	public class SkyOfferPermanentSanctuaryPetController : SkyOfferPermanentController
	{
		public const string OFFER_ID = "PermanentSanctuaryPet";

		public override string GetOfferId()
		{
			return OFFER_ID;
		}

		public override int GetPriority(CoreGame game)
		{
			// Sits 3002 below PRIORITY_MID, the lowest value among the permanent offers shown.
			return PRIORITY_MID - 3000 - 2;
		}

		public override bool IsCanGenerate(CoreGame game)
		{
			// The sanctuary room id from CoreGameSettings is also passed to the bonus lookup in
			// Generate.
			return game.IsRoomUnlocked(CoreGameSettings.GetSettings().sanctuaryRoomId);
		}

		public override SkySpecialOfferSet Generate(CoreGame game)
		{
			IapProduct data = SkyStoreData.GetData().iapPetSanctuary01;

			// A bonus of -0.3 scales to -30 after rounding.
			int idleBonus = (GetBonusFromPet("SanctuaryPetUnitData", SpecType.PetCafe9, CoreGameSettings.GetSettings().sanctuaryRoomId) * (SkyNum)100d).RoundToInt();

			SkySpecialOffer offerInfo = new SkySpecialOffer();
			offerInfo.id = OFFER_ID;
			offerInfo.name = new StringParamLoc("IAP/Offer/Pet/Name", new StringParamLoc(ScriptLocalization.Sanctuary.Name), new StringParamLoc(ScriptLocalization.Pet_Sanctuary.Name));
			// The description negates the value, so -30 reads "30%".
			offerInfo.desc = new StringParamLoc("IAP/Offer/Pet/Des", new StringParamLoc(ScriptLocalization.Sanctuary.Name), string.Format("{0}%", -idleBonus));
			offerInfo.cost = Chest.ChestIAPProduct(data.idIos, data.idAndroid, data.idIosChina);
			// The extras are 1000 gems and 30 bricks, unlike the other pets' rewards.
			offerInfo.buy = new Chest[] { Chest.ChestPet("SanctuaryPetUnitData"), Chest.ChestGems(1000), Chest.ChestBrick(30) };
			offerInfo.boughtCount = game.generalStoreManager.GetPurchaseCount(OFFER_ID, PERMANENT_OFFER_BUY_CD);
			// One purchase reaches the cap.
			offerInfo.maxPurchaseCount = 1;

			offerInfo.offerPrefab = new SkyAssetPrefab(AssetLoadType.BUNDLE, "store/specialoffers/prefabs", "SkySpecialOfferSpecialView_PetMallowPekka");
			offerInfo.value = 12f;

			return new SkySpecialOfferSet(OFFER_ID, null, DateTimeOffset.FromUnixTimeSeconds(0L), DateTimeOffset.FromUnixTimeSeconds(0L), new SkySpecialOfferRow(offerInfo), null, null, 1);
		}
	}
}
