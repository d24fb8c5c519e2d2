/*
 * Converts resource changes into quest progress and a rate-us target action. Events with no
 * change, or for StarAmount, stop at once. Increases in gold, gems and one other spec type from
 * particular sources can advance quests. Every gold change reports a weight of 1, 10 or 20 to the
 * rate-us popup.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.MetaPopup;
using System;

namespace Miraren.TravellersCafe.EventsData {
    public class ModelEventResourceUpdatedAIHandler : ModelEventAIHandler {
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData) {
            ModelEventResourceUpdatedData resourceUpdatedData = eventData as ModelEventResourceUpdatedData;

            if (resourceUpdatedData.oldValue == resourceUpdatedData.newValue)
                return;

            if (resourceUpdatedData.specType == SpecType.StarAmount)
                return;

            var coreGameSettings = CoreGameSettings.GetSettings();
            foreach (var quest in context.game.questManager.quests) {
                // Gold gains advance CollectGold when a non-empty from is set and CollectTip when
                // the context is Tips, and free gems from the general store advance
                // PurchaseViewOpen. Each match adds one no matter how much was gained.
                if ((resourceUpdatedData.specType == SpecType.Gold && resourceUpdatedData.oldValue < resourceUpdatedData.newValue && quest.questType == QuestType.CollectGold && resourceUpdatedData.from != null && resourceUpdatedData.from.Length > 0) ||
                    (resourceUpdatedData.specType == SpecType.Gold && resourceUpdatedData.oldValue < resourceUpdatedData.newValue && quest.questType == QuestType.CollectTip && resourceUpdatedData.fromContext == "Tips") ||
                    ((int)resourceUpdatedData.specType == 5000 && resourceUpdatedData.oldValue < resourceUpdatedData.newValue && quest.questType == QuestType.CollectTicket && resourceUpdatedData.fromContext == "Tips") ||
                    (resourceUpdatedData.specType == SpecType.Gem && resourceUpdatedData.oldValue < resourceUpdatedData.newValue && quest.questType == QuestType.PurchaseViewOpen && !string.IsNullOrEmpty(resourceUpdatedData.fromContext) && resourceUpdatedData.fromContext.StartsWith("GeneralStore:") && resourceUpdatedData.fromContext.Contains("GemsFree"))) {
                    context.game.ProgressQuest(quest.questType, 1);
                }
            }

            if (resourceUpdatedData.specType == SpecType.Gold) {
                long amount = resourceUpdatedData.newValue - resourceUpdatedData.oldValue;
                var currentCapacity = context.game.CountPerkValue(SpecType.GoldTipCapacity);
                var value = 1;
                // Only tips are weighted: a tip reaching the 66 percent mark of the tip capacity
                // perk gives 20, one reaching the 33 percent mark gives 10, and every other gold
                // change gives 1. The higher check runs first so a large tip is not counted as 10.
                if (resourceUpdatedData.fromContext == "Tips") {
                    if (amount >= (currentCapacity * SkyNumUtil.Percent(66)).RoundToLong()) {
                        value = 20;
                    }
                    else if (amount >= (currentCapacity * SkyNumUtil.Percent(33)).RoundToLong()) {
                        value = 10;
                    }
                }
                 MetaPopupRateUsBase.OnPerformTargetAction(value);
            }
        }

        private bool IsHaveTemplateObjectOfType(TemplateObject[] objs, string templateId) {
            if (objs == null)
                return false;
            foreach (var obj in objs) {
                if (obj.templateId == templateId)
                    return true;
            }
            return false;
        }
    }
}
