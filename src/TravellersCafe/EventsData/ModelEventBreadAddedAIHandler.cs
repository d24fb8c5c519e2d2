/*
 * Advances every quest of type BreadPlaced by one when bread is added, calling ProgressQuest once
 * for each matching quest in the quest list.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.EventsData {
    public class ModelEventBreadAddedAIHandler : ModelEventAIHandler {
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData) {
            foreach (Quest quest in context.game.questManager.quests) {
                if (quest.questType == QuestType.BreadPlaced) {
                    context.game.ProgressQuest(quest.questType, 1);
                }
            }
        }
    }
}
