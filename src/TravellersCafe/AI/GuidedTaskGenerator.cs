/*
 * Chooses the next guided task to show the player, either from a fixed ordered list in the game
 * settings or by generating candidates from the current game state. GenerateGuidedTask first
 * returns a copy of the first configured task whose uid is not yet in the completed set. Once all
 * of those are done, it asks the hire-staff, decor-set, story and unlock-room generators for a
 * candidate each, along with star requirements. It then picks one by comparing those requirements
 * with the player's current stars. The other generators share a per-SpecType cache of
 * resource-plus-perk totals, which is cleared at the start of several generators.
 */
using System.Collections.Generic;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.Util;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    // Generator for coming up with the next "Guided Task" for the player
    public class GuidedTaskGenerator
    {
        /// <summary>
        /// Game state that every generator reads; it is set in Initialize and is not replaced
        /// anywhere else.
        /// </summary>
        private CoreGame game_;
        /// <summary>
        /// Memo of resource count plus perk value for each SpecType, filled lazily by
        /// GetPerkAndResourceValue. An entry stays until the next clear, so totals can lag behind
        /// game changes made between clears.
        /// </summary>
        private Dictionary<SpecType, SkyNum> cachedValue_ = new Dictionary<SpecType, SkyNum>();

        public GuidedTaskGenerator(CoreGame game)
        {
            // Routes through Initialize so that construction and re-initialization both rebind the
            // game and empty the cache.
            Initialize(game);
        }

        public void Initialize(CoreGame game)
        {
            // Entries cached for a previous game instance would be wrong, so the cache is cleared
            // right after rebinding.
            game_ = game;
            ClearPerkAndResourceValues();
        }

        private void ClearPerkAndResourceValues()
        {
            // Called at the start of the decor-set and build-decor generators so that their
            // affordability checks see current totals.
            cachedValue_.Clear();
        }

        /// <summary>
        /// Returns the cached total for specType, computing and storing it on first request. It
        /// sums game_.GetResourceCount and game_.CountPerkValue, for example 40 held plus 10 from
        /// perks gives 50.
        /// </summary>
        private SkyNum GetPerkAndResourceValue(SpecType specType)
        {
            if (!cachedValue_.ContainsKey(specType))
            {
                var value = game_.GetResourceCount(specType) + game_.CountPerkValue(specType);
                cachedValue_.Add(specType, value);
            }

            return cachedValue_[specType];
        }

        /// <summary>
        /// Local affordability test used by the build-decor generators. It compares the cached
        /// total with the chest's dropCount, inclusive, so holding exactly 50 against a requirement
        /// of 50 passes.
        /// </summary>
        private bool IsHaveEnough(LootData.Chest chest)
        {
            // Variety is never counted as affordable and is never looked up in the cache.
            if (chest.specType == SpecType.Variety)
            {
                return false;
            }
            
            return GetPerkAndResourceValue(chest.specType) >= chest.dropCount;
        }

        /// <summary>
        /// Returns the next task to suggest, or null when no configured task is pending and no
        /// generator finds a candidate.
        /// </summary>
        public GuidedTask GenerateGuidedTask()
        {
            // The settings list is walked in array order, so its ordering decides which configured
            // task comes first.
            var templateSettings = CoreGameSettings.GetSettings();
            
            // In the order of which we should return, return the first one not completed
            for (int i = 0; i < templateSettings.guidedTasks.Length; ++i)
            {
                if (!game_.questManager.completedTasks.Contains(templateSettings.guidedTasks[i].uid))
                {
                    var task = templateSettings.guidedTasks[i];
                    // A serialize-then-deserialize round trip gives a fresh GuidedTask object.
                    // Setting maxProgress below then changes that object, not the entry held in
                    // the settings.
                    var jsonString = FullSerializerUtil.Serialize(task);
                    var taskClone = FullSerializerUtil.Deserialize<GuidedTask>(jsonString);
                    if (taskClone is GuidedTaskCompleteDecorSet)
                    {
                        var decorSetTask = taskClone as GuidedTaskCompleteDecorSet;
                        var decorSetData = DecorSetData.GetDecorSetDataById(decorSetTask.decorSetId);
                        var decorSetItems = decorSetData.GetDecorSetItems();
                        // A decor-set task's progress target is the number of items in its set, so
                        // three items give maxProgress 3.
                        taskClone.maxProgress = decorSetItems.Length;
                    }
                    return taskClone;
                }
            }

            // Current stars come from perk value only, rounded to an int, and are used only for
            // the story and unlock-room shortcuts below.
            var currentStarsCount = game_.CountPerkValue(SpecType.Stars).RoundToInt();
            // DecySetComplete will always suggest the complete set (except room unlock, which will re-suggest after completion)
            // HireStaff has options to go to the lowest (and cost) staff need to hire
            // UnlockRoom (if have enough stars) should show quick
            
            // Generate each type of guided task
            GenerateGuidedTaskHireStaff(out GuidedTask hireStaff, out int hireStarsReq);
            // Each generator reports int.MaxValue as its requirement when it finds nothing. Such a
            // candidate can never win the strict less-than comparisons below.
            GenerateGuidedTaskDecorSet(out GuidedTask decorSet, out int nextStarsReq, out int maxStarsReq);
            GenerateGuidedTaskStory(out GuidedTask story, out int storyStarsReq);
            GenerateGuidedTaskUnlockRoom(out GuidedTask unlockRoom, out int unlockRoomStarReq);

            // Hire staff is the default. If it is null and nothing else wins, the method returns
            // null.
            var nextTask = hireStaff;
            var nextStars = hireStarsReq;

            // A story whose highest star requirement is already met takes priority over every
            // other candidate.
            if (story != null && storyStarsReq <= currentStarsCount)
            {
                nextTask = story;
                nextStars = storyStarsReq;
            }
            else if (unlockRoom != null && unlockRoomStarReq <= currentStarsCount)
            {
                nextTask = unlockRoom;
                nextStars = unlockRoomStarReq;
            }
            else
            { 
                // With nothing affordable, the candidate with the smallest requirement wins. The
                // decor set is compared by the star requirement of its last item, and ties keep
                // the earlier candidate because the comparisons are strict.
                if (maxStarsReq < nextStars)
                {
                    nextTask = decorSet;
                    nextStars = maxStarsReq;
                }
                if (storyStarsReq < nextStars)
                {
                    nextTask = story;
                    nextStars = storyStarsReq;
                }
                if (unlockRoomStarReq < nextStars)
                {
                    nextTask = unlockRoom;
                    nextStars = unlockRoomStarReq;
                }
                // Trace: hire staff needs 1500, decor set maxStarsReq is 2000, and story and room
                // are int.MaxValue, so hire staff leads at 1500. Since 1500 > 1000 and the set's
                // nextStarsReq of 1200 is positive and no more than 1500, the decor set is chosen
                // with 1200.
                if (nextTask is GuidedTaskHireStaff && nextStars > 1000 && nextStarsReq > 0 && nextStarsReq <= nextStars)
                {
                    nextTask = decorSet;
                    nextStars = nextStarsReq;
                }
            }
            

            return nextTask;
        }

        /// <summary>
        /// Parameterless variant of the room search: same filters and lowest-star choice, but the
        /// task carries a null reward and no star requirement is reported.
        /// </summary>
        protected GuidedTask GenerateGuidedTaskUnlockRoom()
        {
            var templateSettings = CoreGameSettings.GetSettings();

            var roomIds = CoreGameExtension.GetRoomIds();
            string roomTemplateIdToUnlock = null;
            int starsToUnlock = int.MaxValue;
            for (int i = 0; i < roomIds.Count; ++i)
            {
                var roomId = roomIds[i];
                if (game_.IsRoomUnlocked(roomId))
                {
                    continue;
                }

                var roomData = RoomData.GetRoomByTemplateId(roomId);
                // Only rooms gated by a Stars requirement are considered; rooms with no
                // requirement or another spec type are skipped.
                if (roomData.unlockRequirement == null || roomData.unlockRequirement.specType != SpecType.Stars)
                {
                    continue;
                }

                // Affordability here goes through the game's own IsHaveEnough, not this class's
                // cached version.
                if (!game_.IsHaveEnough(roomData.unlockRequirement))
                {
                    continue;
                }

                // Strict comparison keeps the first room found among rooms with equal rounded star
                // costs.
                if (starsToUnlock > roomData.unlockRequirement.dropCount.RoundToInt())
                {
                    roomTemplateIdToUnlock = roomData.templateId;
                    starsToUnlock = roomData.unlockRequirement.dropCount.RoundToInt();
                }
            }

            if (roomTemplateIdToUnlock == null)
            {
                return null;
            }
            return new GuidedTaskUnlockRoom(roomTemplateIdToUnlock, null);
        }

        /// <summary>
        /// Picks the locked recipe whose requirements the game reports as met and whose star
        /// requirement is lowest, with ties kept by the first recipe enumerated. The returned task
        /// carries a null reward.
        /// </summary>
        protected GuidedTask GenerateGuidedTaskUnlockRecipe()
        {
            var recipeTemplates = CafeRecipeData.GetAllRecipes();
            string recipeTemplateIdToUnlock = null;
            int starsToUnlock = int.MaxValue;
            string reason = null;
            foreach (var recipe in recipeTemplates)
            {
                if (game_.IsRecipeUnlocked(recipe.templateId))
                {
                    continue;
                }

                // The reason string is filled by the game call but not used here.
                if (!game_.IsRecipeUnlockRequirementsMet(recipe.templateId, out reason))
                {
                    continue;
                }

                // Recipes without a Stars entry count as 0 and so win over any recipe that needs
                // stars.
                var recipeStarRequired = GetStarsRequired(recipe.requirements);
                if (starsToUnlock > recipeStarRequired)
                {
                    starsToUnlock = recipeStarRequired;
                    recipeTemplateIdToUnlock = recipe.templateId;
                }
            }

            if (recipeTemplateIdToUnlock == null)
            {
                return null;
            }
            return new GuidedTaskUnlockRecipe(recipeTemplateIdToUnlock, null);
        }

        /// <summary>
        /// Scans staff template ids in settings order and picks the unhired staff with the lowest
        /// star requirement whose other requirements allow hiring. It reports that requirement
        /// through starsReq.
        /// </summary>
        protected void GenerateGuidedTaskHireStaff(out GuidedTask task, out int starsReq)
        {
            var templateSettings = CoreGameSettings.GetSettings();
            var templateStaffIds = templateSettings.staffTemplateIds;
            string staffTemplateIdToUnlock = null;
            int starsToUnlock = int.MaxValue;
            int orderUnlocked = -1;
            for (int i = 0; i < templateStaffIds.Length; ++i)
            {
                var staffTemplateId = templateStaffIds[i];
                var unitTemplate = UnitData.GetUnitById(staffTemplateId) as StaffUnitData;
                
                // Staff already present in the staff manager are skipped.
                if (game_.staffManager.Get(staffTemplateId) != null)
                {
                    continue;
                }
                
                // Staff with no unlock requirements are never suggested.
                if (unitTemplate.unlockRequirements == null)
                {
                    continue;
                }

                bool canUnlock = true;
                int starsRequired = 0;
                foreach (var unlockRequirement in unitTemplate.unlockRequirements)
                {
                    // ResourceSource requirements must be satisfied now. Stars are only recorded,
                    // not checked against the player's total. Any other spec type rules the staff
                    // member out.
                    if (unlockRequirement.specType == SpecType.ResourceSource)
                    {
                        canUnlock = canUnlock && game_.IsHaveEnough(unlockRequirement);
                    }
                    else if (unlockRequirement.specType == SpecType.Stars)
                    {
                        // If several Stars entries exist, the last one overwrites the earlier
                        // ones. With no Stars entry, the requirement stays 0.
                        starsRequired = unlockRequirement.dropCount.RoundToInt();
                    }
                    else
                    {
                        canUnlock = false;
                    }
                }
                
                // Strict comparison means that, among equal star requirements, the earliest index
                // in staffTemplateIds wins.
                if (canUnlock && starsRequired < starsToUnlock)
                {
                    starsToUnlock = starsRequired;
                    staffTemplateIdToUnlock = unitTemplate.templateId;
                    orderUnlocked = i;
                }
            }

            if (staffTemplateIdToUnlock == null)
            {
                // int.MaxValue marks "no candidate" for GenerateGuidedTask's comparisons.
                task = null;
                starsReq = int.MaxValue;
                return;
            }
            
            // The hire will choose the cheapest one first by default
            int sparkReward = 1000 + orderUnlocked * 100;
            starsReq = starsToUnlock;
            task = new GuidedTaskHireStaff(staffTemplateIdToUnlock, LootData.Chest.ChestAcorn(sparkReward));
        }

        /// <summary>
        /// Builds a task for the story manager's next story, if there is one. starsReq is set to
        /// the largest star requirement among the story's unlock requirements.
        /// </summary>
        protected void GenerateGuidedTaskStory(out GuidedTask task, out int starsReq)
        {
            task = null;
            starsReq = int.MaxValue;
            // A missing next id, or one that maps to no story data, leaves task null and starsReq
            // at int.MaxValue.
            if (string.IsNullOrEmpty(game_.storyManager.nextStoryId))
            {
                return;
            }

            var nextStoryData = StoryData.GetStoryById(game_.storyManager.nextStoryId);
            if (nextStoryData == null)
            {
                return;
            }

            int highestStarRequirement = 0;
            if (nextStoryData.unlockReq != null)
            {
                foreach (var unlockReq in nextStoryData.unlockReq)
                {
                    var starReq = 0;
                    // Stars requirements use their rounded count. Decor requirements use that
                    // decor's unlock star requirement, truncated to int. Any other spec type
                    // counts as 0.
                    if (unlockReq.specType == SpecType.Stars)
                    {
                        starReq = unlockReq.dropCount.RoundToInt();
                    }
                    else if (unlockReq.specType == SpecType.Decor)
                    {
                        starReq = (int)DecorData.GetDecorById(unlockReq.dropType).GetDecorUnlockStarsRequired();
                    }

                    if (starReq >= highestStarRequirement)
                    {
                        highestStarRequirement = starReq;
                    }
                }
            }

            // starsReq is still int.MaxValue here, so this comparison holds for any int value. A
            // found story therefore always yields a task with a fixed reward of 3 gems.
            if (highestStarRequirement <= starsReq)
            {
                starsReq = highestStarRequirement;
                task = new GuidedTaskStory(game_.storyManager.nextStoryId, LootData.Chest.ChestGems(3));
            }
        }

        /// <summary>
        /// Out-parameter form of the room search used by GenerateGuidedTask. It chooses the locked,
        /// star-gated, currently affordable room with the lowest star cost, and it adds a reward.
        /// </summary>
        protected void GenerateGuidedTaskUnlockRoom(out GuidedTask task, out int starsReq)
        {
            // Defaults mean "no room": a null task and int.MaxValue.
            task = null;
            starsReq = int.MaxValue;
            
            var templateSettings = CoreGameSettings.GetSettings();

            var roomIds = CoreGameExtension.GetRoomIds();
            string roomTemplateIdToUnlock = null;
            int starsToUnlock = int.MaxValue;
            for (int i = 0; i < roomIds.Count; ++i)
            {
                var roomId = roomIds[i];
                // Already unlocked rooms are never suggested again.
                if (game_.IsRoomUnlocked(roomId))
                {
                    continue;
                }

                var roomData = RoomData.GetRoomByTemplateId(roomId);
                // Only requirements of spec type Stars qualify a room.
                if (roomData.unlockRequirement == null || roomData.unlockRequirement.specType != SpecType.Stars)
                {
                    continue;
                }

                // Rooms the game reports as not yet affordable are skipped, so any room returned
                // can be unlocked now.
                if (!game_.IsHaveEnough(roomData.unlockRequirement))
                {
                    continue;
                }

                // Keeps the cheapest qualifying room by rounded star cost; ties keep the first
                // room in GetRoomIds order.
                if (starsToUnlock > roomData.unlockRequirement.dropCount.RoundToInt())
                {
                    roomTemplateIdToUnlock = roomData.templateId;
                    starsToUnlock = roomData.unlockRequirement.dropCount.RoundToInt();
                }
            }

            if (roomTemplateIdToUnlock == null)
            {
                return;
            }
            
            // The acorn reward is twice the star cost, rounded, so a 45-star room gives 90.
            int sparkReward = Mathf.RoundToInt(starsToUnlock * 2f);
            task = new GuidedTaskUnlockRoom(roomTemplateIdToUnlock, LootData.Chest.ChestAcorn(sparkReward));
            starsReq = starsToUnlock;
        }

        /// <summary>
        /// Finds the unclaimed decor set across all unlocked rooms whose last item needs the fewest
        /// stars. maxStarsReq reports that value, and nextStarsReq reports the lowest star
        /// requirement among the set's items still locked.
        /// </summary>
        public void GenerateGuidedTaskDecorSet(out GuidedTask task, out int nextStarsReq, out int maxStarsReq)
        {
            ClearPerkAndResourceValues();

            var unlockedRoomIds = CoreGameExtension.GetUnlockedRoomIds(game_);
            DecorSetData decorSetTemplate = null;
            // Both outputs start at int.MaxValue and stay there when no set qualifies.
            // nextStarsReq also stays there when every item in the chosen set is already unlocked.
            nextStarsReq = int.MaxValue;
            maxStarsReq = int.MaxValue;
            foreach (var roomId in unlockedRoomIds)
            {
                var decorSets = DecorSetData.GetDecorSetDataByRoom(roomId);
                // Rooms with no decor set data are skipped instead of failing.
                if (decorSets == null)
                {
                    continue;
                }
                
                foreach (var decorSet in decorSets)
                {
                    // A set is excluded if it is already claimed or if its guided task uid is
                    // already in the completed list.
                    if (game_.IsDecorSetClaimed(decorSet.templateId) || game_.questManager.completedTasks.Contains(GuidedTaskCompleteDecorSet.GetUid(decorSet.templateId)))
                    {
                        continue;
                    }

                    // Strict comparison keeps the first set found when last-item star requirements
                    // tie.
                    if (decorSet.GetLastDecorStarRequired().RoundToInt() < maxStarsReq)
                    {
                        decorSetTemplate = decorSet;
                        maxStarsReq = decorSet.GetLastDecorStarRequired().RoundToInt();
                    }
                }
            }

            if (decorSetTemplate == null)
            {
                task = null;
                return;
            }

            var decorSetItems = decorSetTemplate.GetDecorSetItems();
            foreach (var decorSetItem in decorSetItems)
            {
                // Items already unlocked, or with no decor data, do not affect nextStarsReq.
                if (game_.IsDecorUnlocked(decorSetItem.decorId))
                {
                    continue;
                }

                var decorData = DecorData.GetDecorById(decorSetItem.decorId);
                if (decorData == null)
                {
                    continue;
                }
                
                var decorStarsReq = decorData.GetDecorUnlockStarsRequired();
                if (decorStarsReq < nextStarsReq)
                {
                    // The requirement is compared as returned but stored truncated to int, so
                    // 120.7 stars would be stored as 120.
                    nextStarsReq = (int)decorStarsReq;
                }
            }

            task = new GuidedTaskCompleteDecorSet(decorSetTemplate.templateId, decorSetTemplate.reward);
            // Progress target equals the item count, as in the configured-task branch of
            // GenerateGuidedTask.
            task.maxProgress = decorSetTemplate.GetDecorSetItems().Length;
        }
        
        /// <summary>
        /// Searches every decor option in every slot of every unlocked room for one the player
        /// could build with the lowest star requirement. That requirement is reported through
        /// starsReq.
        /// </summary>
        public void GenerateGuidedTaskBuildDecor(out GuidedTask task, out int starsReq)
        {
            ClearPerkAndResourceValues();
            
            var unlockedRoomIds = CoreGameExtension.GetUnlockedRoomIds(game_);
            string decorSlotTemplateId = null;
            string decorTemplateId = null;
            int starsToUnlock = int.MaxValue;
            foreach (var roomId in unlockedRoomIds)
            {
                var roomTemplate = RoomData.GetRoomByTemplateId(roomId);
                var decorSlotIds = roomTemplate.decorSlotTemplateIds;

                foreach (var decorSlotId in decorSlotIds)
                {
                    var decorSlotTemplate = DecorSlotData.GetDecorSlotByTemplateId(decorSlotId);
                    var slotDecorTemplateIds = decorSlotTemplate.decorTemplateIds;

                    var decorSlotInstance = game_.GetDecorSlot(decorSlotId);

                    foreach (var decorTemplateIdInstance in slotDecorTemplateIds)
                    {
                        // Options in slots that are not upgradeable are skipped.
                        if (!decorSlotTemplate.isUpgradeable)
                        {
                            continue;
                        }

                        // Options this slot has already unlocked are skipped.
                        if (decorSlotInstance.IsUnlocked(decorTemplateIdInstance))
                        {
                            continue;
                        }

                        var decorTemplateInstance = DecorData.GetDecorById(decorTemplateIdInstance);
                        // Decor not marked for the player is never suggested.
                        if (!decorTemplateInstance.isForPlayer)
                        {
                            continue;
                        }

                        bool valid = true;
                        int star = 0;
                        // Check the requirements
                        if (decorTemplateInstance.requirements != null)
                        {
                            // The loop stops early once a requirement fails.
                            for (int i = 0; i < decorTemplateInstance.requirements.Length && valid; ++i)
                            {
                                var requirement = decorTemplateInstance.requirements[i];
                                if (requirement.specType == SpecType.Stars)
                                {
                                    // A Stars requirement is recorded and then skipped, so star
                                    // totals do not block the choice. Only non-star requirements
                                    // go through the cached IsHaveEnough check.
                                    star = requirement.dropCount.RoundToInt();
                                    continue;
                                }

                                if (!IsHaveEnough(requirement))
                                {
                                    valid = false;
                                }
                            }
                        }

                        var costs = decorTemplateInstance.GetCosts(game_);
                        if (costs != null)
                        {
                            foreach (var cost in costs)
                            {
                                // Any cost that is neither acorn nor parts currency rules the
                                // option out. Cost amounts are not checked.
                                if (cost.specType != SpecType.AcornCurrency && cost.specType != SpecType.PartsCurrency)
                                {
                                    valid = false;
                                    break;
                                }
                            }
                        }

                        // Lowest recorded star requirement wins, and ties keep the first option in
                        // room, slot and template order. An option with no Stars entry counts as
                        // 0.
                        if (valid && star < starsToUnlock)
                        {
                            starsToUnlock = star;
                            decorTemplateId = decorTemplateInstance.templateId;
                            decorSlotTemplateId = decorSlotTemplate.templateId;
                        }
                    }
                }
            }

            if (decorTemplateId == null)
            {
                task = null;
                starsReq = int.MaxValue;
                return;
            }

            starsReq = starsToUnlock;
            task = new GuidedTaskBuildDecor(decorSlotTemplateId, decorTemplateId, null);
        }
        
        /// <summary>
        /// Picks a buildable decor option by acorn cost. All requirements, including Stars, must be
        /// affordable via the cached check, and any non-acorn cost must also be affordable.
        /// </summary>
        public void GenerateGuidedTaskBuildDecorLowestCost(out GuidedTask task)
        {
            ClearPerkAndResourceValues();
            
            var unlockedRoomIds = CoreGameExtension.GetUnlockedRoomIds(game_);
            string decorSlotTemplateId = null;
            string decorTemplateId = null;
            // Running threshold: an option with an acorn cost is accepted only if that cost is
            // strictly below it.
            var cheapestCost = SkyNum.MaxValue;
            foreach (var roomId in unlockedRoomIds)
            {
                var roomTemplate = RoomData.GetRoomByTemplateId(roomId);
                var decorSlotIds = roomTemplate.decorSlotTemplateIds;

                foreach (var decorSlotId in decorSlotIds)
                {
                    var decorSlotTemplate = DecorSlotData.GetDecorSlotByTemplateId(decorSlotId);
                    var slotDecorTemplateIds = decorSlotTemplate.decorTemplateIds;

                    var decorSlotInstance = game_.GetDecorSlot(decorSlotId);

                    foreach (var decorTemplateIdInstance in slotDecorTemplateIds)
                    {
                        if (!decorSlotTemplate.isUpgradeable)
                        {
                            continue;
                        }

                        if (decorSlotInstance.IsUnlocked(decorTemplateIdInstance))
                        {
                            continue;
                        }

                        var decorTemplateInstance = DecorData.GetDecorById(decorTemplateIdInstance);
                        if (!decorTemplateInstance.isForPlayer)
                        {
                            continue;
                        }

                        bool valid = true;
                        // Check the requirements
                        if (decorTemplateInstance.requirements != null)
                        {
                            for (int i = 0; i < decorTemplateInstance.requirements.Length && valid; ++i)
                            {
                                var requirement = decorTemplateInstance.requirements[i];
                                if (!IsHaveEnough(requirement))
                                {
                                    valid = false;
                                    break;
                                }
                            }
                        }

                        // A value of -1 means no acorn cost was seen. An accepted option with no
                        // acorn cost passes no threshold check, and it sets the threshold to 0.
                        var costValue = -SkyNum.One;
                        var costs = decorTemplateInstance.GetCosts(game_);
                        if (costs != null)
                        {
                            foreach (var cost in costs)
                            {
                                // Non-acorn costs must be affordable now; the first one that is
                                // not affordable ends the check.
                                if (cost.specType != SpecType.AcornCurrency)
                                {
                                    valid = valid && IsHaveEnough(cost);
                                    if (valid)
                                    {
                                        continue;
                                    }
                                    
                                    break;
                                }

                                // Trace: acorn costs of 500 and then 300 lower the threshold to
                                // 300. An option with no acorn cost then sets it to 0, so a later
                                // 100-acorn option fails 100 < 0.
                                valid = valid && (cost.dropCount < cheapestCost);
                                costValue = cost.dropCount;
                                if (!valid)
                                {
                                    break;
                                }
                            }
                        }

                        if (valid)
                        {
                            // Negative values are clamped to zero, so the threshold never goes
                            // below 0.
                            cheapestCost = (costValue > SkyNum.Zero) ? costValue : SkyNum.Zero;
                            // The most recently accepted option overwrites the choice, so the
                            // result is the last option that passed.
                            decorTemplateId = decorTemplateInstance.templateId;
                            decorSlotTemplateId = decorSlotTemplate.templateId;
                        }
                    }
                }
            }

            if (decorTemplateId == null)
            {
                task = null;
                return;
            }
            task = new GuidedTaskBuildDecor(decorSlotTemplateId, decorTemplateId, null);
        }
        
        /// <summary>
        /// Returns the rounded count of the first Stars entry, or 0 when the list is null or has no
        /// Stars entry.
        /// </summary>
        private int GetStarsRequired(IEnumerable<LootData.Chest> reqs)
        {
            if (reqs == null)
            {
                return 0;
            }

            foreach (var req in reqs)
            {
                if (req.specType == SpecType.Stars)
                {
                    return req.dropCount.RoundToInt();
                }
            }

            return 0;
        }
    }
}
