using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.AI
{
    // Pure function - no view references, no per-frame state touched. The result depends only on the window id,
    // the catalog and the player's pick history.
    public static class DailyDecorShopGenerator
    {
        /// <summary>
        /// The three draws fill exactly OFFERS_PER_WINDOW: 5 + 10 from the two festival kinds (in
        /// either order) plus PREMIUM_COUNT 5 decor-set items is 20. Changing one count without the
        /// others makes every window miss that total.
        /// </summary>
        public const int    GENERAL_SET_COUNT          = 1;
        public const int    SMALL_FEATURED_COUNT       = 5;
        public const int    LARGE_FEATURED_COUNT       = 10;

        public const int    FESTIVAL_SET_COUNT         = 1;

        public const int    SPECIFIC_SET_COUNT         = 3;
        public const int    ITEMS_PER_SPECIFIC_SET     = 2;

        public const int    PREMIUM_COUNT              = 5;

        public const int    OFFERS_PER_WINDOW          = 20;

        public const int    WEIGHT_MAX_TIMES           = 20;
        public const double WEIGHT_MAX                 = 1000.0;
        public const double WEIGHT_MIN                 = 0.000001;

        // Divides the weight of something the player already owns.
        public const double OWNED_WEIGHT_DIVISOR       = 200.0;

        // Random count of honey items whose secondary button sells for Ads, capped by the honey price.
        public const int AD_OVERRIDE_MIN_COUNT = 3;
        public const int AD_OVERRIDE_MAX_COUNT = 4;
        public const int AD_OVERRIDE_MAX_HONEY               = 200;
        public const int AD_OVERRIDE_MAX_HONEY_FESTIVAL      = 400;

        // Thresholds for the number of Ads the secondary button asks for, keyed on the item's dropCount.
        public const int AD_COUNT_LOW_MAX_HONEY  = 200;
        public const int AD_COUNT_HIGH_MIN_HONEY = 300;
        public const int AD_COUNT_LOW  = 2;
        public const int AD_COUNT_MID  = 3;
        public const int AD_COUNT_HIGH = 4;
        public const int FESTIVAL_CASH_MIN_VOUCHER    = 100;
        public const int FESTIVAL_CASH_MAX_VOUCHER    = 500;
        public const int FESTIVAL_CASH_AT_MIN         = 100;
        public const int FESTIVAL_CASH_AT_MAX         = 1000;
        public const int FESTIVAL_CASH_STEP           = 25;
        public const int FESTIVAL_GEMS_MIN_VOUCHER    = 120;
        public const int FESTIVAL_GEMS_MAX_VOUCHER    = 550;
        public const int FESTIVAL_GEMS_AT_MIN         = 60;
        public const int FESTIVAL_GEMS_AT_MAX         = 300;
        public const int FESTIVAL_GEMS_STEP           = 20;

        // Returns the decor ids this window's shop offers. The featured and festival set counts swap between
        // SMALL_FEATURED_COUNT and LARGE_FEATURED_COUNT from one window to the next. recordSeenChoices true (the real
        // open path) commits the theme and the pick history; false replays the window without touching them.
        public static List<string> Generate(HouseGame game, string windowId, bool recordSeenChoices)
        {
            CatalogBaseHouseTemplate catalog = GetCatalogTemplate();

            DailyDecorGenManager gen = game.dailyDecorShopManager.GetOrCreateGenManager();

            // Seeded from the window id, so the same window with the same catalog and pick history
            // draws the same offers. Replays with recordSeenChoices false depend on this. Every
            // draw below consumes this one sequence.
            System.Random rng = new System.Random(DailyDecorShopController.StableHash(windowId));

            // The current window keeps its committed theme; a new window flips it, and the very first one starts off.
            bool isFlagOn = gen.mixWindowId == windowId ? gen.isFestivalHeavy
                                                        : !string.IsNullOrEmpty(gen.mixWindowId) && !gen.isFestivalHeavy;

            // Flag on: FestivalFeatured gets 5 and FestivalSet gets 10. Flag off: the reverse.
            // Either way the two festival kinds give 15.
            int smallFeatured = isFlagOn ? SMALL_FEATURED_COUNT : LARGE_FEATURED_COUNT;
            int largeFeatured = isFlagOn ? LARGE_FEATURED_COUNT : SMALL_FEATURED_COUNT;

            var result = new List<string>(OFFERS_PER_WINDOW);

            // Order matters twice. Earlier kinds claim decor first, since DrawDecors skips
            // anything already in result. They also consume the seeded sequence first, so
            // reordering these calls changes every window's offers.
            DrawKind(game, gen, rng, catalog, CatalogGroupType.FestivalFeatured, GENERAL_SET_COUNT, smallFeatured,
                     smallFeatured, recordSeenChoices, result);
            DrawKind(game, gen, rng, catalog, CatalogGroupType.FestivalSet, FESTIVAL_SET_COUNT, largeFeatured,
                     largeFeatured, recordSeenChoices, result);
            // Three premium sets at two items each would give 6, but PREMIUM_COUNT caps the kind
            // at 5, so the third set supplies one: 2 + 2 + 1.
            DrawKind(game, gen, rng, catalog, CatalogGroupType.DecorSet, SPECIFIC_SET_COUNT, ITEMS_PER_SPECIFIC_SET,
                     PREMIUM_COUNT, recordSeenChoices, result);

            // Committed after the draws, from the isFlagOn computed before them. Once mixWindowId
            // equals windowId, later calls for this window keep the same theme instead of flipping
            // again.
            if (recordSeenChoices) {
                gen.mixWindowId   = windowId;
                gen.isFestivalHeavy = isFlagOn;
            }

            // A short window results when a kind runs out of sets or of unused decor; the list is
            // still returned as it is.
            if (result.Count < OFFERS_PER_WINDOW) {
                SkyDebug.LogWarning("[DailyDecorShopGenerator.Generate] window " + windowId + " short-shipped: " +
                                    result.Count + " of " + OFFERS_PER_WINDOW);
            }

            return result;
        }

        // Picks AD_OVERRIDE_MIN_COUNT..AD_OVERRIDE_MAX_COUNT honey-priced offers whose price is at most the cap
        // (a higher cap for old festival items) to be sold for Ads.
        public static List<string> PickAdOverrideIds(HouseGame game, List<string> offerIds)
        {
            // The ordinary cap evaluates to 200 and the old-festival cap to 400. A price equal to
            // the cap still qualifies; only a higher one is skipped.
            IdleNum threshold = new IdleNum(OWNED_WEIGHT_DIVISOR);
            IdleNum fesThreshold = new IdleNum(AD_OVERRIDE_MAX_HONEY_FESTIVAL);
            CatalogBaseHouseTemplate catalog = GetCatalogTemplate();

            var pool = new List<string>();
            for (int i = 0; i < offerIds.Count; i++) {
                HouseDecorTemplate template = HouseDecorTemplate.GetById(offerIds[i]);
                if (template == null) continue;

                LootChest cost = DailyDecorShopController.GetShopCost(game, template);
                // Offers with no cost or a non-honey price never go to Ads.
                if (cost == null || cost.specType != SpecType.HoneySpecial) continue;

                if ((catalog.IsOldFestivalItem(offerIds[i]) ? fesThreshold : threshold) < cost.dropCount) continue;

                pool.Add(offerIds[i]);
            }

            // Uses game.rng, not the window-seeded sequence, so replaying the window does not
            // reproduce this choice. The upper bound is exclusive (as the index draw below relies
            // on), hence the +1: 3 or 4.
            int pick = game.rng.Range(AD_OVERRIDE_MIN_COUNT, AD_OVERRIDE_MAX_COUNT + 1);

            var picks = new List<string>(pick);
            // Draws without replacement. A pool smaller than pick returns the whole pool, and an
            // empty pool returns an empty list.
            while (picks.Count < pick && 0 < pool.Count)
            {
                int index = game.rng.Range(0, pool.Count);
                picks.Add(pool[index]);
                pool.RemoveAt(index);
            }

            return picks;
        }

        // Number of Ads the secondary button asks for, by the decor's shop price. Never returns 0.
        public static int GetAdsRequired(HouseGame game, string decorId)
        {
            LootChest cost = DailyDecorShopController.GetShopCost(game, HouseDecorTemplate.GetById(decorId));
            // No price, or a price up to 200, asks for 2 Ads; above 200 and below 300 asks for 3;
            // 300 and above asks for 4. For example, 250 honey gives 3.
            if (cost == null || cost.dropCount <= new IdleNum(OWNED_WEIGHT_DIVISOR)) return AD_COUNT_LOW;
            if (cost.dropCount < new IdleNum(AD_COUNT_HIGH_MIN_HONEY)) return AD_COUNT_MID;
            return AD_COUNT_HIGH;
        }

        // None if the decor is in no catalog group.
        public static CatalogGroupType GetItemKind(string decorId)
        {
            CatalogGroup group = GetCatalogTemplate().GetGroupByDecorId(decorId);
            return group == null ? CatalogGroupType.None : group.type;
        }

        // Returns a price override for voucher-priced festival set decor, by its slot in the group:
        //   slot % 4 == 0: honey, scaled linearly from 100 (at 100 vouchers) to 1000 (at 500 or more), rounded to 25
        //   slot % 4 == 1, and slot % 4 == 3 in every other block of four: gems, scaled linearly from 60 (at 120
        //   vouchers) to 300 (at 550 or more), rounded to 20
        // Returns null anywhere the natural price stands.
        public static LootChest GetFestivalCostOverride(string decorId)
        {
            CatalogGroup group = GetCatalogTemplate().GetGroupByDecorId(decorId);
            if (group == null || group.type != CatalogGroupType.FestivalSet) return null;

            HouseDecorTemplate decor = HouseDecorTemplate.GetById(decorId);
            if (decor == null || decor.cost == null ||
                decor.cost.specType != SpecType.ScratchTicketVoucher) return null;

            // If a decor id repeats in the group, the first matching slot wins.
            int groupIdx = -1;

            for (int i = 0; i < group.decorIds.Length; i++) {
                if (group.decorIds[i] == decorId) {
                    groupIdx = i;
                    break;
                }
            }

            if (groupIdx < 0) return null;

            double voucherCost = (double)decor.cost.dropCount;
            // Slots 0..7 give: 0 honey, 1 gems, 2 natural, 3 gems, 4 honey, 5 gems, 6 natural, 7
            // natural. The pattern repeats every eight slots.
            switch (groupIdx % 4)
            {
                case 0:
                    return LootChest.ChestHoney(ScaleByVoucherCost(
                                                                  voucherCost,
                                                                  FESTIVAL_CASH_MIN_VOUCHER, FESTIVAL_CASH_MAX_VOUCHER,
                                                                  FESTIVAL_CASH_AT_MIN, FESTIVAL_CASH_AT_MAX,
                                                                  FESTIVAL_CASH_STEP));
                case 1:
                case 3 when (groupIdx / 4) % 2 == 0:
                    return LootChest.ChestGems(ScaleByVoucherCost(
                                                voucherCost,
                                                FESTIVAL_GEMS_MIN_VOUCHER, FESTIVAL_GEMS_MAX_VOUCHER,
                                                FESTIVAL_GEMS_AT_MIN, FESTIVAL_GEMS_AT_MAX,
                                                FESTIVAL_GEMS_STEP));
                default:
                    return null;
            }
        }

        private static int ScaleByVoucherCost(double voucherCost, int minVoucher, int maxVoucher,
                                              int amountAtMin, int amountAtMax, int step) {
            // Voucher prices outside the range clamp to the ends. For example, honey for 50
            // vouchers prices as 100, and for 900 as 1000.
            double clamped = voucherCost;
            if (clamped < minVoucher) clamped = minVoucher;
            if (maxVoucher < clamped) clamped = maxVoucher;

            // Linear in the clamped voucher price, rounded to the nearest step.
            double t = (clamped - minVoucher) / (maxVoucher - minVoucher);
            double raw = amountAtMin + (amountAtMax - amountAtMin) * t;
            // Rounds half up to a multiple of step. Honey at 300 vouchers: t = 0.5, raw 550, stays
            // 550. Gems at 200 vouchers: t = 80/430 ≈ 0.186, raw ≈ 104.7, rounds to 100.
            return (int)System.Math.Floor(raw / step + 0.5) * step;
        }

        // Weight for a set or a decor by how many windows have passed since it was last picked: WEIGHT_MIN up to 1,
        // WEIGHT_MAX from WEIGHT_MAX_TIMES on, and growing exponentially in between.
        public static double GetWeight(int timesSinceLastPicked)
        {
            // Zero and negative counts also land here. So a set or decor just picked is
            // practically excluded while anything heavier remains; if every candidate sits at
            // WEIGHT_MIN, the draw is uniform among them.
            if (timesSinceLastPicked <= 1) return WEIGHT_MIN;
            if (timesSinceLastPicked >= WEIGHT_MAX_TIMES) return WEIGHT_MAX;
            // t runs from 0 at 2 windows to 1 at WEIGHT_MAX_TIMES, so the weight is 1 at 2, about
            // 31.6 at 11 and 1000 at 20. Each extra window multiplies the weight by about 1.47.
            double t = (timesSinceLastPicked - 2) / (double)(WEIGHT_MAX_TIMES - 2);
            return System.Math.Pow(WEIGHT_MAX, t);
        }

        // Fails loudly if the catalog template is missing or mis-classed.
        public static CatalogBaseHouseTemplate GetCatalogTemplate()
        {
            var t = HouseTemplate.GetById("CatalogHouseTemplate") as CatalogBaseHouseTemplate;
            if (t == null) {
                throw new UnityEngine.UnityException("[DailyDecorShopGenerator.GetCatalogTemplate] " +
                                                     "CatalogHouseTemplate is missing or is not a CatalogBaseHouseTemplate");
            }
            return t;
        }

        // Draws up to itemCount decors of one kind: itemsPerSet from each of the first setCount sets picked, and any
        // decor a set could not supply is carried forward to the next set of the same kind.
        private static void DrawKind(HouseGame game, DailyDecorGenManager gen, System.Random rng,
                                     CatalogBaseHouseTemplate catalog, CatalogGroupType kind,
                                     int setCount, int itemsPerSet, int itemCount, bool recordSeenChoices, List<string> result) {
            CatalogGroup[] sets   = catalog.GetSets(kind);
            var            remain = new List<CatalogGroup>(sets);

            // Only decor sets that sell premium items take part in the draw.
            if (kind == CatalogGroupType.DecorSet)
            {
                // Walks backwards so RemoveAt does not skip the set after a removed one. Only a
                // set's first decor decides its section.
                for (int r = remain.Count - 1; r >= 0; r--)
                {
                    CatalogGroup set = remain[r];

                    if (set.decorIds == null || set.decorIds.Length == 0 ||
                        DailyDecorShopController.GetOfferSectionTerm(set.decorIds[0]) != "Word/Premium")
                    {
                        remain.RemoveAt(r);
                    }
                }
            }

            // Every set of this kind, whether or not it was drawn, is reported to MarkSetsPicked.
            var offeredIds = new List<string>(sets.Length);
            for (int i = 0; i < sets.Length; i++) {
                offeredIds.Add(sets[i].id);
            }

            var usedSetIds   = new HashSet<string>();
            int setsUsed     = 0;
            int itemsOwed    = 0;                     // Decor the previous set could not supply
            // Relative to the shared result list, which already holds the earlier kinds' offers.
            int targetCount  = result.Count + itemCount;

            // Stops when this kind is full, when no sets remain, or once setCount sets are used
            // and nothing is owed. Sets beyond setCount are drawn only to pay off a shortfall.
            while (remain.Count > 0 && result.Count < targetCount && (setsUsed < setCount || 0 < itemsOwed)) {
                CatalogGroup chosen = DrawOneSet(gen, rng, remain, kind);

                // A set takes its own share plus whatever is still owed, never more than this kind still needs.
                int toPick = setsUsed < setCount ? itemsPerSet + itemsOwed : itemsOwed;

                toPick     = System.Math.Min(toPick, targetCount - result.Count);
                setsUsed++;

                var picked = DrawDecors(game, gen, rng, chosen, toPick, result);
                // A set with fewer unused decor than toPick leaves the rest owed to the next set.
                itemsOwed  = toPick - picked.Count;

                for (int i = 0; i < picked.Count; i++) {
                    result.Add(picked[i]);
                }

                usedSetIds.Add(chosen.id);

                if (recordSeenChoices && chosen.decorIds != null) {
                    gen.MarkDecorsPicked(chosen.id, chosen.decorIds, new HashSet<string>(picked));
                }
            }

            // A positive debt here means remain ran empty, since toPick never exceeds what the
            // kind still needs.
            if (0 < itemsOwed) {
                SkyDebug.LogWarning("[DailyDecorShopGenerator.DrawKind] " + kind + " ran out of sets with " +
                                    itemsOwed + " items still owed");
            }

            if (recordSeenChoices) {
                gen.MarkSetsPicked(kind, offeredIds, usedSetIds);
            }
        }

        // Roulette over what is left of the pool. A drawn set leaves the pool, so the same set cannot be picked
        // twice in one window.
        public static CatalogGroup DrawOneSet(DailyDecorGenManager gen, System.Random rng,
                                              List<CatalogGroup> remaining, CatalogGroupType kind) {
            var weights = new List<double>(remaining.Count);
            double total = 0;
            for (int i = 0; i < remaining.Count; i++) {
                // remaining is never empty here, because DrawKind only calls this while
                // remain.Count > 0. Roulette would return -1 on an empty list.
                double w = GetWeight(gen.GetSetTimesSinceLastPicked(kind, remaining[i].id));

                weights.Add(w);
                total += w;
            }

            int chosenIdx = Roulette(rng, weights, total);
            CatalogGroup chosen = remaining[chosenIdx];
            remaining.RemoveAt(chosenIdx);

            return chosen;
        }

        // Draws up to want decors from the set, skipping any already in the window; owned decor weighs less.
        private static List<string> DrawDecors(HouseGame game, DailyDecorGenManager gen, System.Random rng,
                                               CatalogGroup set, int want, List<string> result) {
            var cand = new List<string>();
            var weights = new List<double>();
            double total = 0;

            if (set.decorIds != null) {
                for (int i = 0; i < set.decorIds.Length; i++) {
                    string decorId = set.decorIds[i];
                    // Skipping decor already in result keeps offers unique across all kinds.
                    // cand.Contains also drops duplicate ids within one set.
                    if (result.Contains(decorId) || cand.Contains(decorId)) continue;

                    double w = GetWeight(gen.GetDecorTimesSinceLastPicked(set.id, decorId));
                    // Owned decor keeps 1/200 of its weight, so 1000 drops to 5; it can still be
                    // drawn.
                    if (0 < game.houseManager.GetHouseDecorOwnedCount(decorId)) w = w / OWNED_WEIGHT_DIVISOR;
                    cand.Add(decorId);
                    weights.Add(w);
                    total += w;
                }
            }

            var picked = new List<string>(want);

            while (picked.Count < want && cand.Count > 0) {
                int idx = Roulette(rng, weights, total);

                picked.Add(cand[idx]);
                // Subtracting keeps total in step with the shrinking lists. Float drift from this
                // is absorbed by Roulette's last-index fallback.
                total -= weights[idx];
                cand.RemoveAt(idx);
                weights.RemoveAt(idx);
            }

            return picked;
        }

        // Cumulative-weight roulette: map the random draw onto [0, total) and walk the weights until the
        // draw is exhausted. The final index is a float-rounding fallback so a draw landing on (or past) the end
        // still resolves to a candidate.
        public static int Roulette(System.Random rng, List<double> weights, double total) {
            // Precondition: weights is non-empty and total is its sum. Every weight passed in here
            // is positive, since GetWeight never goes below WEIGHT_MIN.
            double roll = rng.NextDouble() * total;
            for (int i = 0; i < weights.Count; i++) {
                roll -= weights[i];
                if (roll < 0) return i;
            }
            return weights.Count - 1;
        }
    }
}
