/*
 * Applies a perk's bonus when the perk becomes active: the perk template is looked up by id, and a
 * bonus of the offline resource multiplier spec is added to the buff manager as a buff keyed by
 * its drop type. Perks without a bonus are skipped, and any other bonus spec throws.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Buff;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventPerkStatusChangedGardenAIHandler : ModelEventGardenAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData eventData)
        {
            ModelEventPerkStatusChangedData perkStatusChanged = eventData as ModelEventPerkStatusChangedData;

            // Status changes to anything other than Active do nothing here.
            if (perkStatusChanged.newStatus != PerkStatus.Active) return;

            PerkTemplate perkTemplate = PerkTemplate.GetTemplateById(perkStatusChanged.perkId);
            ExecuteInternalSharedPerkTemplate(context, perkStatusChanged);
        }

        private void ExecuteInternalSharedPerkTemplate(GardenLogicContext context, ModelEventPerkStatusChangedData eventData)
        {
            var perkTemplate = PerkTemplate.GetTemplateById(eventData.perkId);
            LootChest bonus = perkTemplate.bonus;
            if (bonus == null) return;

            if (bonus.specType == SpecType.OfflineBonusResourceMultiplier)
            {
                BuffManager buffManager = context.Ai.buffManager;
                // The buff receives the bonus's four fields under the string keys dropLvl,
                // dropCount, prop1 and prop2.
                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add("dropLvl", bonus.dropLvl);
                data.Add("dropCount", bonus.dropCount);
                data.Add("prop1", bonus.prop1);
                data.Add("prop2", bonus.prop2);
                buffManager.Add(context, bonus.dropType, data);
            }
            else
            {
                throw new UnityException("[ModelEventPerksStatusChangedAIHandler].ExecuteInternalSharedPerkTemplate Unsupported SpecType: " + bonus.specType);
            }
        }
    }
}
