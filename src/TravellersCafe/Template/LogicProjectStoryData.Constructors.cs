using LootData;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// The other names the chapters give the same data: the unlock cost, the rewards, the special guest or decor
    /// slot the chapter waits at, and the preview requirement (a room chest: the room must be unlocked).
    /// </summary>
    public abstract partial class LogicProjectStoryData
    {
        public LogicProjectStoryData(string title, Chest[] unlockReq, Chest[] rewards, string specialUnitData = null, string rewardDecorId = null)
            : this((StringParamLoc)title, unlockReq, rewards, specialUnitData, rewardDecorId)
        {
        }

        public LogicProjectStoryData(StringParamLoc title, Chest[] rewardList, Chest[] rewardList2, string specialEmployeeId, Chest[] unlockRoomChests = null)
            : this(title, rewardList, rewardList2, null, specialEmployeeId, unlockRoomChests)
        {
        }

        public LogicProjectStoryData(string title, Chest[] rewardChests, Chest[] completionChests, string lootIconSkinPrefab, string decorSlotDataName, Chest[] completionVisitChests)
            : this((StringParamLoc)title, rewardChests, completionChests, lootIconSkinPrefab, decorSlotDataName, completionVisitChests)
        {
        }

        public LogicProjectStoryData(string storyTitle, Chest[] chestLoots, Chest[] momLoots, string storyActorUnitKey, string storyProjectKey, object videoPromoteProjectKey)
            : this((StringParamLoc)storyTitle, chestLoots, momLoots, storyActorUnitKey, storyProjectKey)
        {
        }
    }
}
