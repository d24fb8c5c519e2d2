/*
 * Implements two garden sub-controller helpers: a server-side player name change, and a daily
 * claim pass backed by a meta perk. The name change answers "NOT_READY" through the callback when
 * the player aux sub-manager isn't initialized. Otherwise, on the server reply it replaces the
 * stored name manager if one came back, raises the name-changed model event and calls back with
 * null. The pass keeps its cycle start and last claim as unix-second perk variables.
 * IsCanClaimNext, GetNextClaimAt and GetClaimsLeft read them, while ClaimNext writes them, grants
 * the loot and resets the perk at cycle end.
 */
using System.Collections.Generic;
using Miraren.Account;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public static class SettingsGardenAISubControllerExt
    {
        public static void NameChange(SettingsAISubController controller, GardenLogicContext context, string newName, System.Action<string> callback)
        {
            var m = MetaManager.instance.GetSubManager<PlayerAuxSubManager>();
            if (!m.IsInit())
            {
                callback("NOT_READY");
                return;
            }

            m.ServerGeneric("name-change", (results) =>
            {
                // The name manager is replaced only when the reply holds a non-null nameManager
                // entry, so a reply without one keeps the current name manager while the event and
                // the null callback still fire.
                if (results.ContainsKey("nameManager") && results["nameManager"] != null)
                {
                    context.Game.auxNameManager = FullSerializerUtil.Deserialize<NameManager>(results["nameManager"].ToString());
                }
                context.Game.ModelEventNameChanged?.Invoke(EventDataPool.instance.GetModelEventNameChangedData(newName));
                callback(null);
            }, false, 6f, new KeyValuePair<string, object>("newName", newName));
        }
    }

    public static class SkipItPassGardenAISubControllerExt
    {
        public const string PERK_ID = "PermaSkipItPassSharedPerkTemplate";
        public const string PERK_START_AT = "CLAIM_START_AT";
        public const string PERK_LAST_CLAIM_AT = "LAST_CLAIM_AT";
        public const int CLAIM_DAYS = 10;
        public const int NUM_SKIP_IT_PER_DAY = 10;

        public static void OnUpdateFourFPS(SkipItPassGardenAISubController subController, LogicContext context, float deltaTime)
        {
        }

        public static bool IsCanClaimNext(GardenLogicContext context)
        {
            var perk = context.Game.metaPerksManager.GetPerk(PERK_ID);
            if (perk == null || perk.lvl <= 0)
            {
                return false;
            }

            // With no recorded claim the last claim reads as 0, so the next claim time is 86400,
            // which any current server time passes.
            var nextClaimAt = GetNextClaimAt(context.Game);
            return ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() >= nextClaimAt;
        }

        public static long GetNextClaimAt(BaseGame game)
        {
            var perk = game.metaPerksManager.GetPerk(PERK_ID);
            if (perk == null || perk.lvl <= 0)
            {
                return 0;
            }

            // Next claim is always last claim time + 24 hours
            long lastClaimAt = perk.GetVar<long>(PERK_LAST_CLAIM_AT, 0);
            // Example: a last claim stored at 1,000,000 gives a next claim at 1,086,400.
            return lastClaimAt + 86400; // Next day
        }

        public static int GetClaimsLeft(BaseGame game)
        {
            var perk = game.metaPerksManager.GetPerk(PERK_ID);
            if (perk == null)
            {
                return 0;
            }

            if (perk.lvl <= 0)
            {
                return 0;
            }

            long startAt = perk.GetVar<long>(PERK_START_AT, 0);
            if (startAt <= 0)
            {
                return NUM_SKIP_IT_PER_DAY; // If perk just unlocked, show full availability
            }

            long lastClaimAt = perk.GetVar<long>(PERK_LAST_CLAIM_AT, 0);
            if (lastClaimAt <= 0)
            {
                return NUM_SKIP_IT_PER_DAY; // If never claimed, show full availability
            }

            // Calculate claims left based on the 10-day period from START_AT
            long daysLeft = (startAt + ((CLAIM_DAYS - 1) * 86400) - lastClaimAt) / 86400;
            // The cycle's last claim day is startAt plus 9 days, and the result counts whole days
            // from the last claim to it. Example: a last claim 3 days after start gives (9 − 3) =
            // 6. A last claim past that day gives a negative count, clamped to 0.
            return Mathf.Max(0, (int)daysLeft);
        }

        public static void ClaimNext(GardenLogicContext context)
        {
            var perk = context.Game.metaPerksManager.GetPerk(PERK_ID);
            if (perk == null)
            {
                throw new UnityException("[SkipItPassGardenAISubControllerExt].ClaimNext Failed Perk does not exist!");
            }

            if (perk.lvl <= 0)
            {
                throw new UnityException("[SkipItPassGardenAISubControllerExt].ClaimNext Expected Perk to be unlocked");
            }

            // Handle START_AT initialization
            long startAt = perk.GetVar<long>(PERK_START_AT, 0);
            // The same start-of-day value is stored both as the cycle start and as the claim time,
            // so both anchor to that day boundary rather than to the moment of the claim.
            long utcStartOfDay = ServerTimeSubManager.startOfDayInLA.ToUnixTimeSeconds();
            if (startAt <= 0)
            {
                perk.SetVar(PERK_START_AT, utcStartOfDay);
                // Reads back the stored value so the cycle-end check below uses what the perk now
                // holds.
                startAt = perk.GetVar<long>(PERK_START_AT, 0);
            }

            // Because last claims are stored as a start-of-day, the 24-hour wait runs from that
            // day boundary, not from the actual claim moment.
            long lastClaimAt = perk.GetVar<long>(PERK_LAST_CLAIM_AT, 0);
            
            // Check if enough time has passed since last claim (24 hours)
            if (ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() - lastClaimAt < 86400)
            {
                return; // Not ready to claim yet
            }

            // Grant the SkipIt reward
            var chest = LootChest.ChestSkipAdTix(NUM_SKIP_IT_PER_DAY);
            context.Game.GrantLoot(chest, AnalyticsSource.PERK_SKIP_IT_PASS_DAILY);

            // Update last claim time
            perk.SetVar(PERK_LAST_CLAIM_AT, utcStartOfDay);

            // Check if we've reached the end of the 10-day cycle
            if ((utcStartOfDay - startAt) / 86400 >= CLAIM_DAYS - 1)
            {
                // Lock the perk after 10 days
                perk.lvl = 0;
                // Example: with a start of S, a claim on day S + 9×86400 gives 9 ≥ 9 and locks the
                // perk. Zeroing both variables makes later reads see a fresh, never-started cycle.
                perk.SetVar(PERK_START_AT, 0);
                perk.SetVar(PERK_LAST_CLAIM_AT, 0);
            }

            // Show chest opening UI
            UIChestOpeningViewExt.PlayChestOpening(context.Game, context.View, new List<LootChest> { chest }, null, null, false, true);
        }
    }
}
