/*
 * Builds and runs a garden's quest chain. On first use, a fixed list of quests is built from the
 * garden template's max-level type and the config flags. Each quest gets its target and reward
 * choice, and the list is stored on context.Game.cachedQuests. The quest at index
 * questManager.questsCompleted is then handed out. Progress comes from a periodic poll of crop
 * levels, total crop level and story state, and from model event handlers that count emptied
 * crates and soft-currency gains. Claiming checks the quest is finished, may require a rewarded
 * ad, grants the chosen loot, advances questsCompleted, clears the quest and hands out the next
 * cached one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Miraren.Analytics;
using Miraren.Ads;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.Util;
using Miraren.Util.Config;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Holds no state of its own: every method takes the sub-controller and context explicitly, and
    /// all quest data lives on context.Game, its questManager and the cached quest array.
    /// </summary>
    public static class QuestAISubControllerExt
    {
        public const int BIG_LVL_EXTRAQUESTS = 1;
        
        /* Public API
         */
        public static void Initialize(QuestAISubController subController, LogicContext context)
        {
            // The context is cast to GardenLogicContext because the generators read
            // garden-specific game state; if a quest with a reward choice is already set,
            // GenerateQuest leaves it in place.
            GardenLogicContext gContext = context as GardenLogicContext;
            GenerateQuest(subController, gContext);
        }

        public static void FirstUpdate(QuestAISubController subController, LogicContext context)
        {

        }

        /* Private Functions
         */
        private static void GenerateQuest(QuestAISubController subController, GardenLogicContext context)
        {
            // The cache is built only while null and kept on context.Game, so every later call,
            // including the one after each claim, indexes the same array and the config checks
            // made while building it are not repeated.
            if (context.Game.cachedQuests == null)
            {
                context.Game.cachedQuests = GenerateQuestCache(subController, context);
            }

            // Every generator below sets rewardChoice on each quest, so a quest handed out from
            // the cache always passes this check; ClaimQuest clears the quest with
            // SetNewQuest(null) before calling back in, which is what lets the next quest through.
            if (context.Game.questManager.quest != null && context.Game.questManager.quest.rewardChoice != null)
            {
                // Don't generate a new quest when we've not claimed prev quest's reward
                return;
            }

            // questsCompleted doubles as the index into the cache: with seven cached quests,
            // questsCompleted of 7 means the chain is finished and no new quest is set.
            if (context.Game.questManager.questsCompleted >= context.Game.cachedQuests.Length)
            {
                // All quest completed
                return;
            }

            context.Game.SetNewQuest(context.Game.cachedQuests[context.Game.questManager.questsCompleted]);
            // questsGenerated only counts hand-outs; nothing here uses it for indexing.
            context.Game.questManager.questsGenerated++;
            
            // Progress is synced at once so a target the player already meets, such as a floor
            // already past the required level, shows as reached without waiting for the next
            // periodic update.
            UpdateQuestProgress(subController, context);
        }

        private static Quest[] GenerateQuestCache(QuestAISubController subController, GardenLogicContext context)
        {
            int questMode = ConfigUtilExt.GetQuestMode();

            // The big-level config takes precedence; quest mode only matters when it is off.
            if (ConfigUtilExt.IsRetention1_BigLvls())
            {
                return GenerateQuestCache_BigLvl(subController, context);
            }
            
            // Zero or negative mode selects the v1 list and any positive mode the v2 list, e.g.
            // mode 2 gives v2.
            if (questMode <= 0)
            {
                return GenerateQuestCache_v1(subController, context);
            }
            else
            {
                return GenerateQuestCache_v2(subController, context);
            }
        }
        
        private static Quest[] GenerateQuestCache_v1(QuestAISubController subController, GardenLogicContext context)
        {
            // Pool and garden indices: when both are zero, gem options are withheld below, and
            // together they select the chapter checked for the story quest.
            int pIndex = context.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.PoolIndex);
            int gIndex = context.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.GardenIndex);
            GardenTemplate gTpl = GardenTemplate.GetGardenTemplateById(context.Game.gardenTemplateId);
            List<Quest> quests = new();
            // Floor count minus one, used both as the multiplier for total-level targets and as
            // the highest floor index passed to GetFloorByIndex; crop quests start from index 1.
            int numOfFloors = gTpl.GetNumFloors() - 1;
            // Underlying integer value of the max-level type, used as the per-floor level cap in
            // each list's final total-level target.
            int maxCropLvl = (int)gTpl.gardenMaxLvlType;
            // Per-position step for honey rewards; with the base of 30, quest i pays 30 + i × this
            // value.
            int defaultRewardMul = 10;
            // One flag per quest position, set by each case; a true flag marks a slot that may get
            // the gem choice in the post-pass.
            bool[] isFineArtArr = null;
            
            double lastQuestsAt = context.Game.playerStatsManager.GetPlayerStat<double>(PlayerStat.LastQuestsAt);
            
            switch (gTpl.gardenMaxLvlType)
            {
                case GardenTemplate.GardenMaxLvlType._25:
                    // Each case lists quests in hand-out order, so list position is both the quest
                    // number and the input to reward and gold-target scaling.
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 10));
                    
                    quests.Add(new QuestCollectCoins(3));
                        
                    // The last quest of each list asks for every indexed floor at the cap: with 4
                    // floors and a cap value of 25 the target total is 100.
                    quests.Add(new QuestTotalCropLvl(numOfFloors * maxCropLvl));
                    
                    isFineArtArr = new bool[] { false, false, true, };
                    break;
                case GardenTemplate.GardenMaxLvlType._50:
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 15));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 20));
                    
                    quests.Add(new QuestCollectCoins(3));
                        
                    quests.Add(new QuestTotalCropLvl(numOfFloors * maxCropLvl));
                    
                    isFineArtArr = new bool[] { false, false, true, false, true, };
                    break;
                case GardenTemplate.GardenMaxLvlType._75:
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 20));
                    
                    quests.Add(new QuestCollectCoins(3));

                    quests.Add(new QuestTotalCropLvl(numOfFloors * 25));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(numOfFloors).defId, 40));
                    
                    quests.Add(new QuestCollectCoins(3));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * maxCropLvl));

                    isFineArtArr = new bool[] { false, false, true, false, true, false, true, };
                    break;
                case GardenTemplate.GardenMaxLvlType._100:
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 20));
                    
                    quests.Add(new QuestCollectCoins(3));

                    quests.Add(new QuestTotalCropLvl(numOfFloors * 35));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(numOfFloors).defId, 50));
                    
                    quests.Add(new QuestCollectCoins(3));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * maxCropLvl));

                    isFineArtArr = new bool[] { false, false, true, false, true, false, true, };
                    break;
                case GardenTemplate.GardenMaxLvlType._150:
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 25));
                    
                    quests.Add(new QuestCollectCoins(3));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 100));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 30));
                    
                    quests.Add(new QuestCollectCoins(3));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(numOfFloors).defId, 60));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * maxCropLvl));
                    
                    isFineArtArr = new bool[] { false, false, true, false, false, true, false, true, false, true, };
                    break;
                case GardenTemplate.GardenMaxLvlType._250:
                    // The _250 list is eighteen quests long, so the reward step drops to 5: its
                    // last quest pays 30 + 17 × 5 = 115 instead of 200.
                    defaultRewardMul = 5;
                    
                    quests.Add(new QuestCollectCoins(3));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 25));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 125));
                    
                    quests.Add(new QuestCollectCoins(3));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 30));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(2).defId, 125));
                    
                    quests.Add(new QuestCollectCoins(5));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 70));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(4).defId, 175));

                    quests.Add(new QuestCollectCoins(5));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 125));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(6).defId, 200));
                    
                    quests.Add(new QuestCollectCoins(5));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * maxCropLvl));
                    
                    isFineArtArr = new bool[] { false, false, true, false, true, false, false, true, false, true, false, false, true, false, true, false, true, false, };
                    break;
                // Any max-level type without a case stops generation with an exception rather than
                // producing an empty chain.
                default:
                    throw new UnityException("[QuestAISubControllerExt].GenerateQuest unsupported max type: " + gTpl.gardenMaxLvlType.ToString());
            }

            // The story quest is appended after the per-case list and receives its own position,
            // quests.Count before the add, as its third argument.
            if (ConfigUtilExt.IsMay2025_Story() && StoryBeatAISubControllerExt.IsHaveStoryToCompleteInGameChapter(context.Game, pIndex, gIndex))
            {
                quests.Add(new QuestStory(pIndex, gIndex, quests.Count));
            }

            // Flags are copied to a list and padded with false so indexing by quest position stays
            // in range when the story quest makes the list one longer than the flag array.
            List<bool> isFineArt = new List<bool>(isFineArtArr);
            while (isFineArt.Count < quests.Count)
            {
                isFineArt.Add(false);
            }

            for (int i = 0; i < quests.Count; i++)
            {
                if (quests[i] is QuestCollectGold)
                {
                    // Gold targets depend on the total quest count and this quest's position, so
                    // they are computed only once the list, including any story quest, is
                    // complete.
                    quests[i].tgtProgress = CalcQuestCollectGoldReq(context, quests.Count, i);
                }

                // A flagged slot gets the gem choice only when the gem config is on and the pool
                // or garden index is above zero; otherwise it falls through to the normal reward.
                if (ConfigUtilExt.GetIsQuestHasGems() && isFineArt[i])
                {
                    if (pIndex > 0 || gIndex > 0)
                    {
                        LootChest costChest1 = LootChest.ChestGems(1);
                        LootChest costChest2 = LootChest.ChestGems(5);
                        LootChest[] costs = new[] { costChest1, costChest2, };
                        
                        LootChest[] rewards = new[] { null, LootChest.ChestWatchAd() };
                        quests[i].rewardChoice = new LootChoice(costs, rewards);
                        // continue skips the story and honey assignments below, so this two-option
                        // choice stays as the slot's reward.
                        continue;
                    }
                }

                if (quests[i] is QuestStory)
                {
                    // Story quests pay a single gem chest of 1, whatever their position.
                    quests[i].rewardChoice = new LootChoice(LootChest.ChestGems(1));
                }
                else
                {
                    // Honey grows linearly with position: in the _50 list (step 10), the third
                    // quest, i = 2, pays 30 + 2 × 10 = 50.
                    LootChest rewards = GenRewardByQuestIndex(context, quests.Count, i, 30, defaultRewardMul);
                    quests[i].rewardChoice = new LootChoice(rewards);
                }
            }
            
            return quests.ToArray();
        }
        
        /// <summary>
        /// Second standard list set: unlike v1 it has no story quest or gem option, each case may
        /// set its own honey base and step, collection quests pay reduced honey, and other quests
        /// may offer a doubled option.
        /// </summary>
        private static Quest[] GenerateQuestCache_v2(QuestAISubController subController, GardenLogicContext context)
        {
            int pIndex = context.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.PoolIndex);
            int gIndex = context.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.GardenIndex);
            GardenTemplate gTpl = GardenTemplate.GetGardenTemplateById(context.Game.gardenTemplateId);
            List<Quest> quests = new();
            int numOfFloors = gTpl.GetNumFloors() - 1;
            int maxCropLvl = (int)gTpl.gardenMaxLvlType;
            int defaultRewardMul = 10;
            // These defaults apply to the _75 and _150 cases, which do not override them, so quest
            // i pays 30 + 10 × i there.
            int defaultBaseReward = 30;
            
            switch (gTpl.gardenMaxLvlType)
            {
                case GardenTemplate.GardenMaxLvlType._25:
                    quests.Add(new QuestCollectCoins(3));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 5));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 12));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * maxCropLvl));

                    // The short _25 list pays 15 + 5 × i, i.e. 15, 20, 25, 30 and 35 across its
                    // five quests before any collection-quest reduction.
                    defaultBaseReward = 15;
                    defaultRewardMul = 5;
                    break;
                case GardenTemplate.GardenMaxLvlType._50:
                    // A target of 1 is met as soon as the floor exists, because crop-quest
                    // progress is the floor's level plus one.
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 1));
                    
                    quests.Add(new QuestCollectCoins(3));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 10));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(2).defId, 1));

                    quests.Add(new QuestCollectCoins(5));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 10));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 20));

                    quests.Add(new QuestCollectCoins(5));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 30));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 40));
                    
                    quests.Add(new QuestCollectCoins(5));
                        
                    quests.Add(new QuestTotalCropLvl(numOfFloors * maxCropLvl));
                    
                    // Fifteen quests at 8 + 2 × i, so the last one pays 8 + 2 × 14 = 36.
                    defaultBaseReward = 8;
                    defaultRewardMul = 2;
                    break;
                case GardenTemplate.GardenMaxLvlType._75:
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 20));
                    
                    quests.Add(new QuestCollectCoins(3));

                    quests.Add(new QuestTotalCropLvl(numOfFloors * 25));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(numOfFloors).defId, 40));
                    
                    quests.Add(new QuestCollectCoins(3));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * maxCropLvl));
                    
                    break;
                case GardenTemplate.GardenMaxLvlType._100:
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 1));

                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 10));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 20));
                    
                    quests.Add(new QuestCollectCoins(5));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(2).defId, 1));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(2).defId, 15));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 20));

                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 30));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(3).defId, 25));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 40));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 50));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 60));

                    quests.Add(new QuestTotalCropLvl(numOfFloors * 70));
                    
                    quests.Add(new QuestCollectCoins(5));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(4).defId, 75));

                    quests.Add(new QuestTotalCropLvl(numOfFloors * 80));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                        
                    quests.Add(new QuestTotalCropLvl(numOfFloors * maxCropLvl));
                    
                    defaultBaseReward = 8;
                    defaultRewardMul = 2;
                    break;
                case GardenTemplate.GardenMaxLvlType._150:
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 25));
                    
                    quests.Add(new QuestCollectCoins(3));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 100));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 30));
                    
                    quests.Add(new QuestCollectCoins(5));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(numOfFloors).defId, 60));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * maxCropLvl));
                    
                    break;
                case GardenTemplate.GardenMaxLvlType._250:
                    // This step is replaced by the assignments at the end of the case, so _250
                    // ends up with base 8 and step 2.
                    defaultRewardMul = 5;
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 1));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 10));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 25));

                    quests.Add(new QuestCollectCoins(3));

                    quests.Add(new QuestTotalCropLvl(numOfFloors * 5));

                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(2).defId, 30));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 10));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 20));

                    quests.Add(new QuestCollectCoins(3));

                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(3).defId, 40));

                    quests.Add(new QuestTotalCropLvl(numOfFloors * 35));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 50));

                    quests.Add(new QuestTotalCropLvl(numOfFloors * 65));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 80));

                    quests.Add(new QuestTotalCropLvl(numOfFloors * 95));
                    
                    quests.Add(new QuestCollectCoins(5));

                    quests.Add(new QuestTotalCropLvl(numOfFloors * 110));

                    quests.Add(new QuestTotalCropLvl(numOfFloors * 130));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));

                    quests.Add(new QuestTotalCropLvl(numOfFloors * 150));

                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(5).defId, 160));

                    quests.Add(new QuestCollectCoins(6));

                    quests.Add(new QuestTotalCropLvl(numOfFloors * 175));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 195));

                    quests.Add(new QuestCollectCoins(6));

                    quests.Add(new QuestTotalCropLvl(numOfFloors * 195));

                    // Targets the second-highest floor index, one below numOfFloors.
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(numOfFloors - 1).defId, 190));

                    quests.Add(new QuestCollectGold(IdleNum.zero));

                    quests.Add(new QuestTotalCropLvl(numOfFloors * 220));

                    quests.Add(new QuestTotalCropLvl(numOfFloors * 235));

                    quests.Add(new QuestCollectCoins(6));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * maxCropLvl));
                    
                    defaultBaseReward = 8;
                    defaultRewardMul = 2;
                    break;
                default:
                    throw new UnityException("[QuestAISubControllerExt].GenerateQuest unsupported max type: " + gTpl.gardenMaxLvlType.ToString());
            }
            
            // Same post-pass as v1: gold targets first, then rewards, both from the final list
            // length and the quest's position.
            for (int i = 0; i < quests.Count; i++)
            {
                if (quests[i] is QuestCollectGold)
                {
                    quests[i].tgtProgress = CalcQuestCollectGoldReq(context, quests.Count, i);
                }

                // Base honey is computed for every quest, then adjusted below by quest kind.
                LootChest rewards = GenRewardByQuestIndex(context, quests.Count, i, defaultBaseReward, defaultRewardMul);
                if (quests[i] is QuestCollectGold || quests[i] is QuestCollectCoins)
                {
                    // Collection quests pay about a third of the position-based honey, e.g. 0.33 ×
                    // 36 = 11.88 before RoundBelow1K.
                    IdleNum reward_x3 = IdleNumUtil.RoundBelow1K(rewards.dropCount * new IdleNum(0.33));

                    rewards = new LootChest(rewards);
                    rewards.dropCount = reward_x3;
                    quests[i].rewardChoice = new LootChoice(rewards);
                }
                else
                {
                    #region Quest Reward 2X Cash
                    // The doubled option is offered only with the config on and outside pool 0,
                    // garden 0; otherwise the quest gets the plain single choice after the region.
                    if (ConfigUtilExt.GetIsQuest2xCash() && (pIndex > 0 || gIndex > 0))
                    {
                        // Crop quests with a target of 1 are met by the floor merely existing, so
                        // they keep the single reward.
                        if (quests[i] is QuestCropLvl && quests[i].tgtProgress == IdleNum.one)
                        {
                            // Dont' show double for start up quest
                        }
                        else
                        {
                            LootChest rewardsX2 = new LootChest(rewards);
                            // The second option doubles the drop count, so 20 honey becomes 40.
                            rewardsX2.dropCount *= 2;

                            LootChest[] rewardsArr = new[] { rewards, rewardsX2 };

                            LootChest[] costsArr = new[] { null, LootChest.ChestWatchAd() };
                            quests[i].rewardChoice = new LootChoice(rewardsArr, costsArr);
                            // continue keeps the single-choice assignment after the region from
                            // overwriting this two-option choice.
                            continue;
                        }
                    }
                    #endregion
                    
                    quests[i].rewardChoice = new LootChoice(rewards);
                }
            }
            
            return quests.ToArray();
        }

        /// <summary>
        /// Alternate list set used when the big-level config is on; it has no story, gem or
        /// doubling options, and one fixed position gets a key chest instead of honey.
        /// </summary>
        private static Quest[] GenerateQuestCache_BigLvl(QuestAISubController subController, GardenLogicContext context)
        {
            int pIndex = context.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.PoolIndex);
            int gIndex = context.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.GardenIndex);
            GardenTemplate gTpl = GardenTemplate.GetGardenTemplateById(context.Game.gardenTemplateId);
            List<Quest> quests = new();
            int numOfFloors = gTpl.GetNumFloors() - 1;
            int maxCropLvl = (int)gTpl.gardenMaxLvlType;
            int defaultRewardMul = 10;
            
            double lastQuestsAt = context.Game.playerStatsManager.GetPlayerStat<double>(PlayerStat.LastQuestsAt);
            
            switch (gTpl.gardenMaxLvlType)
            {
                case GardenTemplate.GardenMaxLvlType._25:
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 10));
                    
                    quests.Add(new QuestCollectCoins(3));
                        
                    quests.Add(new QuestTotalCropLvl(numOfFloors * maxCropLvl));
                    
                    break;
                case GardenTemplate.GardenMaxLvlType._50:
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 15));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 20));
                    
                    quests.Add(new QuestCollectCoins(3));
                        
                    quests.Add(new QuestTotalCropLvl(numOfFloors * maxCropLvl));
                    break;
                case GardenTemplate.GardenMaxLvlType._75:
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 20));
                    
                    quests.Add(new QuestCollectCoins(3));

                    quests.Add(new QuestTotalCropLvl(numOfFloors * 25));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(numOfFloors).defId, 40));
                    
                    quests.Add(new QuestCollectCoins(3));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * maxCropLvl));                    
                    break;
                case GardenTemplate.GardenMaxLvlType._100:
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 20));
                    
                    quests.Add(new QuestCollectCoins(3));

                    quests.Add(new QuestTotalCropLvl(numOfFloors * 35));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(numOfFloors).defId, 50));
                    
                    quests.Add(new QuestCollectCoins(3));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * maxCropLvl));
                    break;
                case GardenTemplate.GardenMaxLvlType._150:
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 25));
                    
                    quests.Add(new QuestCollectCoins(3));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 100));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 30));
                    
                    quests.Add(new QuestCollectCoins(3));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(numOfFloors).defId, 60));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * maxCropLvl));
                    break;
                case GardenTemplate.GardenMaxLvlType._250:
                    defaultRewardMul = 5;
                    
                    quests.Add(new QuestCollectCoins(2));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 10));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, 25));
                    
                    // A fixed total of 50 rather than a multiple of the floor count.
                    quests.Add(new QuestTotalCropLvl(50));
                    
                    quests.Add(new QuestCollectCoins(3));
                    
                    // Pool index 0 gets lower crop targets here and in the floor-2 and floor-4
                    // quests below.
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(1).defId, pIndex == 0 ? 75 : 125));

                    quests.Add(new QuestCollectCoins(3));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 30));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(2).defId, pIndex == 0 ? 100 : 125));
                    
                    quests.Add(new QuestCollectCoins(5));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 70));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(4).defId, pIndex == 0 ? 125 : 175));

                    quests.Add(new QuestCollectCoins(5));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 125));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(6).defId, 125));
                    
                    quests.Add(new QuestCollectCoins(5));
                    
                    quests.Add(new QuestTotalCropLvl(numOfFloors * 190));
                    
                    quests.Add(new QuestCollectGold(IdleNum.zero));
                    
                    quests.Add(new QuestCropLvl(gTpl.GetFloorByIndex(8).defId, 125));

                    quests.Add(new QuestCollectCoins(5));

                    quests.Add(new QuestTotalCropLvl(numOfFloors * maxCropLvl));
                    break;
                default:
                    throw new UnityException("[QuestAISubControllerExt].GenerateQuest unsupported max type: " + gTpl.gardenMaxLvlType.ToString());
            }
            
            for (int i = 0; i < quests.Count; i++)
            {
                if (quests[i] is QuestCollectGold)
                {
                    quests[i].tgtProgress = CalcQuestCollectGoldReq(context, quests.Count, i);
                }

                // Only the _250 list has more than ten quests (25), so only it reaches position
                // 10, its floor-2 crop quest; shorter lists pay honey at every position.
                if (i == 10)
                {
                    // That position pays ChestLootboxKeyOutfitSmall with an argument of 3 instead
                    // of honey.
                    LootChest rewards = LootChest.ChestLootboxKeyOutfitSmall(3);
                    quests[i].rewardChoice = new LootChoice(rewards);
                }
                else
                {
                    // Other positions use base 30 with the case's step: 10, or 5 for _250.
                    LootChest rewards = GenRewardByQuestIndex(context, quests.Count, i, 30, defaultRewardMul);
                    quests[i].rewardChoice = new LootChoice(rewards);
                }
            }

            return quests.ToArray();
        }

        /// <summary>
        /// Sets gold targets on a log scale between a start cost and an end cost, so successive
        /// gold quests grow by a constant factor rather than a constant amount.
        /// </summary>
        private static IdleNum CalcQuestCollectGoldReq(GardenLogicContext context, int numQuests, int questIndex)
        {
            GardenTemplate gTpl = GardenTemplate.GetGardenTemplateById(context.Game.gardenTemplateId);
            int maxCropLvl = (int)gTpl.gardenMaxLvlType;
            
            // Floor index 1 at level 0 gives the low end; the highest floor index at three
            // quarters of the cap gives the high end, e.g. level 75 for a cap value of 100.
            FloorDef firstDef = gTpl.GetFloorDefByIndex(1);
            FloorDef lastDef = gTpl.GetFloorDefByIndex(gTpl.GetNumFloors() - 1);
            
            // Both ends are scaled by the same difficulty multiplier, so difficulty shifts every
            // target by the same factor.
            IdleNum difficultyMul = context.Game.gardenLvl.CalcDifficultyCostMul();

            IdleNum start = firstDef.GetBaseCostAtLvl(0) * difficultyMul;
            IdleNum end = lastDef.GetBaseCostAtLvl(MathUtil.RoundToInt(maxCropLvl * 0.75f)) * difficultyMul;

            IdleNum logStart = IdleNumUtil.Log10(start);
            IdleNum logEnd = IdleNumUtil.Log10(end);

            // Splits the log range into numQuests - 1 equal steps across all quest positions, not
            // just gold ones; logStr works out to logStart again.
            IdleNum stepLog = (logEnd - logStart) / (numQuests - 1);
            IdleNum logStr = logEnd - (stepLog * (numQuests - 1));
            
            // Example: start 100 and end 1,000,000 with 5 quests give logs 2 and 6 and a step of
            // 1, so position 2 gets log 4, which is 10,000 before scaling.
            IdleNum logTarget = stepLog * questIndex + logStr;

            // The 0.95 factor puts each target slightly below the interpolated cost, so 10,000
            // becomes 9,500 before RoundBelow1K.
            return IdleNumUtil.RoundBelow1K(IdleNumUtil.Pow(new IdleNum(10), logTarget) * 0.95);
        }

        /// <summary>
        /// Linear honey reward of baseVal + questIndex × mul, e.g. 30 + 4 × 10 = 70; numQuests does
        /// not enter the sum.
        /// </summary>
        private static LootChest GenRewardByQuestIndex(GardenLogicContext context, int numQuests, int questIndex, int baseVal = 30, int mul = 10)
        {
            int rewardVal = baseVal + questIndex * mul;
            
            return LootChest.ChestHoney(new IdleNum(rewardVal));
        }
        
        /// <summary>
        /// Pays out the current quest's chosen option; doneCallback gets true after a grant and
        /// false if a required ad was not rewarded, while invalid states throw instead of reporting
        /// false.
        /// </summary>
        public static void ClaimQuest(QuestAISubController subController, LogicContext context, int choiceIndex, System.Action<bool> doneCallback)
        {
            GardenLogicContext gContext = context as GardenLogicContext;
            Quest quest = gContext.Game.questManager.quest;
            if (quest == null)
            {
                throw new UnityException("[QuestAISubControllerExt].ClaimQuest No Quest!");
            }

            // Reaching the target exactly counts as complete.
            if (quest.curProgress < quest.tgtProgress)
            {
                throw new UnityException(string.Format("[QuestAISubControllerExt].ClaimQuest quest not complete progress {0} vs {1}", quest.curProgress, quest.tgtProgress));
            }

            // choiceIndex must address an entry of rewards; cost options are looked up with the
            // same index.
            if (choiceIndex < 0 || choiceIndex >= quest.rewardChoice.rewards.Length)
            {
                throw new UnityException(string.Format("[QuestAISubControllerExt].ClaimQuest invalid choice index {0} vs {1}", choiceIndex, quest.rewardChoice.rewards.Length));
            }

            LootChest curReward = quest.rewardChoice.rewards[choiceIndex];
            // costOptions may be absent; a null array and a null entry both mean the option is
            // claimed without a cost.
            LootChest curCostOption = quest.rewardChoice.costOptions?[choiceIndex];
            
            #region Timestamps
            double lastQuestsAt = gContext.Game.playerStatsManager.GetPlayerStat<double>(PlayerStat.LastQuestsAt);
            // Duration from the quest's start to the LastQuestsAt stat, floored at 0 so a start
            // time after that stat never logs a negative duration.
            double questDuration = Math.Max(0, (lastQuestsAt - quest.startAt));
            #endregion

            // All granting work is wrapped so it runs either at once or only after a rewarded ad.
            Action onContinue = () =>
            {
                // Store progession first
                int questsCompleted = gContext.Game.questManager.questsCompleted;

                gContext.Game.GrantLoot(curReward, AnalyticsSource.Quest);
                // Writes the new completion count, which GenerateQuest then uses as the index of
                // the next cached quest.
                gContext.Game.UpdateQuestCompleted(curReward, gContext.Game.questManager.questsCompleted + 1);

                // Clearing the quest first is required: otherwise the finished quest's reward
                // choice would make GenerateQuest return without handing out the next one.
                gContext.Game.SetNewQuest(null);
                GenerateQuest(subController, gContext);
                
                int pIndex = gContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.PoolIndex);
                int gIndex = gContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.GardenIndex);
                // TotalChapterComplete is raised by one for each claimed quest.
                gContext.Game.ModifyPlayerStatInt(PlayerStat.TotalChapterComplete, 1);

                // Logs the count captured before the claim, which is the zero-based position of
                // the quest just completed.
                SkyAnalyticsSubManager.LogQuestCompleted(pIndex, gIndex, questsCompleted, questDuration);

                doneCallback?.Invoke(true);
            };

            // A cost-free option completes synchronously, so doneCallback fires before ClaimQuest
            // returns.
            if (curCostOption == null)
            {
                onContinue?.Invoke();
                return;
            }

            // A cost is required for reward
            switch (curCostOption.specType)
            {
                // Only rewarded-ad costs are handled; any other cost type reaches the default case
                // and throws.
                case SpecType.RewardAd:
                    SkyAdsSubManager skyAdsSubManager = MetaManager.instance.GetSubManager<SkyAdsSubManager>();
                    // The claim finishes in the ad callback; until then the quest stays set and
                    // unclaimed.
                    context.ai.WatchAd("QuestGemMul", ((state) =>
                    {
                        // Any state other than SdkRewarded grants nothing and leaves the quest as
                        // it was, so a later ClaimQuest call finds the same quest.
                        if (state != AdViewState.SdkRewarded)
                        {
                            // Not rewarded. Fail
                            doneCallback?.Invoke(false);
                            return;
                        }

                        // Watched, continue
                        onContinue?.Invoke();
                    }));
                    break;
                default:
                    throw new UnityException("[QuestAISubControllerExt].ClaimQuest Unsupported Cost: " + curCostOption.specType.ToString());
            }
        }

        /// <summary>
        /// Periodic poll; it does nothing when no quest is set, for example once the whole cache
        /// has been completed.
        /// </summary>
        public static void OnUpdateFourFPS(QuestAISubController subController, LogicContext context, float deltaTime)
        {
            GardenLogicContext gContext = context as GardenLogicContext;
            Quest quest = gContext.Game.questManager.quest;
            if (quest == null)
            {
                return;
            }

            UpdateQuestProgress(subController, gContext);
        }

        /// <summary>
        /// Recomputes progress only for quest kinds derived from current game state; crate and gold
        /// quests are left alone here because their progress builds up through the event handlers
        /// below.
        /// </summary>
        private static void UpdateQuestProgress(QuestAISubController subController, GardenLogicContext gContext)
        {
            Quest quest = gContext.Game.questManager.quest;
            if (gContext.Game.questManager.quest is QuestCropLvl)
            {
                QuestCropLvl qCropLvl = quest as QuestCropLvl;
                Floor cropFloor = gContext.Game.floorManager.GetFloor(qCropLvl.cropTemplateId);
                // A missing floor reads as -1 so it counts as 0 after the increment; an existing
                // floor at level 0 counts as 1, which is why crop targets of 1 mean the floor
                // exists.
                int curLvl = (cropFloor == null ? -1 : cropFloor.lvl);
                curLvl++;

                gContext.Game.UpdateQuestProgress(new IdleNum(curLvl));
            }
            else if (quest is QuestTotalCropLvl)
            {
                // Total-level progress is set directly from the game's current total crop level
                // rather than accumulated.
                int curLvl = gContext.Game.GetCurrentTotalCropsLevel();

                gContext.Game.UpdateQuestProgress(new IdleNum(curLvl));
            }

            // Story progress is recomputed from the pool and garden indices on every poll, so it
            // can return to 0 after having been 1.
            if (quest is QuestStory)
            {
                int pIndex = gContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.PoolIndex);
                int gIndex = gContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.GardenIndex);
                if (StoryBeatAISubControllerExt.IsHaveCompletableStoryByGardenChapter(gContext, pIndex, gIndex) == false)
                {
                    // Quest progress is 1 if no more story bit to complete in chapter
                    gContext.Game.UpdateQuestProgress(IdleNum.one);
                }
                else
                {
                    // Else, set zero to quest progress
                    gContext.Game.UpdateQuestProgress(IdleNum.zero);
                }                
            }            
        }

        public static void OnModelEventItemBoxUpdatedHandler(GardenLogicContext gContext, ModelEventItemBoxUpdatedData eventData)
        {
            // Only crate-collection quests count item box changes.
            bool isCollectBoxQuest = (gContext.Game.questManager.quest != null && gContext.Game.questManager.quest is QuestCollectCoins);
            if (!isCollectBoxQuest)
            {
                return;
            }

            // Crates (new count) going from >0 to 0 is collection
            if (eventData.oldItemCount > 0 && eventData.newItemCount == 0)
            {
                // Each emptied box adds one, capped at the target: with a target of 3, a fourth
                // emptying leaves progress at 3.
                IdleNum newProg = gContext.Game.questManager.quest.curProgress;
                newProg += IdleNum.one;

                newProg = IdleNumUtil.Min(newProg, gContext.Game.questManager.quest.tgtProgress);

                gContext.Game.UpdateQuestProgress(newProg);
            }
        }

        public static void OnModelEventResourceUpdatedHandler(GardenLogicContext gContext, ModelEventResourceUpdatedData eventData)
        {
            // Only gold-collection quests count resource changes, and of those only soft-currency
            // gains.
            bool isCollectGold = (gContext.Game.questManager.quest != null && gContext.Game.questManager.quest is QuestCollectGold);
            if (!isCollectGold)
            {
                return;
            }

            if (eventData.specType != SpecType.SoftCurrency)
            {
                return;
            }

            if ((double)eventData.originalDelta <= 0)
            {
                // Net loss of Cash or none at all. Say nothing
                return;
            }

            IdleNum newProg = gContext.Game.questManager.quest.curProgress;
            // The positive gain is added in full, e.g. 1,200 progress plus a 500 gain gives 1,700
            // before clamping.
            newProg += eventData.originalDelta;

            // Clamping keeps progress from passing the target, and RoundBelow1K is applied to the
            // clamped value.
            newProg = IdleNumUtil.RoundBelow1K(IdleNumUtil.Min(newProg, gContext.Game.questManager.quest.tgtProgress));

            gContext.Game.UpdateQuestProgress(newProg);
        }
    }
}
