/*
 * Advances every quest of type BreadRemoved by one when bread is consumed, calling ProgressQuest
 * once for each matching quest in the quest list.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.EventsData {
    public class ModelEventBreadConsumedAIHandler : ModelEventAIHandler {
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData) {
            foreach (Quest quest in context.game.questManager.quests) {
                if (quest.questType == QuestType.BreadRemoved) {
                    context.game.ProgressQuest(quest.questType, 1);
                }
            }
        }
    }
}
