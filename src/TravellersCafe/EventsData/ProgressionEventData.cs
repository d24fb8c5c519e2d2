/*
 * Field holders for progression events: treasure hunt maps, room scrolling, guided tasks, login
 * rewards, quests, battle pass points, breads, play stats, live events and decor unlocks, each
 * filled by its EventDataPool factory.
 */
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventTreasureHuntMapUpdatedData : EventData
    {
        public TreasureHuntMap map;
    }

    public class ViewEventRoomScrollData : EventData
    {
        public RoomData.RoomDir dir;
    }

    public class ModelEventNewGuidedTaskData : EventData
    {
        public GuidedTask guidedTask;
    }

    public class ModelEventGuidedTaskProgressData : EventData
    {
        public GuidedTask guidedTask;
        /// <summary>
        /// Both values are kept as the model passed them; the step is newProgress minus
        /// oldProgress, so 2 to 5 is a step of 3.
        /// </summary>
        public int oldProgress;
        public int newProgress;
    }

    public partial class ModelEventLoginRewardClaimedData : EventData
    {
        public string loginRewardId;
        /// <summary>
        /// An int passed straight through by the factory, with reward holding the LootData.Chest
        /// for that claim.
        /// </summary>
        public int claimIndex;
        public LootData.Chest reward;
    }

    public class ModelEventQuestCompletedData : EventData
    {
        public Quest quest;
    }

    public class ModelEventBattlePassPointsUpdatedData : EventData
    {
        /// <summary>
        /// Points before and after as int; newValue minus oldValue gives the gain, so 40 to 55 is
        /// 15.
        /// </summary>
        public int oldValue;
        public int newValue;
    }

    public class ModelEventNewQuestData : EventData
    {
        public Quest quest;
    }

    public class ModelEventQuestProgressedData : EventData
    {
        public Quest quest;
    }

    public class ModelEventSpecialUnitUsedData : EventData
    {
        public Unit unit;
    }

    public class ModelEventBreadAddedData : EventData
    {
        public Bread bread;
    }

    public class ModelEventBreadConsumedData : EventData
    {
        /// <summary>
        /// Only the id of the consumed bread is kept, not a Bread object, unlike
        /// ModelEventBreadAddedData.
        /// </summary>
        public string breadId;
    }

    public class ModelEventPlayStatsUpdatedData : EventData
    {
        public PlayStats playStats;
        /// <summary>
        /// A long given by the caller and stored next to the PlayStats object; it is not computed
        /// from it.
        /// </summary>
        public long delta;
    }

    /// <summary>
    /// The live event season changed or was replaced: the old and new season (either may be null).
    /// </summary>
    public class ModelEventLiveEventUpdatedData : EventData
    {
        public LiveEventSeasonData oldData;
        public LiveEventSeasonData newData;
    }

    public class ModelEventDecorUnlockedData : EventData
    {
        public DecorSlot decorSlot;
        public string unlockedDecorId;
    }
}
