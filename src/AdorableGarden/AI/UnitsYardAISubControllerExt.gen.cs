/*
 * Spawns units into the yard. FirstUpdate places two avatar units at fixed spawn points.
 * OnUpdateFourFPS keeps a randomly re-chosen target number of extra units. When the yard is below
 * that target and the spawn timer has run out, it picks one eligible template that has no unit in
 * the yard yet and creates it as staff at one of four entrances. The target and both timers live
 * on the sub-controller, so they carry over between calls.
 */
using Miraren.AdorableGarden.Model;
using System.Collections.Generic;
using System.Linq;

namespace Miraren.AdorableGarden.AI
{
    public static class UnitsYardAISubControllerExt
    {
        public static void FirstUpdate(UnitsYardAISubController subController, YardLogicContext context)
        {
            context.Ai.CreateNewAvatar("AvatarYouUnitTemplate", "PlacementAvatarSpawn01");
            context.Ai.CreateNewAvatar("AvatarPartnerUnitTemplate", "PlacementAvatarSpawn02");
        }

        public static void OnUpdateFourFPS(UnitsYardAISubController subController, YardLogicContext context, float deltaTime)
        {
            // The target is re-rolled between 4 and 8 and then held for 40 to 60 seconds before
            // the next roll.
            subController.secTillNextTgtNumVisitorsUpdate -= deltaTime;
            if (subController.secTillNextTgtNumVisitorsUpdate <= 0)
            {
                subController.tgtNumVisitors = context.Game.rng.Range(4, 8);
                subController.secTillNextTgtNumVisitorsUpdate = context.Game.rng.Range(40f, 60f);
            }

            // The spawn timer keeps counting down even while the yard is full, so the first tick
            // after a unit leaves can spawn at once.
            subController.nextVisitorSpawn -= deltaTime;
            // Two units are left out of the count, matching the two avatars created in
            // FirstUpdate; for example, 7 units and a target of 5 gives 5 >= 5, so nothing spawns.
            if (context.Game.unitsManager.GetNumUnits() - 2 >= subController.tgtNumVisitors)
            {
                return;
            }

            if (subController.nextVisitorSpawn > 0)
            {
                return;
            }

            subController.eligibleVisitors.Clear();
            context.Game.GetEligibleGardeners(subController.eligibleVisitors);
            // An empty list returns without resetting the spawn timer, so the list is fetched
            // again on every later tick.
            if (subController.eligibleVisitors.Count <= 0)
            {
                return;
            }

            Dictionary<string, float> eligibleUnitIdToWeight = new Dictionary<string, float>();

            float totalWeight = 0;
            HashSet<string> unlockedUnitIds = new HashSet<string>();
            foreach (string templateId in context.Game.unitsManager.units.Values.Select((unit) => { return unit.templateId; }))
            {
                if (!unlockedUnitIds.Contains(templateId))
                {
                    unlockedUnitIds.Add(templateId);
                }
            }

            foreach (string eligibleUnitId in subController.eligibleVisitors)
            {
                if (!eligibleUnitIdToWeight.ContainsKey(eligibleUnitId))
                {
                    float weight = 0;
                    // Templates that already have a unit in the yard get weight 0 and are dropped;
                    // every other eligible template weighs 1, so the draw is uniform, and a
                    // repeated id is counted once.
                    weight = unlockedUnitIds.Contains(eligibleUnitId) ? 0 : 1;
                    if (weight > 0)
                    {
                        eligibleUnitIdToWeight.Add(eligibleUnitId, weight);
                        totalWeight += weight;
                    }
                }
            }

            if (totalWeight > 0)
            {
                // Roulette pick: with three candidates the total is 3, and an outcome of 1.5
                // leaves 0.5 after the first and -0.5 after the second, so the second is chosen.
                float outcome = context.Game.rng.Range(0f, totalWeight);
                string chosenUnitId = null;
                foreach (KeyValuePair<string, float> templateIdWeightPair in eligibleUnitIdToWeight)
                {
                    outcome -= templateIdWeightPair.Value;
                    if (outcome <= 0)
                    {
                        chosenUnitId = templateIdWeightPair.Key;
                        break;
                    }
                }

                string visitorSpawnPlacementId = null;
                // Four equal bands of the 0 to 4 range map to the four entrance placements.
                outcome = context.Game.rng.Range(0f, 4f);
                if (outcome < 1)
                {
                    visitorSpawnPlacementId = "PlacementEntranceLeft01";
                }
                else if (outcome < 2)
                {
                    visitorSpawnPlacementId = "PlacementEntranceLeft02";
                }
                else if (outcome < 3)
                {
                    visitorSpawnPlacementId = "PlacementEntranceRight01";
                }
                else
                {
                    visitorSpawnPlacementId = "PlacementEntranceRight02";
                }

                context.Ai.CreateNewStaff(chosenUnitId, visitorSpawnPlacementId, null);
            }

            // This line is reached whenever a pick was attempted, even if every template was
            // already present, so the next try waits 1 to 4 seconds.
            subController.nextVisitorSpawn = context.Game.rng.Range(1f, 4f);
        }
    }
}
