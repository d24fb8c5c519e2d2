/*
 * Builds the permanent real-money offer for the gentleman chef skin. The offer is only generated
 * once a chef staff member exists. It is a single-offer set that can be bought once. Its
 * description shows the skin's cook-count and rest-cooldown bonuses read from the skin's custom
 * bonus data, and its rewards are the skin, gems and ad skip tickets.
 */
using System;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    public class SkyOfferPermanentChefSkinLegendary01Controller : SkyOfferPermanentController
    {
        public const string OFFER_ID = "PermanentChefLegendary01";

        public override string GetOfferId() => OFFER_ID;

        public override int GetPriority(CoreGame game)
        {
            return PRIORITY_MID - 2;
        }

        public override bool IsCanGenerate(CoreGame game)
        {
            // Without a staff entry for this template id, there is no chef to wear the skin, so
            // the offer is withheld.
            if (game.staffManager.Get("ChefStaffUnitData") == null) return false;
            return true;
        }

        public override SkySpecialOfferSet Generate(CoreGame game)
        {
            var storeData = SkyStoreData.GetData();

            string skinId = "ChefGentlemanSkinData";
            // The two localised bonus lines are joined by a newline. The cook bonus is shown as 1
            // plus the rounded integer value, so a value of 1 displays as 2. The rest-cooldown
            // bonus is shown as 1 plus the value to two decimals, so 0.25 displays as "1.25".
            var desc = new BattlePop.Localize.StringParamLoc("{0}\n{1}",
                new object[]
                {
                    new BattlePop.Localize.StringParamLoc("SpecTypeBonus/STAFF_BONUS_CHEF_NUM_COOK_ADDITIVE_MUL_SHORT",
                        new object[]
                            {
                                1 + GetCustomBonusDropCountFromSkin(skinId, SpecType.StaffBonusChefNumCookAdditiveMul).RoundToInt(),
                            }),
                    new BattlePop.Localize.StringParamLoc("SpecTypeBonus/STAFF_BONUS_REST_CD_ADDITIVE_MUL_SHORT",
                        new object[]
                            {
                                (1d + GetCustomBonusDropCountFromSkin(skinId, SpecType.StaffBonusChefRestCd).ToDouble()).ToString("0.00"),
                            }),
                });
            // The start and end are both set to the Unix epoch, as in the other permanent
            // controllers here. The count is keyed by OFFER_ID, and maxPurchaseCount of 1 allows a
            // single purchase.
            return new SkySpecialOfferSet(OFFER_ID, null, DateTimeOffset.FromUnixTimeSeconds(0), DateTimeOffset.FromUnixTimeSeconds(0), new SkySpecialOfferRow(new SkySpecialOffer
            {
                id = OFFER_ID,
                name = I2.Loc.ScriptLocalization.Skin_Chef_Gentleman.Name,
                desc = desc,
                cost = LootData.Chest.ChestIAPProduct(storeData.iapSkinChef.idIos, storeData.iapSkinChef.idAndroid, storeData.iapSkinChef.idIosChina),
                buy = new LootData.Chest[]{
                    LootData.Chest.ChestSkin("ChefGentlemanSkinData"),
                    LootData.Chest.ChestGems(400),
                    LootData.Chest.ChestAdSkipTix(10),
                },
                boughtCount = game.generalStoreManager.GetPurchaseCount(OFFER_ID, PERMANENT_OFFER_BUY_CD),
                maxPurchaseCount = 1,
                offerPrefab = new SkyAssetPrefab(AssetLoadType.Miraren, new string[] {
                    "store/specialoffers/prefabs",
                    "SkySpecialOfferSpecialView_ChefGentleman",
                }),
                value = 4,
            }, null, null, null), null, null, 1);
        }
    }
}
