namespace Miraren.Analytics
{
    /// <summary>
    /// Normalizes internal event ids into stable analytics labels.
    ///
    /// Cuts the id at the first "_Y" tag; for festival ids it is also cut
    /// at the first "_H" tag. A tag at the very start of the id is kept.
    /// </summary>
    public static class AnalyticsEventIdUtil
    {
        /// <summary>
        /// Return the canonical short id for analytics reporting.
        /// </summary>
        /// <param name="rawId">eventType id or milestone id.</param>
        /// <param name="festival">pass true when the id is a festival sub-event id
        ///      whose "_H" suffix must be stripped too.</param>
        public static string Normalize(string rawId, bool festival = false)
        {
            // Null and empty input both give "", so callers never get null.
            if (string.IsNullOrEmpty(rawId)) return "";

            int yIndex = rawId.IndexOf("_Y");
            // Example: "Quest12_Y3" gives "Quest12". "_Y3" alone stays unchanged, because the tag
            // is at index 0.
            string canonicalId = yIndex > 0 ? rawId.Substring(0, yIndex) : rawId;

            if (!festival) return canonicalId;

            // The "_H" cut runs on the already-shortened id. A festival id "Fest_H1_Y2" gives
            // "Fest_H1" and then "Fest".
            int hIndex = canonicalId.IndexOf("_H");
            if (hIndex <= 0) return canonicalId;
            return canonicalId.Substring(0, hIndex);
        }
    }
}
