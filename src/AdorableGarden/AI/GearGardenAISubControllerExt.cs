/*
 * Handles three gear actions on the game's gear manager: feeding equipment into a gear for XP,
 * crafting a gear from a blueprint plus its recipe ingredients, and picking those ingredients
 * automatically. LvlUpGear and CraftBlueprint log details through SkyDebug where they give them
 * and throw a UnityException on bad input. Each does all of its checks before any gear is created,
 * levelled or removed. FindFeedersForBlueprint returns gids in recipe order, the same order
 * CraftBlueprint checks its feeders in, so its result lines up with CraftBlueprint's input slot by
 * slot.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Analytics;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public static class GearGardenAISubControllerExt
    {
        /// <summary>
        /// Sums the XP value of every feeder and asks the target's template how many levels, and
        /// how much leftover XP, that total buys. It then applies the result and removes all
        /// feeders. Missing gears, duplicates, the target listed as its own feeder, and equipped
        /// feeders all throw before LevelUpGear is called, so a rejected request levels nothing and
        /// removes nothing.
        /// </summary>
        public static void LvlUpGear(GearGardenAISubController controller, GardenLogicContext context, long targetGid, List<long> feederGids)
        {
            Gear targetGear = context.Game.gearManager.GetGear(targetGid);
            if (targetGear == null)
            {
                SkyDebug.Log("[GearGardenAISubControllerExt].LvlGear Failed to find gear with targetGid: " + targetGid);
                throw new UnityException("[GearGardenAISubControllerExt].LvlGear Failed to find gear. See Logs for Details");
            }

            GearTemplate gearTemplate = GearTemplate.GetById(targetGear.templateId);
            // A gear already at max level can't be fed; this throws before any feeder is looked
            // at.
            if (gearTemplate.IsAtMaxLvl(targetGear.lvl))
            {
                throw new UnityException("[GearGardenAISubControllerExt].LvlGear Gear is already at max lvl");
            }

            // Gids seen so far, used to reject a feeder listed twice.
            List<long> handledGids = new List<long>();
            IdleNum xpToAdd = IdleNum.zero;
            foreach (long feederGid in feederGids)
            {
                if (handledGids.Contains(feederGid))
                {
                    SkyDebug.Log($"[GearGardenAISubControllerExt].LvlGear Expected Each FeederId to be unique: {feederGid}");
                    throw new UnityException("[GearGardenAISubControllerExt].LvlGear Duplicate FeederGid found. See Logs for Details");
                }
                handledGids.Add(feederGid);

                // Feeders are looked up as Equipment, so both gears and blueprints can be fed.
                Equipment feddEquipment = context.Game.gearManager.GetEquipment(feederGid);
                if (feddEquipment == null)
                {
                    SkyDebug.Log("[GearGardenAISubControllerExt].LvlGear Failed to find gear with feederGid: " + feederGid);
                    throw new UnityException("[GearGardenAISubControllerExt].LvlGear Failed to feeder gear. See Logs for Details");
                }

                // This check runs after the lookup, so a target gid passed as a feeder fails here
                // rather than as a missing feeder.
                if (feederGid == targetGid)
                {
                    SkyDebug.Log("[GearGardenAISubControllerExt].LvlGear feederGid == targetGid: " + feederGid + " == " + targetGid);
                    throw new UnityException("[GearGardenAISubControllerExt].LvlGear feederGid == targetGid");
                }

                if (context.Game.IsGearEquipped(feederGid))
                {
                    SkyDebug.Log("[GearGardenAISubControllerExt].LvlGear Feeder Gear is equipped feederGid: " + feederGid);
                    throw new UnityException("[GearGardenAISubControllerExt].LvlGear  Feeder Gear is equipped feederGid. See logs for details");
                }

                //XP from this feeder gear
                GearTemplate itemGearTemplate = GearTemplate.GetById(feddEquipment.templateId);
                IdleNum distilledXpValue = IdleNum.zero;
                // A gear is worth XP based on its level and current XP, while a blueprint is worth
                // a fixed template value. Any other Equipment type adds zero.
                if (feddEquipment is Gear)
                {
                    Gear equ = (Gear)feddEquipment;
                    distilledXpValue = itemGearTemplate.GetGearXpValue(equ.lvl, equ.xp);
                }
                else if (feddEquipment is Blueprint)
                {
                    distilledXpValue = itemGearTemplate.GetBlueprintXpValue();
                }

                xpToAdd += distilledXpValue;
            }

            // CalcLvlUpResult writes back through the refs how many levels xpToAdd buys from the
            // target's current lvl and xp, and the XP left over.
            int lvlUps = 0;
            IdleNum overflow = default(IdleNum);
            gearTemplate.CalcLvlUpResult(targetGear.lvl, targetGear.xp, xpToAdd, ref lvlUps, ref overflow);
            if (gearTemplate.IsAtMaxLvl(targetGear.lvl))
            {
                overflow = IdleNum.zero;
            }

            // The level-up is applied first; the feeders are removed only after it.
            context.Game.LevelUpGear(targetGid, lvlUps, overflow);
            context.Game.RemoveEquipementByIds(feederGids);
        }

        /// <summary>
        /// Turns a blueprint into a new gear by consuming one owned gear per recipe slot.
        /// feederGids must match the recipe position by position: for recipe [A, B], feederGids[0]
        /// must be a gear of template A and feederGids[1] a gear of template B, and swapping them
        /// throws. Returns the created gear after the blueprint and feeders are removed, the craft
        /// is logged to analytics, and ModelEventBlueprintCrafted is raised.
        /// </summary>
        public static Gear CraftBlueprint(GearGardenAISubController controller, GardenLogicContext context, long blueprintGid, List<long> feederGids)
        {
            Blueprint blueprint = context.Game.gearManager.GetBlueprint(blueprintGid);
            if (blueprint == null)
            {
                SkyDebug.Log("[GearGardenAISubControllerExt].CraftBlueprint Failed to find blueprint  with targetGid: " + blueprintGid);
                throw new UnityException("[GearGardenAISubControllerExt].CraftBlueprint Failed to find blueprint. See Logs for Details");
            }

            GearTemplate gearTemplate = GearTemplate.GetById(blueprint.templateId);
            if (gearTemplate == null)
            {
                SkyDebug.Log("[GearGardenAISubControllerExt].CraftBlueprint Failed to find gearTemplate  with templateId: " + blueprint.templateId);
                throw new UnityException("[GearGardenAISubControllerExt].CraftBlueprint Failed to find gearTemplate. See Logs for Details");
            }

            // Rejecting an empty recipe also keeps the count check below from accepting an empty
            // feeder list.
            if (gearTemplate.recipe == null || gearTemplate.recipe.Length == 0)
            {
                SkyDebug.Log("[GearGardenAISubControllerExt].CraftBlueprint Failed blueprint has no recipe: " + blueprint.templateId);
                throw new UnityException("[GearGardenAISubControllerExt].CraftBlueprint Invalid blueprint. See Logs for Details");
            }

            if (gearTemplate.recipe.Length != feederGids.Count)
            {
                SkyDebug.Log($"[GearGardenAISubControllerExt].CraftBlueprint Expected FeederGids Length: {feederGids.Count} == recipe.length {gearTemplate.recipe.Length} ");
                throw new UnityException("[GearGardenAISubControllerExt].CraftBlueprint Recipe Feeder Mismatch. See Logs for Details");
            }

            //Check all the feeders can be consumed.
            List<long> handledGids = new List<long>();
            for (int i = 0; i < feederGids.Count; ++i)
            {
                if (handledGids.Contains(feederGids[i]))
                {
                    SkyDebug.Log($"[GearGardenAISubControllerExt].CraftBlueprint Expected Each FeederId to be unique: {feederGids[i]}");
                    throw new UnityException("[GearGardenAISubControllerExt].CraftBlueprint Duplicate FeederGid found. See Logs for Details");
                }
                handledGids.Add(feederGids[i]);

                // Ingredients are fetched with GetGear, and a gid it can't resolve throws.
                Gear gear = context.Game.gearManager.GetGear(feederGids[i]);
                if (gear == null)
                {
                    SkyDebug.Log($"[GearGardenAISubControllerExt].CraftBlueprint Expected item index: {i} not found with gid {feederGids[i]} is it a gear?");
                    throw new UnityException("[GearGardenAISubControllerExt].CraftBlueprint Failed to find feeder gear. See Logs for Details");
                }

                if (context.Game.IsGearEquipped(feederGids[i]))
                {
                    SkyDebug.Log($"[GearGardenAISubControllerExt].CraftBlueprint Gear is equipped: {feederGids[i]}");
                    throw new UnityException("[GearGardenAISubControllerExt].CraftBlueprint Gear is equipped. See Logs for Details");
                }

                // Position matters: the gear's template must equal the recipe entry at the same
                // index.
                if (gear.templateId != gearTemplate.recipe[i])
                {
                    SkyDebug.Log($"[GearGardenAISubControllerExt].CraftBlueprint Expected item index: {i} to be {gearTemplate.recipe[i]} but is {gear.templateId}");
                    throw new UnityException("[GearGardenAISubControllerExt].CraftBlueprint Feeder gear mismatch. See Logs for Details");
                }
            }

            //Create a Gear
            Gear newGear = context.Game.CreateNewGear(blueprint.templateId);

            //Consume all the feeders.
            handledGids.Add(blueprintGid);
            // handledGids now holds every feeder plus the blueprint, so a single call consumes
            // them all. The new gear was created before this call and is not in the list.
            context.Game.RemoveEquipementByIds(handledGids);
            // Records the blueprint's template id, or an empty string when it is null, along with
            // the new gear's level.
            SkyAnalyticsSubManager.LogCustomEvent("OutfitCraft",
                new System.Collections.Generic.KeyValuePair<string, object>("outfitId", blueprint.templateId ?? ""),
                new System.Collections.Generic.KeyValuePair<string, object>("level", newGear.lvl)
                );

            // With no subscriber, the null-conditional call skips the Invoke, and the pooled event
            // data isn't fetched either.
            context.Game.ModelEventBlueprintCrafted?.Invoke(EventDataPool.instance.GetModelEventBlueprintCraftedData(blueprintGid, newGear.gid));

            return newGear;
        }

        /// <summary>
        /// For each recipe slot in order, picks the lowest-value free gear of that slot's template,
        /// which keeps the more valuable copies. The result has one gid per recipe entry, and a
        /// slot with no unequipped, not-yet-picked gear gets -1. For example, recipe [A, A] with
        /// unequipped A gears worth 50, 10 and 30 yields the 10 gear and then the 30 gear.
        /// </summary>
        public static long[] FindFeedersForBlueprint(GearGardenAISubController controller, GardenLogicContext context, long blueprintGid)
        {
            Blueprint blueprint = context.Game.gearManager.GetBlueprint(blueprintGid);
            if (blueprint == null)
            {
                SkyDebug.Log("[GearGardenAISubControllerExt].FindFeedersForBlueprint Failed to find blueprint  with targetGid: " + blueprintGid);
                throw new UnityException("[GearGardenAISubControllerExt].FindFeedersForBlueprint Failed to find blueprint. See Logs for Details");
            }

            GearTemplate blueprintGearTemplate = GearTemplate.GetById(blueprint.templateId);
            if (blueprintGearTemplate == null)
            {
                SkyDebug.Log("[GearGardenAISubControllerExt].FindFeedersForBlueprint Failed to find gearTemplate  with templateId: " + blueprint.templateId);
                throw new UnityException("[GearGardenAISubControllerExt].FindFeedersForBlueprint Failed to find gearTemplate. See Logs for Details");
            }

            if (blueprintGearTemplate.recipe == null || blueprintGearTemplate.recipe.Length == 0)
            {
                SkyDebug.Log("[GearGardenAISubControllerExt].FindFeedersForBlueprint Failed blueprint has no recipe: " + blueprint.templateId);
                throw new UnityException("[GearGardenAISubControllerExt].FindFeedersForBlueprint Invalid blueprint. See Logs for Details");
            }

            List<long> feedersForBlueprint = new List<long>();

            for (int i = 0; i < blueprintGearTemplate.recipe.Length; ++i)
            {
                string recipeItemId = blueprintGearTemplate.recipe[i];
                GearTemplate feederGearTemplate = GearTemplate.GetById(recipeItemId);
                if (feederGearTemplate == null)
                {
                    SkyDebug.Log("[GearGardenAISubControllerExt].FindFeedersForBlueprint Could not find recipe item: " + recipeItemId);
                    throw new UnityException("[GearGardenAISubControllerExt].FindFeedersForBlueprint Could not find recipe. See Logs for Details");
                }

                List<long> gearsByTemplateId = context.Game.gearManager.GetGearsByTemplateId(recipeItemId);
                // Sorts ascending by XP value, using the sign of the IdleNum difference converted
                // to double. Each comparison fetches both gears again by gid.
                gearsByTemplateId.Sort((gid1, gid2) => {
                    Gear gear1 = context.Game.gearManager.GetGear(gid1);
                    Gear gear2 = context.Game.gearManager.GetGear(gid2);
                    IdleNum value1 = feederGearTemplate.GetGearXpValue(gear1.lvl, gear1.xp);
                    IdleNum value2 = feederGearTemplate.GetGearXpValue(gear2.lvl, gear2.xp);

                    IdleNum diff = value1 - value2;
                    if ((double)diff < 0)
                    {
                        return -1;
                    }
                    if ((double)diff > 0)
                    {
                        return 1;
                    }
                    return 0;
                });

                long foundFeeder = -1;
                foreach (long gearGid in gearsByTemplateId)
                {
                    //Not already selected and not equipped.
                    if (!feedersForBlueprint.Contains(gearGid) && !context.Game.IsGearEquipped(gearGid))
                    {
                        foundFeeder = gearGid;
                        break;
                    }
                }

                // Added even when it is -1, so the array stays aligned with the recipe indices.
                feedersForBlueprint.Add(foundFeeder);
            }

            return feedersForBlueprint.ToArray();
        }
    }
}
