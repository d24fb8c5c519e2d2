/*
 * Runs the dig actions on the current treasure-hunt map held by context.game.treasureHuntManager.
 * DigSpot is the paid path: it checks and charges the dig cost, calls RevealDigSpot to roll a
 * reward from the spot's specType, records the spot in digIndexes, marks it claimed, grants the
 * loot and bumps the dig-count stat. AutoDig repeats that on shuffled undug spots. Once enough
 * spots are claimed, RevealAllLoot rolls results for the rest without charging or claiming them,
 * and ClaimAllRevealedLoot later grants those stored results. Reward rolls draw from
 * context.game.Random, so the order of calls changes outcomes.
 */
using System.Collections.Generic;
using System.Linq;
using Miraren.Numeric;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    public class TreasureHuntMapController
    {
        /// <summary>
        /// Takes the smallest of the perk's auto-dig count, the cookie count and the digs left on
        /// this map. For example, perk 3, 5 cookies and a max of 4 with 2 already dug gives min(3,
        /// 5, 2) = 2. A result of zero or below makes AutoDig dig nothing.
        /// </summary>
        public static int CalcAutoDigCount(GameLogicContext context)
        {
            var autoDigCount =
                context.game.CountPerkValue(SpecType.TreasureHuntAutoDigCount).RoundToInt();
            var cookies = context.game.GetResourceCount(SpecType.Cookie);
            var digCount = context.game.treasureHuntManager.treasureHuntMap.GetDugCount();
            var maxDigCount = TreasureHuntSettings.GetSettings().maxDigCountPerMap - digCount;

            // The cookie count is truncated to int by the cast before the comparison.
            return Mathf.Min(autoDigCount, (int) cookies, maxDigCount);
        }
        /// <summary>
        /// Digs CalcAutoDigCount spots picked at random from the undug ones. Each dig goes through
        /// DigSpot, so every dig charges its own cost and updates stats, and the results come back
        /// in dig order.
        /// </summary>
        public static TreasureHuntDigResult[] AutoDig(GameLogicContext context)
        {
            var results = new List<TreasureHuntDigResult>();
            var autoDigCount = CalcAutoDigCount(context);

            //get all undug spots
            var treasureHuntMap = context.game.treasureHuntManager.treasureHuntMap;
            var undugSpotsId = new List<int>();
             
            for (var i=0;i<treasureHuntMap.digSpots.Count;++i)
            {
                // Undug is judged by digIndexes, which holds list positions, while DigSpot takes
                // instance ids, so the ids are collected here.
                if (!treasureHuntMap.digIndexes.Contains(i))
                {
                    undugSpotsId.Add(treasureHuntMap.digSpots[i].instanceId);
                }
            }

            // Shuffling and then taking the first autoDigCount entries picks distinct spots at
            // random.
            undugSpotsId = ArrayUtil.ShuffleList(undugSpotsId, context.game.Random);

            //dig
            for (var i=0;i<autoDigCount;++i)
            {
                results.Add(DigSpot(context, undugSpotsId[i]));
            }

            return results.ToArray();
        }

        /// <summary>
        /// Rolls a reward for one spot from its specType, then applies the first-dig tutorial
        /// override and the special-unit buff bonus. It stores the result on the spot without
        /// charging cost, granting loot or marking the spot claimed; callers handle those.
        /// </summary>
        static TreasureHuntDigResult RevealDigSpot(GameLogicContext context, int digSpotInstanceId)
        {
            var treasureHuntMap = context.game.treasureHuntManager.treasureHuntMap;

            var index = treasureHuntMap.GetDigSpotIndex(digSpotInstanceId);
            if (index < 0)
            {
                throw new UnityException(
                    "[TreasureHuntMapController].DigSpot Failed to Find PlacementId: " + index);
            }

            var digSpot = treasureHuntMap.digSpots[index];
            if (digSpot.isClaimed)
            {
                throw new UnityException(
                    "[TreasureHuntMapController].DigSpot Spot already isClaimed: " + digSpotInstanceId);
            }

            var specType = digSpot.specType;

            TreasureHuntDigResult digResult = null;

            switch (specType)
            {
                case SpecType.Coin:
                    digResult = RollGold(context.game);
                    break;
                case SpecType.Gem:
                    digResult = RollGems(context.game);
                    break;
                case SpecType.IngredientFlour:
                    digResult = RollFlour(context.game);
                    break;
                case SpecType.ItemSkin:
                    digResult = RollSkins(context.game);
                    break;
                default:
                    throw new UnityException(
                        "TreasureHuntMapController.DigSpot Unsupported specType: " + specType);
            }

            digResult.digSpotInstanceId = digSpotInstanceId;
                
            // A dig-count stat of zero means the player has never dug, so the rolled reward is
            // replaced by the fixed tutorial reward while the rolled weight stays. The stat only
            // rises in DigSpot, after this runs, so reveals from RevealAllLoot don't advance it.
            if (context.game.playerStatsManager.GetStats(PlayStats.TreasureHuntDigCounts) <= 0)
            {
                digResult.reward = TreasureHuntSettings.GetSettings().tutorialFirstReward;
            }

            //add speical buff
            {
                // The buff manager receives the final reward and fills this list with extra
                // chests, which ClaimRewards grants alongside the main reward.
                var bonusRewardsProxy = new List<LootData.Chest>();
                SpecialUnitsBuffManager.OnBuffTreasureHuntDigGetBonus(context, digResult.reward, bonusRewardsProxy);

                digResult.bonusRewards = bonusRewardsProxy;
            }

            // Storing the result on the spot is what lets ClaimAllRevealedLoot find revealed but
            // unclaimed spots later.
            digSpot.digResult = digResult;

            return digResult;
        }

        /// <summary>
        /// Performs one paid dig on the spot with the given instance id and returns its result. It
        /// throws if the id is unknown, the spot is already claimed or the player can't afford the
        /// dig cost.
        /// </summary>
        public static TreasureHuntDigResult DigSpot(GameLogicContext context, int digSpotInstanceId)
        {
            var treasureHuntMap = context.game.treasureHuntManager.treasureHuntMap;

            var index = treasureHuntMap.GetDigSpotIndex(digSpotInstanceId);
            if (index < 0)
            {
                throw new UnityException("[TreasureHuntMapController].DigSpot Failed to Find PlacementId: " + index);
            }

            var digSpot = treasureHuntMap.digSpots[index];
            if (digSpot.isClaimed)
            {
                throw new UnityException(
                    "[TreasureHuntMapController].DigSpot Spot already claimed: " + digSpotInstanceId);
            }

            //costs for dig
            {
                // The cost is checked and taken before anything on the spot changes.
                var costs = context.game.GetTreasureHuntDigCost();
                if (!context.game.IsHaveEnough(costs))
                {
                    throw new UnityException("[TreasureHuntMapController].DigSpot insufficient dig cost");
                }

                context.game.ConsumeCost(costs);
            }

            var digResult = RevealDigSpot(context, digSpotInstanceId);

            // digIndexes stores the list position, not the instance id; AutoDig reads it to find
            // undug spots.
            treasureHuntMap.digIndexes.Add(index);

            // Once claimed, the spot is excluded from RevealAllLoot and ClaimAllRevealedLoot.
            digSpot.isClaimed = true;

            ClaimRewards(context.game, digResult);

            context.game.ModifyPlayStats(PlayStats.TreasureHuntDigCounts, 1, "TreasureHuntMapController");

            return digResult;
        }

        /// <summary>
        /// Grants the main reward followed by every bonus chest through GrantLoot; a null result
        /// grants nothing.
        /// </summary>
        static void ClaimRewards(CoreGame game, TreasureHuntDigResult result)
        {
            if (result == null)
            {
                return;
            }

            var rewards = new List<LootData.Chest>() {result.reward};

            rewards.AddRange(result.bonusRewards);

            foreach (var reward in rewards)
            {
                game.GrantLoot(reward);
            }
        }

        /// <summary>
        /// Only allowed once the number of claimed spots reaches maxDigCountPerMap. It then rolls
        /// and stores a result for each unclaimed spot, free of cost and without claiming, and
        /// returns their positions in digSpots. For example, 5 spots with a max of 3 and spots 0, 2
        /// and 4 claimed returns [1, 3].
        /// </summary>
        public static IEnumerable<int> RevealAllLoot(GameLogicContext context)
        {
            var treasureHuntMap = context.game.treasureHuntManager.treasureHuntMap;

            // Check if the map has been fully dug
            {
                int digCount = 0;
                for (int i = 0; i < treasureHuntMap.digSpots.Count; i++)
                {
                    // This counts isClaimed spots rather than digIndexes, so spots claimed through
                    // ClaimAllRevealedLoot also count.
                    if (treasureHuntMap.digSpots[i].isClaimed)
                    {
                        digCount++;
                    }
                }

                int maxDigCount = TreasureHuntSettings.GetSettings().maxDigCountPerMap;
                
                if (digCount < maxDigCount)
                {
                    throw new UnityException("[TreasureHuntMapController].RevealAllLoot can only be called when we have dug at least: " + maxDigCount + " times");
                }
            }
            
            var digResults = new List<int>();
            
            for (var i = 0; i < treasureHuntMap.digSpots.Count; ++i)
            {
                if (treasureHuntMap.digSpots[i].isClaimed == false)
                {
                    RevealDigSpot(context, treasureHuntMap.digSpots[i].instanceId);
                    
                    digResults.Add(i);
                }
            }

            return digResults;
        }

        /// <summary>
        /// Grants every spot that has a stored result but isn't claimed yet, which after
        /// RevealAllLoot is each spot it revealed, and returns those results in map order.
        /// digIndexes is left unchanged here.
        /// </summary>
        public static List<TreasureHuntDigResult> ClaimAllRevealedLoot(GameLogicContext context)
        {
            var results = new List<TreasureHuntDigResult>();
            var treasureHuntMap = context.game.treasureHuntManager.treasureHuntMap;

            for (var i = 0; i < treasureHuntMap.digSpots.Count; ++i)
            {
                if (treasureHuntMap.digSpots[i].isClaimed == false &&
                    treasureHuntMap.digSpots[i].digResult != null)
                {
                    // The spot is claimed before granting, so a second call skips it.
                    treasureHuntMap.digSpots[i].isClaimed = true;
                    ClaimRewards(context.game, treasureHuntMap.digSpots[i].digResult);

                    results.Add(treasureHuntMap.digSpots[i].digResult);
                }
            }

            return results;
        }

        /// <summary>
        /// Picks a scale by roll band: a roll up to 62% gives 10%, up to 96.9% gives 20%, up to
        /// 99.9% gives 30%, and above that 60%. The scale multiplies the chest coin/gem perk value
        /// and is rounded to a long acorn amount. For example, perk 500 in the first band gives 50
        /// acorns.
        /// </summary>
        static TreasureHuntDigResult RollGold(CoreGame game)
        {
            var bonusLootChance = game.Random.Range(SkyNum.Zero, SkyNum.One);
            SkyNum amountScale = 1;
            byte weight = 0;

            if (bonusLootChance <= 62.Percent())
            {
                amountScale = 10.Percent();
                weight = 10;
            }
            else if (bonusLootChance <= (SkyNum) 969 / (SkyNum) 1000)
            {
                amountScale = 20.Percent();
                weight = 30;
            }
            else if (bonusLootChance <= (SkyNum) 999 / (SkyNum) 1000)
            {
                amountScale = 30.Percent();
                weight = 20;
            }
            else
            {
                amountScale = 60.Percent();
                weight = 10;
            }

            SkyNum mod = game.CountPerkValue(SpecType.ModifierChestCoinGemBonus);
            var acorns = LootData.Chest.ChestAcorn((amountScale * mod).RoundToLong());

            return new TreasureHuntDigResult(acorns, weight);
        }

        /// <summary>
        /// Gives fixed gem counts by band: a roll up to 95% gives 5 gems, up to 99% gives 10, and
        /// above that 20. Each band passes its own byte weight into the result.
        /// </summary>
        static TreasureHuntDigResult RollGems(CoreGame game)
        {
            var bonusLootChance = game.Random.Range(SkyNum.Zero, SkyNum.One);
            var numGems = 0;
            byte weight = 0;

            if (bonusLootChance <= 95.Percent())
            {
                numGems = 5;
                weight = 10;
            }
            else if (bonusLootChance <= 99.Percent())
            {
                numGems = 10;
                weight = 20;
            }
            else
            {
                numGems = 20;
                weight = 40;
            }

            var gems = LootData.Chest.ChestGems(numGems);

            return new TreasureHuntDigResult(gems, weight);
        }

        /// <summary>
        /// Uses the same bands as RollGold (62%, 96.9%, 99.9%) but gives fixed flour counts of 250,
        /// 500, 1000 and 2000.
        /// </summary>
        static TreasureHuntDigResult RollFlour(CoreGame game)
        {
            var bonusLootChance = game.Random.Range(SkyNum.Zero, SkyNum.One);
            var numFlours = 0;
            byte weight = 0;

            if (bonusLootChance <= 62.Percent())
            {
                numFlours = 250;
                weight = 10;
            }
            else if (bonusLootChance <= (SkyNum) 969 / (SkyNum) 1000)
            {
                numFlours = 500;
                weight = 20;
            }
            else if (bonusLootChance <= (SkyNum) 999 / (SkyNum) 1000)
            {
                numFlours = 1000;
                weight = 30;
            }
            else
            {
                numFlours = 2000;
                weight = 40;
            }

            var chest = LootData.Chest.ChestIngredientFlour(numFlours);

            return new TreasureHuntDigResult(chest, weight);
        }

        /// <summary>
        /// Rolls twice: first a share of the shard bonus perk for the amount, then a rarity. The
        /// skin is then drawn from skins of that rarity whose starsReq lies between 0 and the star
        /// perk count.
        /// </summary>
        static TreasureHuntDigResult RollSkins(CoreGame game)
        {
            var shardBonusPerk = game.CountPerkValue(SpecType.ModifierTreasureHuntShardBonus);

            var shardsPercent = SkyNum.One;
            var bonusLootChance = game.Random.Range(SkyNum.Zero, SkyNum.One);
            byte weight = 0;

            if (bonusLootChance <= 50.Percent())
            {
                shardsPercent = 33.Percent();
                weight = 10;
            }
            else if (bonusLootChance <= 83.Percent())
            {
                shardsPercent = 50.Percent();
                weight = 20;
            }
            else
            {
                shardsPercent = 100.Percent();
                weight = 30;
            }

            // For example, perk 10 in the lowest band gives 10 × 33% = 3.3, rounded to 3; the
            // floor below raises smaller results to 3.
            int amount = (shardBonusPerk * shardsPercent).RoundToInt();
            //Ensure min 3 skin shard reward
            amount = Mathf.Max(3, amount);

            bonusLootChance = game.Random.Range(SkyNum.Zero, SkyNum.One);
            var availableSkins = new List<SkinData>();

            // The rarity split is 67% rare, 23% epic and 10% legendary.
            if (bonusLootChance <= 67.Percent())
            {
                availableSkins.AddRange(SkinData.GetSkinsByRarity(SkinData.Rarity.Rare));
            }
            else if (bonusLootChance <= 90.Percent())
            {
                availableSkins.AddRange(SkinData.GetSkinsByRarity(SkinData.Rarity.Epic));
            }
            else
            {
                availableSkins.AddRange(SkinData.GetSkinsByRarity(SkinData.Rarity.Legendary));
            }

            var stardCount = game.CountPerkValue(SpecType.ModifierStarExtraSkinLootCount).RoundToInt();

            for (var i = 0; i < availableSkins.Count; ++i)
            {
                if (availableSkins[i].starsReq >= 0 && availableSkins[i].starsReq <= stardCount)
                {
                    continue;
                }

                // Removing shifts the next skin into slot i, so i is stepped back to test it.
                availableSkins.RemoveAt(i);
                i--;
            }

            // The skin is picked from the filtered list by a random index.
            var skinId = availableSkins[game.Random.Range(0, availableSkins.Count)].templateId;
            var chest = LootData.Chest.ChestSkinShard(skinId, amount);

            return new TreasureHuntDigResult(chest, weight);
        }
    }
}
