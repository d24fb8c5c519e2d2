using System.Collections.Generic;

namespace Miraren.Analytics
{
    /// <summary>
    /// Outfit-box acquisition attribution.
    /// Classifies a lootboxId into a small/big/legendary bucket and reports it.
    /// </summary>
    public static class OutfitBoxAnalytics
    {
        /// <summary>
        /// boxSize classification based on lootboxId.
        /// Returns null for non-outfit-box lootboxes.
        /// </summary>
        public static string ClassifyBoxSize(string lootboxId)
        {
            if (string.IsNullOrEmpty(lootboxId)) return null;
            // Exact, case-sensitive matches on these three template ids. Any other id returns
            // null.
            if (lootboxId == "SmallOutfitLootboxTemplate") return "small";
            if (lootboxId == "BigOutfitLootboxTemplate") return "big";
            if (lootboxId == "LegendaryOutfitLootboxTemplate") return "legendary";
            return null;
        }

        /// <summary>
        /// Record one outfit-box acquisition.
        /// Non-outfit-box lootboxes are silently ignored.
        /// </summary>
        public static void LogGet(string lootboxId, string context)
        {
            var boxSize = ClassifyBoxSize(lootboxId);
            if (boxSize == null) return;

            // A null context is sent as "" so the parameter is always present. boxLootboxId
            // carries the raw id.
            SkyAnalyticsSubManager.LogCustomEvent("OutfitBoxGet",
                new KeyValuePair<string, object>("boxLootboxId", lootboxId),
                new KeyValuePair<string, object>("boxSize", boxSize),
                new KeyValuePair<string, object>("context", context ?? ""));
        }
    }
}
