/*
 * Builds the one-time store offer for a legendary accountant skin, available only while the staff
 * manager returns an accountant unit. GetPriority returns a fixed offset from PRIORITY_MID.
 * Generate reads the IAP product ids from SkyStoreData and builds a localized three-part
 * description from the skin's bonus values. It then fills a single SkySpecialOffer with name,
 * cost, rewards, purchase count and view prefab, and returns it as the only row of a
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
	public class SkyOfferPermanentAccountantSkinLegendary01Controller : SkyOfferPermanentController
	{
		public const string OFFER_ID = "PermanentAccountantLegendary01";

		public override string GetOfferId()
		{
			return OFFER_ID;
		}

		public override int GetPriority(CoreGame game)
		{
			// Sits 1002 below PRIORITY_MID. Among the permanent offers shown, it ranks below the
			// cafe pet (3 below) and above the icebreaker skin (2000 below).
			return PRIORITY_MID - 1000 - 2;
		}

		public override bool IsCanGenerate(CoreGame game)
		{
			// A null lookup for this staff unit id keeps the offer from generating.
			return game.staffManager.Get("AccountantStaffUnitData") != null;
		}

		public override SkySpecialOfferSet Generate(CoreGame game)
		{
			IapProduct data = SkyStoreData.GetData().iapSkinAccountant;

			string skinId = "AccountantFrenchSkinData";
			// The first two bonuses share a line, separated by a space, and the third goes on a
			// new line.
			string desc = "{0} {1}\n{2}";
			object[] param = new object[3];
			// Each entry shows 1 plus the skin's value for that spec type. Under format "0" a
			// value of 1 reads "2". The rest-cooldown entry uses "0.0", so a value of 0.5 there
			// reads "1.5".
			param[0] = new StringParamLoc("SpecTypeBonus/STAFF_BONUS_ACCOUNTANT_PICKUP_ADDITIVE_MUL_SHORT", (1d + GetCustomBonusDropCountFromSkin(skinId, SpecType.StaffBonus10003_AddictiveMul).ToDouble()).ToString("0"));
			param[1] = new StringParamLoc("SpecTypeBonus/STAFF_BONUS_REST_CD_ADDITIVE_MUL_SHORT", (1d + GetCustomBonusDropCountFromSkin(skinId, SpecType.StaffBonus10000_AddictiveMul).ToDouble()).ToString("0.0"));
			param[2] = new StringParamLoc("SpecTypeBonus/STAFF_BONUS_WORK_MOVE_SPEED_ADDITIVE_MUL_SHORT", (1d + GetCustomBonusDropCountFromSkin(skinId, SpecType.StaffBonus10002_AddictiveMul).ToDouble()).ToString("0"));
			// The string variable now holds the StringParamLoc with the params filled in, which
			// relies on its conversion to string.
			desc = new StringParamLoc(desc, param);

			SkySpecialOffer offerInfo = new SkySpecialOffer();
			offerInfo.id = OFFER_ID;
			offerInfo.name = ScriptLocalization.Skin_Accountant_French.Name;
			offerInfo.desc = desc;
			offerInfo.cost = Chest.ChestIAPProduct(data.idIos, data.idAndroid, data.idIosChina);
			offerInfo.buy = new Chest[] { Chest.ChestSkin(skinId), Chest.ChestGems(500), Chest.ChestAcornTixA(3) };
			// The count is taken over PERMANENT_OFFER_BUY_CD. With maxPurchaseCount at 1, a single
			// purchase reaches the cap.
			offerInfo.boughtCount = game.generalStoreManager.GetPurchaseCount(OFFER_ID, PERMANENT_OFFER_BUY_CD);
			offerInfo.maxPurchaseCount = 1;

			offerInfo.offerPrefab = new SkyAssetPrefab(AssetLoadType.BUNDLE, "store/specialoffers/prefabs", "SkySpecialOfferSpecialView_AccountantFrench");
			offerInfo.value = 6f;

			// Both date arguments are the Unix epoch.
			return new SkySpecialOfferSet(OFFER_ID, null, DateTimeOffset.FromUnixTimeSeconds(0L), DateTimeOffset.FromUnixTimeSeconds(0L), new SkySpecialOfferRow(offerInfo), null, null, 1);
		}
	}
}
