/*
 * Shared base for festival offer generators: it holds the festival type and decides whether an
 * offer may be generated, while subclasses supply the time window and the offer name.
 * IsCanGenerate requires four things: the active festival matches this type, it has a controller,
 * it is unlocked for the player, and the current server time falls inside the subclass's window.
 * GetFestivalCurrency reads the currency from the same controller and throws when those lookups
 * fail, so it works only while the matching festival is active. GetGenerator finds a registered
 * generator by subclass type and festival.
 */
using Miraren;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using System.Collections.Generic;
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.AI {
    public abstract class SkyOfferFestivalGenerator : SkyOfferGenerator {
        public FestivalType festivalType { get; protected set; }

        public SkyOfferFestivalGenerator(FestivalType festivalType) {
            this.festivalType = festivalType;
        }

        /// <summary>
        /// Returns the first generator from the shared festival list that is of type T and has the
        /// given festival type, or null when none matches. The cast cannot fail, because T derives
        /// from SkyOfferFestivalGenerator.
        /// </summary>
        public static SkyOfferGenerator GetGenerator<T>(FestivalType festivalType) where T: SkyOfferFestivalGenerator {
            foreach (var item in SkyOfferGenerator.GetAllFestivalOffersGenerator()) {
                if(item is T && (item as SkyOfferFestivalGenerator).festivalType == festivalType) {
                    return item;
                }
            }
            return null;
        }

        public override bool IsCanGenerate(GardenLogicContext context, List<SkyStore.SkySpecialOfferSetBase> curOfferSets) {
            var festDef = FestivalDef.GetActive();
            if(festDef == null || festDef.eventType != festivalType)
                return false;
            var festController = FestivalController.GetFestivalController(festDef.eventType);
            if(festController == null)
                return false;
            if(!festController.IsFestivalUnlocked(context))
                return false;
            GetOfferStartAndEnd(out var startAt, out var endAt);
            var curTime = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
            // Both bounds are inclusive: with a window from 1000 to 1300, times 1000 and 1300 pass
            // and 1301 does not.
            if(startAt > curTime || curTime > endAt)
                return false;
            return true;
        }

        public override long GetPopupOfferCD() {
            return 0;
        }

        public override bool IsNeedLastChance(LogicContext context) {
            return false;
        }

        public override bool IsShowBuyItems() {
            return true;
        }

        protected SpecType GetFestivalCurrency() {
            var festDef = FestivalDef.GetActive();
            if(festDef == null || festDef.eventType != festivalType)
                throw new UnityException($"[SkyOfferFestivalGenerator].GetFestivalCurrency, but festivalDef is null or eventType is not supported");
            var festController = FestivalController.GetFestivalController(festDef.eventType);
            if(festController == null)
                throw new UnityException($"[SkyOfferFestivalGenerator].GetFestivalCurrency, but no supported festival controller");
            return festController.GetFestivalCurrency();
        }

        protected abstract void GetOfferStartAndEnd(out long startAt, out long endAt);
        protected abstract string GetOfferName();
        
    }
}
