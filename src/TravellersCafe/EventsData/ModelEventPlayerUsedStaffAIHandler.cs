/*
 * When the player uses a staff member, advances UsePromoter or UseIcebreaker quests by matching
 * the staff id against the template ids in the core game settings, and tells the game when the
 * promoter was used.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.EventsData {
    public class ModelEventPlayerUsedStaffAIHandler : ModelEventAIHandler {
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData) {
            var playerUsedStaffData = eventData as ModelEventPlayerUsedStaffData;
            var coreGameSettings = CoreGameSettings.GetSettings();
            foreach (var quest in context.game.questManager.quests) {
                if ((playerUsedStaffData.staffId == coreGameSettings.staffPromoterTemplateId && quest.questType == QuestType.UsePromoter) ||
                    (playerUsedStaffData.staffId == coreGameSettings.staffIcebreakerTemplateId && quest.questType == QuestType.UseIcebreaker) ) {
                    context.game.ProgressQuest(quest.questType, 1);
                }
            }

            // Runs after quest progress, once per event no matter how many quests matched.
            if(playerUsedStaffData.staffId == coreGameSettings.staffPromoterTemplateId) {
                context.game.OnPromoterUsed();
            }
        }
    }
}
