namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A dated race live event, its theme and the race perks it grants.
    /// </summary>
    public class LiveEventDef : LiveEventDefBase<LiveEventDef>
    {
        public LiveEventType eventType;
        public RacePerkDef[] racePerkDefs;
        /// <summary>
        /// The RaceRewardDef paying this race's ranks.
        /// </summary>
        public string rewardType;

        public int GetRacePerkCount()
        {
            return racePerkDefs == null ? 0 : racePerkDefs.Length;
        }
    }
}
