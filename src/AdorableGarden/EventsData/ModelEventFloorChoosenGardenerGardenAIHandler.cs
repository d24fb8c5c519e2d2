/*
 * Reacts to a gardener being chosen for a floor: spawns that floor's gardeners, generates and
 * caches the next auto upgrade, makes sure the bear is spawned, then applies the mysterious
 * stranger staff bonus, which grants gems on every dropLvl-th selection.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Analytics;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventFloorChoosenGardenerGardenAIHandler : ModelEventGardenAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            ModelEventFloorChoosenGardenerData eventData = myEventData as ModelEventFloorChoosenGardenerData;
            string floorId = eventData.floorId;
            var floorController = context.Ai.GetAISubController<FloorAISubController>();
            floorController.SpawnGardeners(context, eventData.floorId);
            floorController.GenAndCacheNextAutoUpgrade(context);

            context.Ai.GetAISubController<BearAISubController>().EnsureBearSpawn(context);

            HandleMysteriousStranger(context, floorId);
        }

        private void HandleMysteriousStranger(GardenLogicContext context, string floorId)
        {
            var floor = context.Game.floorManager.GetFloor(floorId);
            var staffTemplate = UnitTemplate.GetUnitById(floor.staffId);
            // Floors whose staff id does not resolve to a StaffUnitTemplate, including a null
            // lookup, get no bonus.
            if (staffTemplate is not StaffUnitTemplate) return;

            var staffDef = staffTemplate as StaffUnitTemplate;
            // Index of the first bonus with the mysterious stranger spec; stays -1 when the array
            // is null or has no such entry.
            int bonusIndex = -1;
            if (staffDef.staffBonuses != null)
            {
                for (int i = 0; i < staffDef.staffBonuses.Length; i++)
                {
                    if (staffDef.staffBonuses[i].specType == SpecType.StaffBonusMysteriousStrangerBearAssist)
                    {
                        bonusIndex = i; break;
                    }
                }
            }
            if (bonusIndex < 0) return;

            // The selection counter is saved on every call that reaches here, whether or not gems
            // drop.
            var selectsCount = context.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.MysteriousStrangerGemDropSelects);
            selectsCount += 1;
            context.Game.SetPlayerStat(PlayerStat.MysteriousStrangerGemDropSelects, selectsCount);
            var dropLvl = (int)staffDef.staffBonuses[bonusIndex].dropLvl;
            // dropLvl is truncated to an int first. Example: with dropLvl 4, gems drop on the 4th,
            // 8th and 12th selection.
            if ((selectsCount % dropLvl) == 0)
            {
                var lootGems = LootChest.ChestGems(MathUtil.RoundToInt((float)staffDef.staffBonuses[bonusIndex].dropCount));//drop count as number of gems
                context.Game.GrantLoot(lootGems, AnalyticsSource.EventGardenMysteriousStrangerGardeners);
            }
        }
    }
}
