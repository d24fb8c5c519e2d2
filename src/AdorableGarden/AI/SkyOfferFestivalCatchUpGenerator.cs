/*
 * Builds the catch-up offer for one festival type: a set holding a single offer that sells 5000
 * festival currency and 520 gems for the cost stored in the store template's festSpecial10 entry.
 * Its window is the last third of the active festival, whereas the bear-skin generator for the
 * same festival uses the first third. The base class checks this window in IsCanGenerate.
 * GenerateOfferSet then copies purchase counts from the festival manager onto each offer.
 * Subclasses supply only the festival type and the prefabs.
 */
using System;
using Miraren;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using I2.Loc;
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.AI
{
    public abstract class SkyOfferFestivalCatchUpGenerator : SkyOfferFestivalGenerator
    {
        public SkyOfferFestivalCatchUpGenerator(FestivalType festivalType) : base(festivalType) {}

        public static string GetOfferIdByFestivalType(FestivalType festivalType) {
            return $"{festivalType}_CatchUp";
        }

        public override string GetOfferId() {
            return GetOfferIdByFestivalType(festivalType);
        }

        public override LootChest GetOfferCost() {
            return SkyStore.SkyStoreTemplate.GetTemplate().festSpecial10.ToLootChest();
        }
        
        /// <summary>
        /// Example: startAt 1000 and endAt 1900 give a total of 900 and a window from 1600 to 1900.
        /// Math.Max keeps the start no earlier than the festival's own start. Both bounds stay -1
        /// when the festival is inactive, of another type, or has no controller.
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
            startAt = Math.Max(festDef.startAt, festDef.endAt - totalTime / 3);
            endAt = festDef.endAt;
        }

        protected override string GetOfferName() {
            return ScriptLocalization.Festival.OfferCatchUpName;
        }
        
        public override SkyStore.SkySpecialOfferSetBase GenerateOfferSet(GardenLogicContext context) {
            FestivalDef.GetActive();
            GetOfferStartAndEnd(out var startAt, out var endAt);
            
            var res = new SkyStore.SkySpecialOfferSet(
                $"{festivalType}_CatchUp",
                GetOfferName(),
                DateTimeOffset.FromUnixTimeSeconds(startAt),
                DateTimeOffset.FromUnixTimeSeconds(endAt),
                new SkyStore.SkySpecialOffer[]{
                    SkyStore.SkySpecialOffer.Create_v1(
                        GetOfferId(),
                        GetOfferName(),
                        ScriptLocalization.Festival.OfferCatchUpDesc,
                        3,
                        1,
                        GetOfferCost(),
                        new LootChest[] {
                            new LootChest(GetFestivalCurrency(), new IdleNum(5000)),
                            LootChest.ChestGems(520)
                        }
                    ),
                }
            );
            // An offer id absent from eventPurchaseCount counts as never bought, so its count
            // stays 0.
            foreach (var item in res.offers) {
                var buyCount = 0;
                if(context.Game.festivalManager.eventPurchaseCount.ContainsKey(item.id))
                    buyCount = context.Game.festivalManager.eventPurchaseCount[item.id];
                item.boughtCount = buyCount;
            }
            return res;
        }
    }
}
