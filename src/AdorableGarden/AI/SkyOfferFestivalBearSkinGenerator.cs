/*
 * Builds the bear-skin offer for one festival type: a set holding a single offer that sells a
 * skin, 3000 festival currency and 520 gems for the cost stored in the store template's
 * festSpecial15 entry. The offer window is the first third of the active festival.
 * GetOfferStartAndEnd computes that window, and the base class's IsCanGenerate uses it to decide
 * whether the offer may be generated now. GenerateOfferSet then fills each offer's bought count
 * from the festival manager's purchase counts, keyed by offer id. Subclasses supply the skin
 * template id, the festival type and the offer name.
 */
using System;
using Miraren;
using UnityEngine;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.AI {
    public abstract class SkyOfferFestivalBearSkinGenerator : SkyOfferFestivalGenerator {
        public SkyOfferFestivalBearSkinGenerator(string bearSkinId, FestivalType festivalType) : base(festivalType) {
            this.bearSkinId = bearSkinId;
        }

        /// <summary>
        /// The id is the enum name plus a suffix, so FestivalType.SpringFestival gives
        /// "SpringFestival_BearSkin". This string is also the key looked up in eventPurchaseCount.
        /// </summary>
        public static string GetOfferIdByFestivalType(FestivalType festivalType) {
            return $"{festivalType}_BearSkin";
        }

        public override string GetOfferId() {
            return GetOfferIdByFestivalType(festivalType);
        }

        public override LootChest GetOfferCost() {
            return SkyStore.SkyStoreTemplate.GetTemplate().festSpecial15.ToLootChest();
        }
    
        /// <summary>
        /// Both bounds stay -1 when no festival is active, when the active festival is of another
        /// type, or when it has no controller. Example: startAt 1000 and endAt 1900 give a window
        /// from 1000 to 1300. Integer division drops the remainder, so a total of 10 yields a third
        /// of 3.
        /// </summary>
        protected override void GetOfferStartAndEnd(out long startAt, out long endAt) {
            var festDef = FestivalDef.GetActive();
            startAt = -1;
            endAt = -1;
            if(festDef == null || festDef.eventType != festivalType)
                return;
            var festController = FestivalController.GetFestivalController(festDef.eventType);
            if(festController == null)
                return;
            var totalTime = festDef.endAt - festDef.startAt;
            startAt = festDef.startAt;
            endAt = festDef.startAt + totalTime / 3;
        }

        public override SkyStore.SkySpecialOfferSetBase GenerateOfferSet(GardenLogicContext context) {
            var festCtrl = FestivalController.GetFestivalController(FestivalDef.GetActive().eventType);
            GetOfferStartAndEnd(out var startAt, out var endAt);
            var res = new SkyStore.SkySpecialOfferSet(
                "FestivalBearSkin",
                GetOfferName(),
                DateTimeOffset.FromUnixTimeSeconds(startAt),
                DateTimeOffset.FromUnixTimeSeconds(endAt),
                new SkyStore.SkySpecialOffer[]{
                    SkyStore.SkySpecialOffer.Create_v1(
                        GetOfferId(),
                        GetOfferName(),
                        new Localize.StringParamLoc(I2.Loc.ScriptLocalization.Festival.OfferSkinDesc, 100, 300, festCtrl.GetCurrencyText(), 3),
                        7,
                        1,
                        GetOfferCost(),
                        new LootChest[] {
                            LootChest.ChestSkin(bearSkinId),
                            new LootChest(GetFestivalCurrency(), new IdleNum(3000)),
                            LootChest.ChestGems(520)
                        }
                    )
                });
            // A missing key means the offer was never bought, so its count stays 0.
            foreach (var item in res.offers) {
                var buyCount = 0;
                if(context.Game.festivalManager.eventPurchaseCount.ContainsKey(item.id))
                    buyCount = context.Game.festivalManager.eventPurchaseCount[item.id];
                item.boughtCount = buyCount;
            }
            return res;
        }

        private string bearSkinId;
    }
}
