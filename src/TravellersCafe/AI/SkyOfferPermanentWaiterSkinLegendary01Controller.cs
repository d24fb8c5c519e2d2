/*
 * Builds the one-time offer for a legendary waiter skin, gated on the staff manager returning a
 * waiter unit. The description lists two of the skin's bonuses on separate lines, order count and
 * rest cooldown, each shown as 1 plus the skin's value for its spec type. Generate then sets the
 * IAP cost, rewards, purchase count and prefab, and returns the offer as the only row of a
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
	public class SkyOfferPermanentWaiterSkinLegendary01Controller : SkyOfferPermanentController
	{
		public const string OFFER_ID = "PermanentWaiterLegendary01";

		public override string GetOfferId()
		{
			return OFFER_ID;
		}

		public override int GetPriority(CoreGame game)
		{
			// Sits 3001 below PRIORITY_MID, one step above the sanctuary pet's 3002.
			return PRIORITY_MID - 3000 - 1;
		}

		public override bool IsCanGenerate(CoreGame game)
		{
			return game.staffManager.Get("WaiterStaffUnitData") != null;
		}

		public override SkySpecialOfferSet Generate(CoreGame game)
		{
			IapProduct data = SkyStoreData.GetData().iapSkinWaiter;

			string skinId = "WaiterNutcrackerSkinData";
			string descFormat = "{0}\n{1}";
			object[] param = new object[2];
			// This is an integer sum: 1 plus the rounded StaffBonus10005_AddictiveMul value, so a
			// value of 1 shows as 2.
			param[0] = new StringParamLoc("SpecTypeBonus/STAFF_BONUS_WAITER_NUM_ORDERS_ADDITIVE_MUL_SHORT", 1 + GetCustomBonusDropCountFromSkin(skinId, SpecType.StaffBonus10005_AddictiveMul).RoundToInt());
			// The rest-cooldown value stays fractional under "0.0", so a value of 0.5 reads "1.5".
			param[1] = new StringParamLoc("SpecTypeBonus/STAFF_BONUS_REST_CD_ADDITIVE_MUL_SHORT", (1d + GetCustomBonusDropCountFromSkin(skinId, SpecType.StaffBonus10000_AddictiveMul).ToDouble()).ToString("0.0"));
			StringParamLoc desc = new StringParamLoc(descFormat, param);

			SkySpecialOffer offerInfo = new SkySpecialOffer();
			offerInfo.id = OFFER_ID;
			offerInfo.name = ScriptLocalization.Skin_Waiter_Nutcracker.Name;
			offerInfo.desc = desc;
			offerInfo.cost = Chest.ChestIAPProduct(data.idIos, data.idAndroid, data.idIosChina);
			// The extras are the same 500 gems and 3 acorn tix A as the accountant and attendant
			// skins.
			offerInfo.buy = new Chest[] { Chest.ChestSkin(skinId), Chest.ChestGems(500), Chest.ChestAcornTixA(3) };
			offerInfo.boughtCount = game.generalStoreManager.GetPurchaseCount(OFFER_ID, PERMANENT_OFFER_BUY_CD);
			// A single purchase reaches the cap counted over PERMANENT_OFFER_BUY_CD.
			offerInfo.maxPurchaseCount = 1;

			offerInfo.offerPrefab = new SkyAssetPrefab(AssetLoadType.BUNDLE, "store/specialoffers/prefabs", "SkySpecialOfferSpecialView_WaiterNutcracker");
			// This matches the attendant skin's value of 4, below the 6 set on the accountant and
			// icebreaker skins.
			offerInfo.value = 4f;

			return new SkySpecialOfferSet(OFFER_ID, null, DateTimeOffset.FromUnixTimeSeconds(0L), DateTimeOffset.FromUnixTimeSeconds(0L), new SkySpecialOfferRow(offerInfo), null, null, 1);
		}
	}
}
