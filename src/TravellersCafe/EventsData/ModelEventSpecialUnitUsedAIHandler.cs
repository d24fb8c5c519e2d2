/*
 * Advances GuestSpecialServed quests by one when the event's unit has a template of exactly type
 * SpecialUnitData; other quest types are ignored.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.EventsData {
    public class ModelEventSpecialUnitUsedAIHandler : ModelEventAIHandler {
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData) {
            ModelEventSpecialUnitUsedData serveData = eventData as ModelEventSpecialUnitUsedData;
            var unit = serveData.unit;

            foreach (var quest in context.game.questManager.quests) {
                if (quest.questType == QuestType.GuestSpecialServed && IsSpecialGuest(unit)) {
                    context.game.ProgressQuest(quest.questType, 1);
                }
            }
        }

        /// <summary>
        /// Compares the exact type, so templates of subclasses of SpecialUnitData are not counted.
        /// </summary>
        private bool IsSpecialGuest(Unit unit) {
            return UnitData.GetUnitById(unit.templateId).GetType() == typeof(SpecialUnitData);
        }
    }
}
