/*
 * Regenerates the daily quest list once the battle pass is unlocked, the basic tutorial is done
 * and the stored generation time falls outside the window from 0 to 86400 seconds ago.
 * UpdateQuests splits 12 points into per-quest sizes with GenerateQuestPoints, then picks a type
 * for each size. While no quest has ever been completed it takes types from a fixed reserve order;
 * after that it draws a category and makes a weighted pick scored by
 * GetQuestTypeScoreForNextQuest. GenerateQuest turns each type and size into a target and rewards.
 * The new list replaces the game's quests, and the generation time is stamped at a 7:00 rollover.
 */
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    public static class QuestSubControllerExtension
    {
        public const int DisplayQuestCount = 3;
        /// <summary>
        /// Candidate quest types per category name; the keys must match the strings UpdateQuests
        /// draws, since an unknown key makes the lookup in GetEligibleNextQuestsByCategory throw.
        /// </summary>
        private static Dictionary<string, QuestType[]> categoryToTypes = new(){
            {"evergreen", new QuestType[]{
                QuestType.GenerateIngredient,
                QuestType.BlueberryMilkshake,
                QuestType.DeliverBoat,
                QuestType.PlateTray,
            }},
            {"generic", new QuestType[]{
                QuestType.ServeCocktail,
                QuestType.ProduceCake,
                QuestType.BakeBread,
                QuestType.DeliverIcebreaker
            }},
            {"cafe", new QuestType[]{
                QuestType.GenerateCoin,
            }},
            {"bakery", new QuestType[]{
                QuestType.ExpeditionHarvestFlowers,
            }},
            {"camp", new QuestType[]{
                QuestType.LodgeActiveFirst,
                QuestType.UpgradeCampFacilityFirst,
            }},
            {"sanctuary", new QuestType[]{
                QuestType.PlaceNurseryWater,
            }},
        };

        /// <summary>
        /// Scores a candidate type against the quests already chosen in this run. A score of 0
        /// excludes the type, 0.0001 nearly excludes it when it repeats the last quest or repeats
        /// are not allowed, and 1.0 is given to a type not yet used. Allowed repeats score 0.01 /
        /// 2^n; for example a type already present twice but not last scores 0.01 / 4 = 0.0025.
        /// </summary>
        private static float GetQuestTypeScoreForNextQuest(
            CoreGame game,
            QuestType questType,
            List<Quest> curQuests,
            bool isAllowRepeats)
        {
            // Settings supply the staff template id and decor slot id that gate two of the types.
            var critical = CoreGameSettings.GetSettings();
            if (questType == QuestType.DeliverIcebreaker)
            {
                var icebreaker = game.staffManager.Get(critical.staffIcebreakerTemplateId);
                if (icebreaker is null)
                {
                    return 0.000f;
                }
            }

            if (questType == QuestType.BakeBread)
            {
                // A missing decor slot counts as locked, so bread quests are excluded until the
                // windmill decor is unlocked.
                var playerDecor = game.GetDecorSlot(critical.bakeryWindmillDecorSlotId)?.IsHasPlayerDecorUnlocked() ?? false;
                if (!playerDecor)
                {
                    return 0.000f;
                }
            }

            // Avoid immediate repeat in current set
            if (curQuests.Count > 0)
            {
                var last = curQuests[curQuests.Count - 1];
                if (last.questType == questType)
                {
                    return 0.0001f;
                }
            }

            // Count occurrences in current set
            int repeatCount = 0;
            foreach (var q in curQuests)
            {
                if (q.questType == questType)
                {
                    repeatCount += 1;
                }
            }

            if (repeatCount <= 0)
            {
                return 1.0f;
            }

            if (isAllowRepeats)
            {
                // Halving per repeat keeps third and fourth copies much rarer than second ones.
                return 0.01f / Mathf.Pow(2, repeatCount);
            }

            return 0.0001f;
        }

        /// <summary>
        /// Builds the weighted candidate list for one category. Only positive scores are listed,
        /// and totalWeight is their sum because zeros add nothing. Repeats are allowed only for the
        /// evergreen category.
        /// </summary>
        private static void GetEligibleNextQuestsByCategory(
            CoreGame game,
            string category,
            List<Quest> curQuests,
            out List<System.Tuple<QuestType, float>> chances,
            out float totalWeight)
        {
            var types = categoryToTypes[category];
            chances = new List<System.Tuple<QuestType, float>>();
            totalWeight = 0.0f;
            foreach (var type in types)
            {
                var chance = GetQuestTypeScoreForNextQuest(
                    game,
                    type,
                    curQuests,
                    category == "evergreen");
                totalWeight += chance;
                if (chance > 0.0f)
                {
                    chances.Add(System.Tuple.Create(type, chance));
                }
            }
        }

        /// <summary>
        /// Does all its gating inside UpdateQuests, so on most ticks the call returns early;
        /// subController is not used.
        /// </summary>
        public static void OnUpdateFourFPS(QuestSubController subController, GameLogicContext context)
        {
            UpdateQuests(context);
        }

        /// <summary>
        /// Draws from a list without replacement by carrying a cursor that the caller keeps. When
        /// the cursor passes the end, it reshuffles the list and restarts from its first item.
        /// Example: with two items and cursor 2, it shuffles, returns item 0 and hands back cursor
        /// 1.
        /// </summary>
        private static void GetRandomSetValueInPlaceShuffle<T>(
            List<T> setValues,
            int curIndex,
            RandomUtil.Generator random,
            out int newIndex,
            out T value)
        {
            // perform reshuffle if reach there
            if (curIndex >= setValues.Count)
            {
                ArrayUtil.ShuffleList(setValues, random);
                value = setValues[0];
                newIndex = 1;
            }
            else
            {
                value = setValues[curIndex];
                newIndex = curIndex + 1;
            }
        }

        /// <summary>
        /// Splits questPoints into quest sizes that sum to exactly the input. Each round builds
        /// three values: two that are 1 or 2 with even odds, and a 3 that becomes a 4 about a third
        /// of the time, at most once per call. When a value meets or exceeds the remaining points,
        /// the remainder is added instead and the list ends. Every size is therefore 1 to 4, which
        /// matches the four-entry target tables. Example for 12: [2,4,1] leaves 5, then 3 and 1
        /// leave 1, then 2 &gt;= 1 adds 1, giving [2,4,1,3,1,1]. Zero or negative input yields an
        /// empty list.
        /// </summary>
        private static List<int> GenerateQuestPoints(int questPoints, RandomUtil.Generator random)
        {
            var results = new List<int>();
            var thirdQuestCount = 0;

            while (questPoints > 0)
            {
                var chunk = new List<int>();
                for (var i = 0; i < 2; ++i)
                {
                    if (random.Range(0.0f, 1.0f) <= 0.5f)
                    {
                        chunk.Add(1);
                    }
                    else
                    {
                        chunk.Add(2);
                    }
                }

                var point = random.Range(0.0f, 1.0f);
                var thirdQuest = 3;
                // thirdQuestCount caps the size-4 quests at one per generated set.
                if (point <= 0.33f && thirdQuestCount <= 0)
                {
                    thirdQuest = 4;
                    ++thirdQuestCount;
                }
                chunk.Add(thirdQuest);
                chunk = ArrayUtil.ShuffleList(chunk, random);

                for (var i = 0; i < chunk.Count; ++i)
                {
                    // Using >= means a value exactly equal to the remainder also ends the split.
                    if (chunk[i] >= questPoints)
                    {
                        results.Add(questPoints);
                        return results;
                    }

                    results.Add(chunk[i]);
                    questPoints -= chunk[i];
                }
            }
            return results;
        }

        private static void UpdateQuests(GameLogicContext context)
        {
            if (!context.game.IsBattlePassUnlocked())
            {
                return;
            }

            // Elapsed time since the last generation stamp.
            var dateTime = ServerTimeSubManager.serverTimeUtc - context.game.questManager.questGeneratedAt;

            // Regeneration happens only after more than a day has passed or when the stamp lies in
            // the future, which gives a negative span.
            if (dateTime.TotalSeconds <= 86400 && dateTime.TotalSeconds >= 0)
            {
                return;
            }

            // new quests architecture has dependencies with battle pass, so this is a safety lock
            // to avoid crashes due unexpected save file state.
            var tutorialLockFlag = context.game.tutorialManager.IsTutorialComplete(
                CoreGameSettings.GetSettings().lastBasicTutorialId);
            if (!tutorialLockFlag)
            {
                return;
            }

            var criticals = CoreGameSettings.GetSettings();

            var newQuests = new List<Quest>();
            // Total size budget for the randomly generated quests, split by GenerateQuestPoints.
            var totalPoints = 12;
            // The first quest is a claim quest created already at its target, worth 30 battle pass
            // points. It sits at index 0, which is why the reserve lookup below subtracts one.
            newQuests.Add(new Quest
            {
                questType = QuestType.BcpClaim,
                count = 1,
                target = 1,
                rewards = new[] { LootData.Chest.ChestBattlePassPoints(30) },
                isRewardClaimed = false,
            });

            int evergreenIndex = 0;
            int genericIndex = 0;
            int categoryIndex = 0;
            int currentIndex = 0;
            var questPoints = GenerateQuestPoints(totalPoints, context.game.Random);
            // true draws from the evergreen/generic pool and false from the unlockable categories.
            // With two or fewer unlocked categories a second true is added, so two of every three
            // draws come from the evergreen pool.
            var categoryEvenDist = new List<bool>() { true, false };
            var evergreenCategories = new List<string>() { "evergreen", "generic" };
            var categories = new List<string>() { "cafe", "bakery" };
            // Camp quests need both the camp room and its lodge decor; a missing slot counts as
            // locked.
            if (context.game.IsRoomUnlocked(criticals.campRoomId) &&
                (context.game.GetDecorSlot(criticals.campLodgeDecorSlotId)?.IsHasPlayerDecorUnlocked() ?? false))
            {
                categories.Add("camp");
            }
            if (context.game.IsTutorialCompleted("HatchEgg"))
            {
                categories.Add("sanctuary");
            }
            // randomize the lists
            evergreenCategories = ArrayUtil.ShuffleList(evergreenCategories, context.game.Random);
            categories = ArrayUtil.ShuffleList(categories, context.game.Random);
            // prepare even distribution 
            if (categories.Count <= 2)
            {
                categoryEvenDist.Add(true);
            }
            categoryEvenDist = ArrayUtil.ShuffleList(categoryEvenDist, context.game.Random);

            // Fixed type order for a player with no completed quests; nine entries, consumed in
            // order.
            var questTypeByReserve = new QuestType[]
            {
                QuestType.GenerateIngredient,
                QuestType.GenerateCoin,
                QuestType.ServeCocktail,
                QuestType.DeliverBoat,
                QuestType.ExpeditionHarvestFlowers,
                QuestType.PlateTray,
                QuestType.BakeBread,
                QuestType.BlueberryMilkshake,
                QuestType.ProduceCake,
            };

            var generatedQuestCount = context.game.playerStatsManager.GetStats(PlayStats.NumQuestGenerated);
            SkyDebug.Log("[QuestSubControllerExtension].UpdateQuests numQuestGenerated: " + generatedQuestCount);

            // Each successful pass consumes one size entry. A skipped pass does not advance
            // currentIndex, so the same size is retried, and the 200 cap bounds the loop if
            // categories keep failing.
            for (int i = 0; i < 200 && currentIndex < questPoints.Count; ++i)
            {
                QuestType type = default;
                //always follow reserve sequence, from first to last quest reserve
                if (context.game.playerStatsManager.GetStats(PlayStats.NumQuestCompleted) <= 0 && newQuests.Count < questTypeByReserve.Length + 1)
                {
                    type = questTypeByReserve[newQuests.Count - 1];
                }
                else
                {
                    GetRandomSetValueInPlaceShuffle(categoryEvenDist, categoryIndex, context.game.Random,
                        out categoryIndex,
                        out var evenCategoryDist);
                    string eligbleCategory = null;
                    List<System.Tuple<QuestType, float>> eligibleQuestTypes = null;
                    float totalWeight = 0.0f;
                    // We don't want to deal with lucky and unlucky, but making sure no unguaranteed empty quest set is generated.
                    // This also helps protect against easy/hard nodes from floor spikes.
                    for (var attempt = 0; attempt < 10; ++attempt)
                    {
                        if (evenCategoryDist)
                        {
                            GetRandomSetValueInPlaceShuffle(evergreenCategories, evergreenIndex, context.game.Random,
                                out evergreenIndex,
                                out eligbleCategory);
                        }
                        else
                        {
                            GetRandomSetValueInPlaceShuffle(categories, genericIndex, context.game.Random,
                                out genericIndex,
                                out eligbleCategory);
                        }

                        GetEligibleNextQuestsByCategory(context.game, eligbleCategory, newQuests,
                            out eligibleQuestTypes,
                            out totalWeight);
                        if (totalWeight > 0.0f || eligbleCategory == "evergreen")
                        {
                            break;
                        }

                        eligbleCategory = null;
                    }

                    // All ten draws failed, so this size is retried on the next pass.
                    if (eligbleCategory is null)
                    {
                        continue;
                    }

                    // Roulette pick: a draw in [0, totalWeight] is reduced by each weight until it
                    // reaches 0. Example: weights 1.0, 0.0001 and 1.0 give a total of 2.0001; a
                    // draw of 1.5 falls to 0.5, then 0.4999, then -0.5, which selects the third
                    // type. If rounding leaves the draw positive, type stays default.
                    var selectedDist = context.game.Random.Range(0.0f, totalWeight);
                    type = default;
                    foreach (var pair in eligibleQuestTypes)
                    {
                        if (pair.Item2 <= 0.0f)
                        {
                            continue;
                        }

                        selectedDist -= pair.Item2;
                        if (selectedDist <= 0.0f)
                        {
                            type = pair.Item1;
                            break;
                        }
                    }
                }

                // Every generated quest gets an acorn bonus reward on top of its battle pass
                // points.
                var quest = GenerateQuest(context.game, type, questPoints[currentIndex], SpecType.Acorn);
                ++currentIndex;
                newQuests.Add(quest);
            }

            // Replaces the whole quest list, including any unfinished or unclaimed quests.
            context.game.ClearQuests();
            foreach (var quest in newQuests)
            {
                context.game.AddQuest(quest);
            }

            // The count includes the claim quest.
            context.game.ModifyPlayStats(PlayStats.NumQuestGenerated, newQuests.Count);
            // rollover at 7am
            var serverNow = ServerTimeSubManager.serverTimeNow;
            // 7:00 at zero offset on the date of serverTimeNow.
            var standardTime = new System.DateTimeOffset(serverNow.Date, System.TimeSpan.Zero);
            var rolloverTime = standardTime.AddHours(7);
            // Shifts the stamp back a day when now is before that day's 7:00, so the stamp is the
            // latest 7:00 not after now and the next regeneration follows a day later.
            var diff = serverNow - rolloverTime;
            if (diff.TotalHours > 24)
            {
                rolloverTime = rolloverTime.AddHours(24);
            }
            else if (diff.TotalHours < 0)
            {
                rolloverTime = rolloverTime.AddHours(-24);
            }
            context.game.questManager.UpdateQuestGeneratedAt(rolloverTime);
        }

        /// <summary>
        /// Linear scan of the game's current quests for a matching type.
        /// </summary>
        private static bool IsQuestTypeExist(CoreGame game, QuestType questType)
        {
            foreach (var q in game.questManager.quests)
            {
                if (q.questType == questType)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Quest size selects the target from the type's four-entry table, so questPoints must be 1
        /// to 4. The optional bonus reward comes first, followed by 10 battle pass points per size
        /// point. Progress starts at 0.
        /// </summary>
        private static Quest GenerateQuest(CoreGame game, QuestType questType, int questPoints, SpecType bonusReward)
        {
            GetQuestMinMaxCountByType(questType, out var questTargetForEachPoint);

            var point = questPoints - 1;
            var count = questTargetForEachPoint[point];
            var rewards = new List<LootData.Chest>();
            if (bonusReward != SpecType.None)
            {
                rewards.Add(GetRewards(game, bonusReward, questPoints));
            }
            // Example: a size-3 quest grants 30 battle pass points.
            rewards.Add(LootData.Chest.ChestBattlePassPoints(10 * questPoints));

            return new Quest()
            {
                questType = questType,
                count = 0,
                target = count,
                rewards = rewards.ToArray(),
            };
        }

        /// <summary>
        /// Uniform pick by index among three fixed types, using the game's random generator.
        /// </summary>
        private static QuestType GenerateCafeQuest(GameLogicContext context)
        {
            var choices = new[] { QuestType.GenerateIngredient, QuestType.GenerateCoin, QuestType.BlueberryMilkshake };
            return choices[context.game.Random.Range(0, choices.Length)];
        }

        /// <summary>
        /// Builds the bonus reward for a spec type; only acorn and flour scale with quest size.
        /// </summary>
        private static LootData.Chest GetRewards(CoreGame game, SpecType specType, int questPoints)
        {
            switch (specType)
            {
                case SpecType.Gem:
                    return LootData.Chest.ChestGems(5);
                case SpecType.Acorn:
                    {
                        var discountPerc = game.CountPerkValue(SpecType.ChestAcornDiscount);
                        // The acorn amount is the perk value times the percent of 3 × questPoints,
                        // rounded to a whole count.
                        var baseQuantity = SkyNumUtil.Percent(3 * questPoints);
                        return LootData.Chest.ChestAcorn((discountPerc * baseQuantity).RoundToLong());
                    }
                case SpecType.Spade:
                    return LootData.Chest.ChestSpade(1);
                case SpecType.IsbIngredient_Flour:
                    return LootData.Chest.ChestIngredientFlour(30 * questPoints);
                default:
                    // Any other spec type throws, so callers must pass only the cases above or
                    // None.
                    throw new UnityException("QuestSubControllerExtension.GetRewards Unsupported SpecType: " + specType);
            }
        }

        /// <summary>
        /// Targets per quest size, from size 1 to size 4. Every type reachable from categoryToTypes
        /// and the reserve list has a case here. Any type without one throws, including the claim
        /// quest type, which therefore must not reach GenerateQuest.
        /// </summary>
        private static void GetQuestMinMaxCountByType(QuestType questType, out int[] counts)
        {
            counts = new[] { 1, 1, 1, 1 };
            switch (questType)
            {
                case QuestType.GenerateIngredient:
                    counts = new[] { 20, 40, 60, 80 };
                    break;
                case QuestType.GenerateCoin:
                    counts = new[] { 1, 2, 3, 4 };
                    break;
                case QuestType.BlueberryMilkshake:
                    counts = new[] { 30, 50, 70, 100 };
                    break;
                case QuestType.ExpeditionEmory:
                    counts = new[] { 3, 4, 5, 6 };
                    break;
                case QuestType.ExpeditionHarvestFlowers:
                    counts = new[] { 3, 4, 5, 8 };
                    break;
                case QuestType.BakeBread:
                    counts = new[] { 1, 2, 2, 2 };
                    break;
                case QuestType.DeliverBoat:
                    counts = new[] { 2, 3, 4, 6 };
                    break;
                case QuestType.ServeCocktail:
                    counts = new[] { 1, 1, 1, 1 };
                    break;
                case QuestType.ProduceCake:
                    counts = new[] { 1, 2, 2, 2 };
                    break;
                case QuestType.PlateTray:
                    counts = new[] { 1, 2, 3, 3 };
                    break;
                case QuestType.DeliverIcebreaker:
                    counts = new[] { 1, 1, 1, 1 };
                    break;
                case QuestType.LodgeActiveFirst:
                    counts = new[] { 2, 3, 5, 7 };
                    break;
                case QuestType.UpgradeCampFacilityFirst:
                    counts = new[] { 1, 2, 3, 4 };
                    break;
                case QuestType.PlaceNurseryWater:
                    counts = new[] { 1, 2, 3, 4 };
                    break;
                case QuestType.LodgeActiveSecond:
                    counts = new[] { 1, 2, 3, 4 };
                    break;
                case QuestType.SpotSpeciesEncounter:
                    counts = new[] { 1, 2, 3, 4 };
                    break;
                default:
                    throw new UnityException("QuestSubControllerExtension.GetQuestMinMaxCountByType Unsupported: " + questType);
            }
        }
    }
}
