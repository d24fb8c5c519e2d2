/*
 * Turns play stat updates into quest progress: each quest whose type pairs with the updated stat
 * advances by one.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.EventsData {
    public class ModelEventPlayStatsUpdatedAIHandler : ModelEventAIHandler {
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData) {
            // The as cast yields null for other data types, so this handler expects
            // ModelEventPlayStatsUpdatedData.
            var playData = eventData as ModelEventPlayStatsUpdatedData;
            foreach(var quest in context.game.questManager.quests) {
                // Both the FairyLevelUp and FairyUpgraded stats feed the FairyLevelUp quest, and
                // RoadmapLevelClaimed feeds RoadmapBelletClaimed; any stat not listed here
                // progresses nothing.
                if ((playData.playStats == PlayStats.CraftsUnitCount && quest.questType == QuestType.CraftUnit) ||
                    (playData.playStats == PlayStats.RoomExpanded && quest.questType == QuestType.RoomExpanded) ||
                    (playData.playStats == PlayStats.BoughtUnitCount && quest.questType == QuestType.BuyUnit) ||
                    (playData.playStats == PlayStats.RoadmapLevelClaimed && quest.questType == QuestType.RoadmapBelletClaimed) ||
                    (playData.playStats == PlayStats.FairyLevelUp && quest.questType == QuestType.FairyLevelUp) ||
                    (playData.playStats == PlayStats.FairyUpgraded && quest.questType == QuestType.FairyLevelUp) ||
                    ( playData.playStats == PlayStats.FairyUnlocked && quest.questType == QuestType.FairyUnlocked) ) {
                    context.game.ProgressQuest(quest.questType, 1);
                }
            }
        }
    }
}
