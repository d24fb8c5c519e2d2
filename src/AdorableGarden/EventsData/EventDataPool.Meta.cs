/*
 * Fills payloads for the daily-streak, blueprint-crafting, player-name and privacy-setting events.
 * Each method takes an instance from the class's generic Get<T>(), writes every argument into its
 * field and returns it. The methods are independent, so their calls need no particular order.
 */
namespace Miraren.AdorableGarden.EventsData
{
    public partial class EventDataPool
    {
        /// <summary>
        /// All five ints are stored unchecked. Nothing derives the new gold profit from the new
        /// streak day, so the caller must pass values that agree with each other.
        /// </summary>
        public ModelEventDailyStreakChangedData GetModelEventDailyStreakChangedData(int oldStreakDay, int newStreakDay,
            int oldGoldProfitPct, int newGoldProfitPct, int brokenFromStreakDay)
        {
            ModelEventDailyStreakChangedData data = Get<ModelEventDailyStreakChangedData>();
            data.oldStreakDay = oldStreakDay;
            data.newStreakDay = newStreakDay;
            data.oldGoldProfitPct = oldGoldProfitPct;
            data.newGoldProfitPct = newGoldProfitPct;
            data.brokenFromStreakDay = brokenFromStreakDay;
            return data;
        }

        /// <summary>
        /// The gearGid argument is written to the field named craftedGearGid, so listeners read it
        /// under that name.
        /// </summary>
        public ModelEventBlueprintCraftedData GetModelEventBlueprintCraftedData(long blueprintGid, long gearGid)
        {
            ModelEventBlueprintCraftedData data = Get<ModelEventBlueprintCraftedData>();
            data.blueprintGid = blueprintGid;
            data.craftedGearGid = gearGid;
            return data;
        }

        public ModelEventNameChangedData GetModelEventNameChangedData(string newName)
        {
            ModelEventNameChangedData data = Get<ModelEventNameChangedData>();
            data.newName = newName;
            return data;
        }

        /// <summary>
        /// This request payload has the same single field as the model event above, but it is a
        /// separate type, so the two events never share an instance.
        /// </summary>
        public ViewEventNameChangeRequestedData GetViewEventNameChangeRequestedData(string newName)
        {
            ViewEventNameChangeRequestedData data = Get<ViewEventNameChangeRequestedData>();
            data.newName = newName;
            return data;
        }
    
        /// <summary>
        /// Only the opt-out flag is carried, and true and false are both stored as they are.
        /// </summary>
        public ViewEventCCPAOptOutChangedData GetViewEventCCPAOptOutChangedData(bool isOptOut)
        {
            ViewEventCCPAOptOutChangedData data = Get<ViewEventCCPAOptOutChangedData>();
            data.isOptOut = isOptOut;
            return data;
        }
    }
}
