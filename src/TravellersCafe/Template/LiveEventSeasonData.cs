namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// A live event's season as its controller built it: the definition's id, kind and times, the event's token,
    /// its token store and its offer set.
    /// </summary>
    public class LiveEventSeasonData
    {
        public string id;
        public LiveEventType eventType;
        public long startAt;
        public long endAt;
        public SpecType eventTokenType;
        public SkySpecialOfferSet eventStore;
        public SkySpecialOfferSet eventOfferSet;

        public LiveEventSeasonData(LiveEventDefData defData)
        {
            id = defData.id;
            eventType = defData.eventType;
            startAt = defData.startAt;
            endAt = defData.endAt;
        }

        public bool IsActive()
        {
            long nowUnix = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            return startAt <= nowUnix && nowUnix < endAt;
        }
    }
}
