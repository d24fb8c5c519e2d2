/*
 * Payloads for account-level changes: the daily streak, the player name, the CCPA opt-out toggle
 * and blueprint crafting.
 */
namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventDailyStreakChangedData : EventData
    {
        public int oldStreakDay;
        public int newStreakDay;
        public int oldGoldProfitPct;
        public int newGoldProfitPct;
        public int brokenFromStreakDay;
    }

    public class ModelEventNameChangedData : EventData
    {
        public string newName;
    }

    public class ViewEventNameChangeRequestedData : EventData
    {
        public string newName;
    }

    public class ViewEventCCPAOptOutChangedData : EventData
    {
        public bool isOptOut;
    }

    public class ModelEventBlueprintCraftedData : EventData
    {
        /// <summary>
        /// Both ids are long; the crafted gear has its own id, separate from the blueprint's.
        /// </summary>
        public long blueprintGid;
        public long craftedGearGid;
    }
}
