/*
 * Runs the daily decor shop: it decides when the shop is available, works out the daily offer
 * window from server time, builds and prices that day's offers, orders them into display sections,
 * and carries out purchases. Offer lists and per-window cost overrides are stored on the game's
 * dailyDecorShopManager, and the open-overlay and purchase-lock flags live on the house AI
 * sub-controller. GetWindowOffers generates the list, writes festival and ad cost overrides, then
 * stamps the window id. GetShopCost reads those overrides back for sorting and purchasing. A
 * purchase is paid either in currency at once or through watched ads that add up to the price.
 */
using System;
using System.Collections.Generic;
using Miraren.Analytics;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Numeric;
using Miraren.Util.Config;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// AI logic for the Daily Decor Shop overlay.
    /// Handles offer generation, purchase flow, and ad-unlock progress for the current window.
    /// </summary>
    public static class DailyDecorShopController
    {
        // ==================== CONSTANTS ====================

        public const long WINDOW_DURATION_SEC = 86400L;
        /// <summary>
        /// Number of shop opener variants; OnOverlayOpen picks an index from 0 to OPENER_COUNT - 1.
        /// </summary>
        public const int OPENER_COUNT = 6;

        public const char HEADER_YEAR_SEPARATOR = '|';

        public const string SHOPKEEPER_UNIT_TEMPLATE_ID = "DailyDecorShopGuestUnitTemplate";

        // ==================== ENABLED CHECK ====================

        /// <summary>
        /// Returns true if the Daily Decor Shop feature should be active based on the current config.
        /// </summary>
        public static bool IsDecorShopEnabled()
        {
            // The shop is active only when the story config check is off and the decor-shop config
            // check is on; every other pairing disables it.
            return !ConfigUtilExt.IsMay2025_Story() && ConfigUtilExt.IsOctober2026_DecorShop();
        }

        /// <summary>
        /// Returns true when the Daily Decor Shop home-screen button should be unlocked.
        /// </summary>
        public static bool IsDecorShopUnlocked(BaseGame game)
        {
            if (!IsDecorShopEnabled())
            {
                return false;
            }

            // Both stats default to 0 when unset. A new player at level 0 with low AP therefore
            // falls through to the quest check below.
            int lv = game.playerStatsManager.GetPlayerStat(PlayerStat.PlayerLevel, 0);
            int ap = game.playerStatsManager.GetPlayerStat(PlayerStat.AP, 0);

            // A player level above zero, or more than 3 AP, unlocks the shop at once. Exactly 3 AP
            // also needs quest progress; for example, AP 3 with quest index 10 unlocks, and AP 3
            // with index 9 does not.
            if (lv > 0 || ap > 3)
            {
                return true;
            }

            // GetQuestIndex may be unset; the null check makes that case return false instead of
            // throwing.
            return 3 == ap && game.GetQuestIndex != null && 10 <= game.GetQuestIndex.Invoke();
        }

        // ==================== WINDOW HELPERS ====================

        /// <summary>
        /// Returns the daily offer-window ID for the current client-displayed server day.
        /// Format: "dds-{dayEpoch}" where dayEpoch = unixSeconds / 86400.
        /// </summary>
        public static string GetCurrentWindowId()
        {
            // Integer division buckets time into UTC days counted from the Unix epoch. For
            // example, 172800 seconds gives dayEpoch 2 and id "dds-2", and that id holds until
            // second 259199.
            long dayEpoch = TimeUtil.GetServerTimeNow().ToUnixTimeSeconds() / WINDOW_DURATION_SEC;
            return "dds-" + dayEpoch;
        }

        /// <summary>
        /// Returns seconds remaining until the current window rolls over.
        /// </summary>
        public static long GetSecondsLeftInWindow()
        {
            var now = TimeUtil.GetServerTimeNow().ToUnixTimeSeconds();
            // The remainder is how far into the current UTC day we are. At now = 90000, elapsed is
            // 3600, so 82800 seconds remain.
            long elapsed = now % WINDOW_DURATION_SEC;
            // The result ranges from 1 to 86400. It is never 0, because at an exact day boundary
            // elapsed is 0 and a full window is reported.
            return WINDOW_DURATION_SEC - elapsed;
        }

        /// <summary>
        /// Returns the active sale window ID (daily).
        /// </summary>
        public static string GetShopWindowId()
        {
            return GetCurrentWindowId();
        }

        // ==================== PURCHASE-LOCK STATE ====================

        public static bool IsPurchaseInProgress(HouseLogicContext context)
        {
            // The purchase lock is stored on the sub-controller, so without one this reports false
            // and purchases are never blocked.
            DailyDecorShopHouseAISubController sub = context.Ai.GetAISubController<DailyDecorShopHouseAISubController>();
            return sub != null && sub.purchaseInProgress;
        }

        private static void SetPurchaseInProgress(HouseLogicContext context, bool value)
        {
            // With no sub-controller the lock cannot be stored, and the call does nothing.
            DailyDecorShopHouseAISubController sub = context.Ai.GetAISubController<DailyDecorShopHouseAISubController>();
            if (sub != null)
            {
                sub.purchaseInProgress = value;
            }
        }

        // ==================== OVERLAY OPEN / CLOSE ====================

        /// <summary>
        /// Called when the overlay opens. Sets opener and window-seen.
        /// </summary>
        public static void OnOverlayOpen(HouseLogicContext context)
        {
            // Mark overlay open in AI sub-controller
            DailyDecorShopHouseAISubController sub = context.Ai.GetAISubController<DailyDecorShopHouseAISubController>();
            if (sub != null)
            {
                sub.isOverlayOpen = true;
            }
            // The manager holds the window id of the generated offers, so it should be set by
            // GetWindowOffers before the overlay opens.
            DailyDecorShopManager dsm = context.Game.dailyDecorShopManager;

            // Mark this window as seen
            dsm.lastOpenedWindowId = dsm.offersWindowId;

            // Pick a random opener, different from last time
            int opener = UnityEngine.Random.Range(0, OPENER_COUNT);
            if (opener == dsm.openerIndex)
            {
                // On a repeat, an offset of 1 to 5 is added modulo 6, so the result always differs
                // from the previous opener and is spread evenly over the other five. For example,
                // a previous value of 2 with a roll of 3 gives (2+1+3)%6 = 0.
                opener = (opener + 1 + UnityEngine.Random.Range(0, OPENER_COUNT - 1)) % OPENER_COUNT;
            }
            dsm.openerIndex = opener;
        }

        // ==================== PURCHASE CONFIRMED ====================

        /// <summary>
        /// Called when the player taps the yes button on the purchase confirmation bubble.
        /// </summary>
        public static void OnPurchaseConfirmed(HouseLogicContext context, string decorTemplateId)
        {
            HouseGame game = context.Game;
            HouseGameView gameView = context.View;
            // While an ad purchase is waiting for its callback, further taps are ignored, so one
            // ad cannot be started twice.
            if (IsPurchaseInProgress(context))
            {
                return;
            }

            HouseDecorTemplate decorTemplate = HouseDecorTemplate.GetById(decorTemplateId);
            if (decorTemplate == null)
            {
                SkyDebug.LogWarning("[DecorShopDraft] OnPurchaseConfirmed: unknown decorTemplateId " + decorTemplateId);
                return;
            }
            // The cost comes through GetShopCost, so the per-window override the player saw, such
            // as a festival price or an ad unlock, takes priority over the template price.
            LootChest cost = GetShopCost(game, decorTemplate);
            if (cost == null)
            {
                SkyDebug.LogWarning("[DecorShopDraft] OnPurchaseConfirmed: no cost resolved for " + decorTemplateId);
                return;
            }

            // Ad-priced items never spend currency. Each completed ad adds one to a stored count,
            // and the item is bought when that count reaches the required number in dropCount.
            if (cost.specType == SpecType.ChestWatchAd)
            {
                // The lock is set before the ad starts, and only the callback releases it.
                SetPurchaseInProgress(context, true);
                context.Ai.WatchAd.Invoke("DecorShopPurchase_" + decorTemplateId, delegate (AdViewState state)
                {
                    // The lock is released for every ad outcome, so a skipped or failed ad still
                    // lets the player try again.
                    SetPurchaseInProgress(context, false);
                    if (state == AdViewState.Complete)
                    {
                        game.ModifyHouseDecorWatchedAdUnlockCount(decorTemplateId, 1);
                        int watchedAdProgress = game.houseManager.GetUnlockDecorWatchAdCount(decorTemplateId);
                        // For example, with 3 ads required the first two completions only record
                        // progress. The third brings the count to 3 and commits the purchase.
                        if (watchedAdProgress >= cost.dropCount)
                        {
                            CommitPurchase(game, gameView, decorTemplateId);
                            // Progress is cleared only after the commit, by subtracting its own
                            // value so it returns to zero, and the next ad unlock of the same item
                            // starts fresh.
                            game.ModifyHouseDecorWatchedAdUnlockCount(decorTemplateId, -watchedAdProgress);
                        }
                    }
                });
                return;
            }

            // Insufficient funds only log a warning; nothing is spent and nothing is granted.
            if (!game.IsHaveEnough(cost))
            {
                SkyDebug.LogWarning("[DecorShopDraft] OnPurchaseConfirmed: insufficient funds for " + decorTemplateId);
                return;
            }

            // The cost is spent before the commit, so a player never receives an item that has not
            // been paid for.
            game.ConsumeCost(cost, AnalyticsSource.HouseDecorOffer, decorTemplate.templateId);
            CommitPurchase(game, gameView, decorTemplateId);
        }

        private static void CommitPurchase(HouseGame game, HouseGameView gameView, string decorTemplateId)
        {
            // Deliver the heart reward BEFORE mutating owned counts so the heart preview
            // (which relies on the not-yet-owned state) is still accurate.
            int heartsDue = game.GetHouseDecorUnlockHearts(decorTemplateId);
            if (0 < heartsDue)
            {
                game.GrantLoot(LootChest.ChestHeart(new IdleNum(heartsDue)), AnalyticsSource.HouseDecorOffer);
            }

            // Mark owned (uses our existing infrastructure)
            game.ModifyHouseDecorOwnedCount(decorTemplateId, 1);

            // Mark purchased on this window's grid
            game.dailyDecorShopManager.MarkPurchased(decorTemplateId);

            // Analytics
            HouseDecorTemplate decorTemplate = HouseDecorTemplate.GetById(decorTemplateId);
            // Analytics records the price shown in the shop, using the window override when one
            // exists and the template cost otherwise. If neither exists, no unlock event is
            // logged.
            LootChest displayedCost = game.dailyDecorShopManager.GetCostOverride(decorTemplateId);
            if (displayedCost != null)
            {
                SkyAnalyticsSubManager.LogHouseDecorUnlocked(
                    decorTemplateId,
                    displayedCost.specType,
                    displayedCost.dropCount);
            }
            else if (decorTemplate != null && decorTemplate.cost != null)
            {
                SkyAnalyticsSubManager.LogHouseDecorUnlocked(
                    decorTemplate.templateId,
                    decorTemplate.cost.specType,
                    decorTemplate.cost.dropCount);
            }

            // View-side celebration (particle + SFX)
            UIDailyDecorShopStoreViewExt.OnDecorPurchaseCommitted(game, gameView, decorTemplateId);

            // Debug: log whether the decor was marked purchased on this window's grid
            SkyDebug.Log("[DecorShopDraft] OnPurchaseConfirmed: committed " + decorTemplateId
                + " (marked purchased on this window's grid: "
                + game.dailyDecorShopManager.IsPurchased(decorTemplateId) + ")");
        }

        // ==================== OVERLAY CLOSED ====================

        /// <summary>
        /// Called when the overlay closes (tap X or Escape).
        /// </summary>
        public static void OnOverlayClose(HouseLogicContext context)
        {
            // Closing also clears the purchase lock, so a pending ad callback no longer blocks
            // purchases after the overlay is reopened.
            DailyDecorShopHouseAISubController sub = context.Ai.GetAISubController<DailyDecorShopHouseAISubController>();
            if (sub != null)
            {
                sub.isOverlayOpen = false;
                sub.purchaseInProgress = false;
            }

            // Any temporary house state set up for the overlay is discarded on close.
            DailyDecorShopHouseAISubControllerExt.ClearTempHouse(context.Game);
        }

        /// <summary>
        /// Returns true if the overlay is currently open.
        /// </summary>
        public static bool IsOverlayOpen(HouseLogicContext context)
        {
            DailyDecorShopHouseAISubController sub = context.Ai.GetAISubController<DailyDecorShopHouseAISubController>();
            return sub != null && sub.isOverlayOpen;
        }

        // ==================== WINDOW OFFERS (PUBLIC ACCESSOR) ====================

        /// <summary>
        /// Returns the list of decor IDs for the current window.
        /// Delegates to the pool-based generator (DailyDecorShopGenerator).
        /// </summary>
        public static List<string> GetWindowOffers(HouseGame game, bool recordSeenChoices = true)
        {
            // recordSeenChoices is passed to the generator and also controls whether watched-ad
            // progress is reset for ad-priced offers.
            return GetWindowOffersV2(game, recordSeenChoices);
        }

        /// <summary>
        /// Steps run in this order: generate, store the list, write festival costs, then write ad
        /// overrides. Ad overrides are written last, so for an id picked by both, the ad price is
        /// the last value set.
        /// </summary>
        private static List<string> GetWindowOffersV2(HouseGame game, bool recordSeenChoices)
        {
            DailyDecorShopManager dsm = game.dailyDecorShopManager;
            string windowId = GetShopWindowId();
            List<string> offers = DailyDecorShopGenerator.Generate(game, windowId, recordSeenChoices);

            dsm.SetWindowOffers(offers);
            ApplyFestivalCosts(game, offers);

            ApplyAdOverrides(game, offers, recordSeenChoices);

            // Auto-mark as seen
            dsm.offersWindowId = windowId;
            return offers;
        }

        /// <summary>
        /// Produces the display order: deduplicated offers grouped by section, then ordered by cost
        /// type, price amount and original position. Ids with no template are dropped.
        /// </summary>
        public static List<string> SortOffersForDisplay(HouseGame game, List<string> offerIds)
        {
            // Section terms already fold small sections into premium, so the section order below
            // covers only sections that survive that step.
            Dictionary<string, string> sectionTerms = GetOfferDisplaySectionTerms(offerIds);
            List<string> sectionOrder = new List<string>();

            for (int i = 0; i < offerIds.Count; i++)
            {
                string id = offerIds[i];
                string term;
                // Festival sections come first, in the order their first offer appears in the
                // list.
                if (id != null && sectionTerms.TryGetValue(id, out term) && term.StartsWith("Festival/") && !sectionOrder.Contains(term))
                {
                    sectionOrder.Add(term);
                }
            }

            for (int i = 0; i < offerIds.Count; i++)
            {
                string id = offerIds[i];
                string term;
                if (id != null
                    && sectionTerms.TryGetValue(id, out term)
                    && term != "Word/Premium"
                    && !term.StartsWith("Festival/")
                    && !sectionOrder.Contains(term))
                {
                    sectionOrder.Add(term);
                }
            }

            // Premium is always the last section and is added even when no offer uses it. For
            // example, Spring, Farm and City offers give Spring=0, Farm=1, City=2 and Premium=3.
            sectionOrder.Add("Word/Premium");

            List<DisplayKey> keys = new List<DisplayKey>();
            HashSet<string> seen = new HashSet<string>();
            for (int i = 0; i < offerIds.Count; i++)
            {
                string id = offerIds[i];
                HouseDecorTemplate decorTemplate = HouseDecorTemplate.GetById(id);
                // Duplicate ids keep only their first position. An unknown template is skipped
                // here, matching the filter used when building sectionTerms, so the lookup below
                // always finds a key.
                if (decorTemplate == null || !seen.Add(id))
                {
                    continue;
                }

                LootChest cost = GetShopCost(game, decorTemplate);
                keys.Add(new DisplayKey
                {
                    id = id,
                    section = sectionOrder.IndexOf(sectionTerms[id]),
                    costRank = GetDisplayCostRank(cost),
                    amount = cost != null ? (double)cost.dropCount : 0d,
                    sourceIndex = keys.Count
                });
            }

            // List.Sort is not stable, and the sourceIndex tie-break keeps equal offers in their
            // original relative order.
            keys.Sort(CompareDisplayKeys);

            List<string> sorted = new List<string>(keys.Count);
            for (int i = 0; i < keys.Count; i++)
            {
                sorted.Add(keys[i].id);
            }

            return sorted;
        }

        /// <summary>
        /// Resolves the display-section catalog name-term for every unique offered decor id.
        /// Sections with two or fewer offers fall back to the premium section.
        /// </summary>
        public static Dictionary<string, string> GetOfferDisplaySectionTerms(List<string> offerIds)
        {
            // Each known id is mapped once, and every section's id count is tallied in the same
            // pass.
            Dictionary<string, string> terms = new Dictionary<string, string>();
            Dictionary<string, int> standardSectionCounts = new Dictionary<string, int>();

            for (int i = 0; i < offerIds.Count; i++)
            {
                string id = offerIds[i];
                HouseDecorTemplate decorTemplate = HouseDecorTemplate.GetById(id);
                if (decorTemplate == null || terms.ContainsKey(id))
                {
                    continue;
                }

                string term = GetOfferSectionTerm(id);
                terms.Add(id, term);

                int count;
                // TryGetValue leaves count at 0 for a new term, so the first id in a section
                // stores 1.
                standardSectionCounts.TryGetValue(term, out count);
                standardSectionCounts[term] = count + 1;
            }

            for (int i = 0; i < offerIds.Count; i++)
            {
                string id = offerIds[i];
                string term;
                if (id != null
                    && terms.TryGetValue(id, out term)
                    && term != "Word/Premium"
                    && standardSectionCounts[term] <= 2)
                {
                    terms[id] = "Word/Premium";
                }
            }

            return terms;
        }

        /// <summary>
        /// Returns the in-game year a Festival decor belongs to (parsed from its catalog group
        /// id's year suffix, e.g. "CatalogValentine2026" -> 2026), or 0 when the decor is not a
        /// Festival-group decor. Falls back to 2025 for the un-suffixed legacy group ids.
        /// </summary>
        public static int GetFestivalYear(string decorId)
        {
            // A decor with no catalog group, or with a group that is not a festival group, reports
            // year 0.
            CatalogGroup group = DailyDecorShopGenerator.GetCatalogTemplate().GetGroupByDecorId(decorId);
            if (group == null || group.type != CatalogGroupType.Festival || group.id == null)
            {
                return 0;
            }

            int n = group.id.Length;
            int parsed;
            // A group id whose last four characters parse to a number of at least 2000 uses that
            // number. For example, "CatalogValentine2026" yields 2026, and "CatalogSpring" fails
            // the parse and falls through.
            if (4 <= n
                && int.TryParse(group.id.Substring(n - 4), out parsed)
                && 2000 <= parsed)
            {
                return parsed;
            }

            // Of the ids without a year suffix, only this one maps to 2026; all others fall back
            // to 2025.
            if (group.id == "CatalogNewYear")
            {
                return 2026;
            }

            return 2025;
        }

        /// <summary>
        /// Resolves the catalog group header for one offered decor id. Generic fallback names are
        /// avoided so user-facing section headers remain intentional and localizable.
        /// </summary>
        public static string GetOfferSectionTerm(string decorId)
        {
            CatalogGroup group = DailyDecorShopGenerator.GetCatalogTemplate().GetGroupByDecorId(decorId);
            // A decor with no group, or one in a general group, always goes in the premium
            // section.
            if (group == null || group.type == CatalogGroupType.General)
            {
                return "Word/Premium";
            }

            if (group.type == CatalogGroupType.Festival)
            {
                // Matches are substring checks tried top to bottom, so the first name listed wins
                // when an id contains more than one. A festival id that matches none falls through
                // to the exact-id switch.
                if (group.id.Contains("Valentine")) return "Festival/Valentine/Name";
                if (group.id.Contains("Spring")) return "Festival/Spring/Name";
                if (group.id.Contains("Easter")) return "Festival/Easter/Name";
                if (group.id.Contains("MothersDay")) return "Festival/MothersDay/Name";
                if (group.id.Contains("Pride")) return "Festival/Pride/Name";
                if (group.id.Contains("Summer")) return "Festival/Summer/Name";
                if (group.id.Contains("School")) return "Festival/School/Name";
                if (group.id.Contains("Fall")) return "Festival/Fall/Name";
                if (group.id.Contains("Spooky")) return "Festival/Spooky/Name";
                if (group.id.Contains("Lantern")) return "Festival/Lantern/Name";
                if (group.id.Contains("Winter")) return "Festival/Winter/Name";
                if (group.id.Contains("NewYear")) return "Festival/NewYear/Name";
            }

            // Exact group ids; the A and B variants of a themed catalog share one section header,
            // and the numbered 01 groups all go to premium.
            switch (group.id)
            {
                case "CatalogCamp": return "Catalog/Camp";
                case "CatalogStargazing": return "Catalog/Stargazing";
                case "CatalogFarmersMarket": return "Catalog/FarmersMarket";
                case "CatalogFarmHoney": return "Catalog/FarmHoney";
                case "CatalogForestWedding": return "Catalog/ForestWedding";
                case "CatalogOfficeChic": return "Catalog/OfficeChic";
                case "CatalogKitchenCozy": return "Catalog/KitchenCozy";
                case "CatalogLighting01":
                case "CatalogAccessories01":
                case "CatalogGadgets01":
                case "CatalogOutdoor01":
                case "CatalogSeating01":
                case "CatalogStorage01":
                case "CatalogBedAndMattress01":
                case "CatalogBooksAndStationery01":
                case "CatalogFoodAndUtensils01":
                case "CatalogPicturesAndSigns01":
                case "CatalogPlants01":
                case "CatalogTables01":
                case "CatalogWall01":
                case "CatalogWindowsAndPartitions01":
                case "CatalogFloor01":
                case "CatalogExtra01":
                    return "Word/Premium";
                case "CatalogCoffeeshopA":
                case "CatalogCoffeeshopB":
                    return "Catalog/Coffeeshop";
                case "CatalogFarmA":
                case "CatalogFarmB":
                    return "Catalog/Farm";
                case "CatalogCityA":
                case "CatalogCityB":
                    return "Catalog/City";
                case "CatalogHawaiiA":
                case "CatalogHawaiiB":
                    return "Catalog/Hawaii";
                case "CatalogWinterA":
                case "CatalogWinterB":
                    return "Catalog/Winter";
            }

            // Unmapped ids log a warning. Festival groups then use the shop's own name as a
            // header, and all other groups use premium.
            SkyDebug.LogWarning("[DecorShop] Missing catalog section name mapping: " + group.id);
            return group.type == CatalogGroupType.Festival
                ? "DailyDecorShop/Name"
                : "Word/Premium";
        }

        /// <summary>
        /// Sort record for one offer. Fields are compared in declaration order after id: section,
        /// then costRank, then amount, then sourceIndex.
        /// </summary>
        private class DisplayKey
        {
            public string id;
            public int section;
            public int costRank;
            public double amount;
            public int sourceIndex;
        }

        /// <summary>
        /// A lower rank sorts earlier. Daily coin costs come first, then watch-ad costs, then
        /// star-heart costs. Other spec types follow by descending enum value, and a missing cost
        /// sorts last.
        /// </summary>
        private static int GetDisplayCostRank(LootChest cost)
        {
            if (cost == null)
            {
                return int.MaxValue;
            }
            if (cost.specType == SpecType.CoinDaily)
            {
                return int.MinValue;
            }
            if (cost.specType == SpecType.ChestWatchAd)
            {
                return int.MinValue + 1;
            }
            if (cost.specType == SpecType.ChestStarHeart)
            {
                return int.MinValue + 2;
            }

            // Negating the enum value reverses its order. For example, enum values 4 and 7 become
            // -4 and -7, so value 7 sorts before 4.
            return -((int)cost.specType);
        }

        /// <summary>
        /// Compares lexicographically by section index, cost rank, price amount and original
        /// position.
        /// </summary>
        private static int CompareDisplayKeys(DisplayKey a, DisplayKey b)
        {
            if (a.section != b.section)
            {
                return a.section.CompareTo(b.section);
            }
            if (a.costRank != b.costRank)
            {
                return a.costRank.CompareTo(b.costRank);
            }
            if (a.amount != b.amount)
            {
                return a.amount.CompareTo(b.amount);
            }
            return a.sourceIndex.CompareTo(b.sourceIndex);
        }

        /// <summary>
        /// Only offers for which the generator returns a festival price get an override; every
        /// other offer keeps whatever cost is already stored.
        /// </summary>
        private static void ApplyFestivalCosts(HouseGame game, List<string> offerIds)
        {
            for (int i = 0; i < offerIds.Count; i++)
            {
                LootChest cost = DailyDecorShopGenerator.GetFestivalCostOverride(offerIds[i]);
                if (cost != null)
                {
                    game.dailyDecorShopManager.SetCostOverride(offerIds[i], cost);
                }
            }
        }

        /// <summary>
        /// The generator picks which offers become ad unlocks. Each one is priced as a watch-ad
        /// cost needing GetAdsRequired ads.
        /// </summary>
        private static void ApplyAdOverrides(HouseGame game, List<string> offerIds, bool recordSeenChoices)
        {
            List<string> adOverrideIds = DailyDecorShopGenerator.PickAdOverrideIds(game, offerIds);
            for (int i = 0; i < adOverrideIds.Count; i++)
            {
                string id = adOverrideIds[i];
                int required = DailyDecorShopGenerator.GetAdsRequired(game, id);
                game.dailyDecorShopManager.SetCostOverride(id, LootChest.ChestWatchAd(required));
                if (recordSeenChoices)
                {
                    // When choices are recorded, any ad progress already stored for a picked id is
                    // subtracted back to zero, so the count starts over from that point.
                    int watchedAdProgress = game.houseManager.GetUnlockDecorWatchAdCount(id);
                    if (0 < watchedAdProgress)
                    {
                        game.ModifyHouseDecorWatchedAdUnlockCount(id, -watchedAdProgress);
                    }
                }
            }
        }

        // ==================== HASH UTILITIES ====================

        /// <summary>
        /// Stable string hash (FNV-1a variant). Must not be randomized.
        /// </summary>
        public static int StableHash(string s)
        {
            // unchecked lets the multiplications wrap around instead of throwing on overflow.
            unchecked
            {
                // 2166136261 and 16777619 are the 32-bit FNV offset basis and prime. Casting the
                // long basis to int keeps the same bit pattern.
                int hash = (int)2166136261L;
                if (s != null)
                {
                    for (int i = 0; i < s.Length; i++)
                    {
                        // Each UTF-16 char is mixed in whole instead of byte by byte. Unlike
                        // string.GetHashCode, the result depends only on the characters, so it
                        // matches across runs and devices.
                        hash ^= s[i];
                        hash *= 16777619;
                    }
                }
                return hash;
            }
        }

        // ==================== COST TEMPLATE ACCESSOR ====================

        /// <summary>
        /// Resolves the current shop cost for a decor template.
        /// Uses per-window overrides first, then falls back to the static template cost.
        /// </summary>
        public static LootChest GetShopCost(BaseGame game, HouseDecorTemplate decorTemplate)
        {
            // A null template resolves to no cost, and callers treat that as unpriced.
            if (decorTemplate == null)
            {
                return null;
            }

            // A per-window override, such as a festival price or an ad unlock, replaces the
            // template price for this window.
            LootChest overrideCost = game.dailyDecorShopManager.GetCostOverride(decorTemplate.templateId);
            if (overrideCost != null)
            {
                return WithAdProgress(overrideCost, decorTemplate, game.houseManager);
            }

            return GetTemplateShopCost(decorTemplate, game.houseManager);
        }

        private static LootChest GetTemplateShopCost(HouseDecorTemplate decorTemplate, HouseManager houseManager)
        {
            // The template cost can depend on house state, which is why houseManager is passed in.
            // A null cost is returned as is.
            LootChest cost = decorTemplate.GetCost(houseManager);
            if (cost == null)
            {
                return cost;
            }

            return WithAdProgress(cost, decorTemplate, houseManager);
        }

        private static LootChest WithAdProgress(LootChest cost, HouseDecorTemplate decorTemplate, HouseManager houseManager)
        {
            if (cost.specType != SpecType.ChestWatchAd)
            {
                return cost;
            }

            // For watch-ad costs a new chest is built with dropLvl set to the ads watched so far,
            // while dropCount is still read as the required number. For example, 1 of 3 watched
            // gives dropLvl 1. The stored override itself is never assigned.
            return new LootChest(cost)
            {
                dropLvl = houseManager.GetUnlockDecorWatchAdCount(decorTemplate.templateId)
            };
        }

        /// <summary>
        /// Returns the localized name of the Daily Decor Shop.
        /// </summary>
        public static string GetEventName()
        {
            // The explicit cast resolves the localization key into the displayed shop name.
            return (string)new StringParamLoc("DailyDecorShop/Name");
        }
    }
}
