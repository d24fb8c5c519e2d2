/*
 * Builds merge-board orders: the items each order asks for, its coin and boss rewards, and the
 * unit that hands it out. GenerateNextOrder reads the next order symbol and sends 'C' to a custom
 * path, and every other symbol to a symbol-driven path. The custom path targets the series where
 * board energy most exceeds what open orders already demand. The symbol path splits a target value
 * into one to three parts and draws a series for each part by comparing simulated series weights
 * with the order history. Both paths read orderItemGen state (series weights, energy multipliers,
 * order memory), which CheckSimulatedSeriesWeights rebuilds by simulating generators whenever it
 * is dirty, and both measure an item's value and energy as 2 to the power of its index in its
 * series.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Holds no fields of its own; order state is read from and written to
    /// game.mergeEventManager.orders.
    /// </summary>
    public static class MergeHouseOrderGenAISubController
    {
        /// <summary>
        /// Upper bound on numOrderSets when scaling order target values, so target growth stops
        /// after 15 sets.
        /// </summary>
        private const int ORDERS_REWARD_MAX_SETS = 15;
        /// <summary>
        /// Lower cap applied only to 'S' orders, whose targets stop growing after 10 sets.
        /// </summary>
        private const int ORDERS_EASY_REWARD_MAX_SETS = 10;

        /// <summary>
        /// Debug helper that creates one placed board item for each item id in the most recent
        /// order.
        /// </summary>
        public static void TestSpawnItems(HouseGame game)
        {
            var mergeEventDef = MergeEventDef.GetActive();
            var mergeEventController = MergeEventController.GetActiveMergeEventController(game);

            var order = game.mergeEventManager.orders.orders.LastOrDefault();
            foreach (var curItem in order.itemIds)
            {
                // The nearest vacant location to (0,0) is searched again for each item, after the
                // previous item has been created.
                MergeSpawnContextBoard spawnContext = new MergeSpawnContextBoard(game.mergeEventManager.board.FindClosestVacantLoc(game, new Vector2Int(0, 0)));
                game.MergeBoardCreateItem(curItem, spawnContext, MergeItemStatus.PLACED, true);
            }
        }

        /// <summary>
        /// generates an order + rewards
        /// </summary>
        /// <param name="game"></param>
        /// <param name="controller"></param>
        /// <returns></returns>
        public static MergeOrder GenerateNextOrder(HouseGame game, MergeEventController controller)
        {
            // The symbol from orderSize decides the path: 'C' goes to the custom series-balancing
            // generator, and any other character goes to the symbol-driven generator, which also
            // treats 'T' and 'B' specially.
            char orderSymbol = game.mergeEventManager.orders.orderSize.GetNextOrderSymbol(game);
            MergeOrder order = null;

            if (orderSymbol == 'C')
            {
                order = GenerateNextOrderCustom(game, controller);
            }
            else
            {
                order = GenerateNextOrderBySymbol(game, controller, orderSymbol);
            }

            return order;
        }

        /// <summary>
        /// Picks the series with the largest gap between energy held on the board and energy
        /// already demanded by open orders, then fills an order from that series alone. Falls back
        /// to an 'M' order when no gap reaches 32 or when no item fits.
        /// </summary>
        private static MergeOrder GenerateNextOrderCustom(HouseGame game, MergeEventController controller)
        {
            // Must run first, because the board energy tally below reads simulatedSeriesWeights
            // and seriesEnergyCostMul, which are only current after a dirty state has been
            // rebuilt.
            CheckSimulatedSeriesWeights(game, controller);

            var simulatedSeriesWeights = game.mergeEventManager.orders.orderItemGen.simulatedSeriesWeights;
            var basicSeriesEnergyCost = CountEnergyCostForBasicUnlockedItems(game, controller, game.mergeEventManager.orders.orderItemGen.simulatedSeriesWeights, game.mergeEventManager.orders.orderItemGen.seriesEnergyCostMul);
            var orderSeriesEnergyCost = CountEnergyCostForOrders(game);

            string seriesId = null;
            // Starting at -1 lets any series with a non-negative gap win. If basicSeriesEnergyCost
            // is empty, seriesId stays null and the difference stays -1, so the check below routes
            // to the 'M' fallback before seriesId is used.
            float difference = -1;
            foreach (var kv in basicSeriesEnergyCost)
            {
                float allSeriesEnergyCost = kv.Value;
                // A series with no open orders counts as zero demand, so its whole board energy
                // becomes the gap.
                float curSeriesEnergyCost = orderSeriesEnergyCost.ContainsKey(kv.Key) ? orderSeriesEnergyCost[kv.Key] : 0;
                float curDifference = allSeriesEnergyCost - curSeriesEnergyCost;

                if (curDifference > difference)
                {
                    difference = curDifference;
                    seriesId = kv.Key;
                }
            }

            // Example: board energy 120 and order demand 100 in the best series give a gap of 20,
            // which is too small, so an ordinary 'M' order is generated instead.
            if (difference < 32)
            {
                return GenerateNextOrderBySymbol(game, controller, 'M');
            }

            // Takes 80 to 100 percent of the gap, then caps it at a freshly rolled boss-order
            // target. Example: a gap of 100 with a roll of 0.9 gives 90, and if the 'B' target
            // rolls 45, the order aims at 45.
            float tgtValue = MathUtil.RoundToInt(difference * game.rng.Range(0.8f, 1f));
            tgtValue = Mathf.Min(GetOrderTgtValue(game, 'B'), tgtValue);

            // now loop through all the items - find all the items smaller then the tgtValue - do these qualify + check their rewards & add to our chances

            var seriesTemplate = MBItemSeriesTemplate.GetById(seriesId);

            // Holds the best of the attempts below. It stays null if every attempt totals zero
            // value.
            List<MBItemTemplate> bestItems = null;
            int bestItemsTotalValue = 0;

            List<MBItemTemplate> curItems = new List<MBItemTemplate>();
            int curItemsTotalValue = 0;

            // Twenty random splits of the target are tried, and the one whose picked items sum to
            // the highest order value is kept; on a tie the earlier attempt stays.
            for (int i = 0; i < 20; i++)
            {
                var tgtValues = GetOrderTgtValues(game, MathUtil.RoundToInt(tgtValue));
                curItems.Clear();
                curItemsTotalValue = 0;

                for (int j = 0; j < tgtValues.Count; j++)
                {
                    int curTgtValue = tgtValues[j];

                    // curItems is passed as the ignore list, so the same template is not picked
                    // twice within one order.
                    var item = GetHighestOrderValueLessThanTgt(seriesTemplate, curTgtValue, curItems);

                    if (item != null)
                    {
                        curItems.Add(item);
                        curItemsTotalValue += item.orderValue;
                        SkyDebug.Log($"[MergeHouseAISubControllerExt].GenerateNextOrder tgtValue ({curTgtValue}) series ({item.mbSeriesId}) Found {item.templateId}");
                    }
                }

                if (curItemsTotalValue > bestItemsTotalValue)
                {
                    bestItemsTotalValue = curItemsTotalValue;
                    // Copied because curItems is cleared and reused on the next attempt.
                    bestItems = new List<MBItemTemplate>(curItems);
                }
            }

            if (bestItems != null && bestItems.Count > 0)
            {
                // The coin reward equals the summed order value of the chosen items, with a
                // minimum of 1.
                List<LootChest> rewards = new List<LootChest>()
                {
                    // coins
                    new LootChest(controller.GetMergeCurrency(), new IdleNum(Mathf.Max(MathUtil.RoundToInt(bestItemsTotalValue), 1)), null)
                };

                // Shuffled so the item order in the order does not follow the order of the split
                // parts.
                bestItems = ArrayUtil.ShuffleList(bestItems, game.rng);

                // orderUUID is pre-incremented, so the new order takes the next id and the counter
                // keeps the last id issued.
                MergeOrder order = new MergeOrder() 
                { 
                    orderId = ++game.mergeEventManager.orders.orderUUID,
                    itemIds = bestItems.Select(item => item.templateId).ToList(),
                    rewards = rewards.ToArray(), 
                    orderSymbol = $"{'C'}", 
                    unitTemplateId = GetNextOrderUnit(game, controller, 'C')
                };

                return order;
            }

            // Reached when no attempt found any item at or below its part target.
            return GenerateNextOrderBySymbol(game, controller, 'M');
        }

        /// <summary>
        /// Walks the series in template order, skipping items with zero order value or already in
        /// ignoreList. It stops at the first remaining item whose orderValue exceeds tgtValue and
        /// returns the last item passed before that point, or null if none. Example: values 2, 4,
        /// 8, 16 with target 10 return the item valued 8; with that item already ignored, they
        /// return the item valued 4.
        /// </summary>
        private static MBItemTemplate GetHighestOrderValueLessThanTgt(MBItemSeriesTemplate seriesTemplate, int tgtValue, List<MBItemTemplate> ignoreList)
        {
            MBItemTemplate item = null;

            for (int i = 0; i < seriesTemplate.mbItemIds.Length; i++)
            {
                var itemTemplate = MBItemTemplate.GetById(seriesTemplate.mbItemIds[i]);
                if (itemTemplate.orderValue == 0)
                {
                    continue;
                }

                if (ignoreList.Contains(itemTemplate))
                {
                    continue;
                }

                if (itemTemplate.orderValue > tgtValue)
                {
                    break;
                }
                item = itemTemplate;
            }

            return item;
        }

        /// <summary>
        /// Rebuilds orderItemGen from a fresh generator simulation only when it reports dirty.
        /// Otherwise the cached weights, energy multipliers and highest series indices are kept.
        /// </summary>
        private static void CheckSimulatedSeriesWeights(HouseGame game, MergeEventController controller)
        {
            if (!game.mergeEventManager.orders.orderItemGen.IsDirty())
            {
                return;
            }

            SkyDebug.Log("[MergeHouseAISubControllerExt].GenerateNextOrder orderItemGen is dirty, regenerating");

            SimulateAllSpawnersToGetSeriesWeightAndEnergyMul(
                game,
                controller,
                out var seriesWeight,
                out var energyMul,
                out var highestSeriesIndex);

            game.mergeEventManager.orders.orderItemGen.Init(seriesWeight, energyMul, highestSeriesIndex);
        }

        /// <summary>
        /// Builds an order for a given symbol. It rolls a target value, makes twenty attempts at
        /// splitting it into parts with a drawn series per part, and keeps the attempt with the
        /// best combined priority. 'T' orders then get a fixed town item, and 'B' orders get extra
        /// boss rewards.
        /// </summary>
        private static MergeOrder GenerateNextOrderBySymbol(HouseGame game, MergeEventController controller, char orderSymbol)
        {
            // Example: 'M' at 4 sets gives 12 plus 2.5 times 4 to the 1.15 (about 12.3) scaled by
            // 0.75 to 1.25, so roughly 21 to 27.
            int tgtValue = GetOrderTgtValue(game, orderSymbol);

            SkyDebug.Log("[MergeHouseAISubControllerExt].GenerateNextOrder Target Value: " + tgtValue.ToString());

            List<MBItemTemplate> curItems = null;
            int curItemsTotalValue = 0;
            float curTgtValuesPriority = 0;

            // these next step things were decided (ideally should be controlled by client), ideally it'll be less en matched then this formula,
            // but it seems that after a large amount of purchases it will always be going towards a certain gen... it'll be up to gameplay testing whether or not we need to re evaluate
            // we should have a large enough pool of items so that it is diverse enough so that we dont need this

            for (int i = 0; i < 20; i++)
            {
                SkyDebug.Log("[MergeHouseAISubControllerExt].GenerateNextOrder Attempt: " + i.ToString());

                var tgtValues = GetOrderTgtValues(game, tgtValue);
                // A new list is made for each attempt, so a winning attempt can be kept by
                // reference.
                var bestItems = new List<MBItemTemplate>();
                int bestItemsTotalValue = 0;

                // Memory seeded from orderSeriesMemory and updated with each item picked during
                // this attempt.
                var simulatedOrderSeriesMemory = new MergeOrderCostMemory(game.mergeEventManager.orders.orderItemGen.orderSeriesMemory);

                // Runs inside the loop so the series draw below reads weights that have been
                // rebuilt if the generator state became dirty.
                CheckSimulatedSeriesWeights(game, controller);

                // The lowest priority of any part's series becomes the attempt's priority, so one
                // poorly needed series lowers the whole attempt.
                var aggSeriesPriority = 1f;

                for (int j = 0; j < tgtValues.Count; j++)
                {
                    int curTgtValue = tgtValues[j];
                    // Draws a series weighted toward those ordered less than the simulation
                    // expects, and returns that series' priority on a 0 to 1 scale.
                    GetNextOrderSeries(game.rng, game.mergeEventManager.orders.orderItemGen, curTgtValue,out var nextSeriesId, out var seriesPriority);
                    aggSeriesPriority = Mathf.Min(aggSeriesPriority, seriesPriority);

                    var series = MBItemSeriesTemplate.GetById(nextSeriesId);

                    // find the largest item in this series that matches the series criteria
                    MBItemTemplate item = GetHighestOrderValueLessThanTgt(series, curTgtValue, bestItems);

                    // Walks the same series again with the same rules: skip items already picked
                    // or with zero value, stop at the first item above the part target, and keep
                    // the last item passed.
                    for (int k = 0; k < series.mbItemIds.Length; k++)
                    {
                        var itemTemplate = MBItemTemplate.GetById(series.mbItemIds[k]);

                        if (bestItems.Contains(itemTemplate))
                        {
                            continue;
                        }

                        if (itemTemplate.orderValue == 0)
                        {
                            continue;
                        }

                        if (itemTemplate.orderValue > curTgtValue)
                        {
                            break;
                        }
                        item = itemTemplate;
                    }

                    // A part with no fitting item is dropped, so an order can end up with fewer
                    // items than parts and a total below the target.
                    if (item != null)
                    {
                        bestItems.Add(item);
                        bestItemsTotalValue += item.orderValue;
                        simulatedOrderSeriesMemory.OnOrdererdItems(new string[] {item.templateId}, game.mergeEventManager.orders.orderItemGen.seriesEnergyCostMul, 1f);
                        SkyDebug.Log($"[MergeHouseAISubControllerExt].GenerateNextOrder tgtValue ({curTgtValue}) series ({nextSeriesId}) Found {item.templateId}");
                    }
                    else
                    {
                        SkyDebug.Log($"[MergeHouseAISubControllerExt].GenerateNextOrder tgtValue ({curTgtValue}) series ({nextSeriesId}) Not Found");
                    }
                }

                // Attempts that picked no items never compete.
                if (bestItems.Count > 0)
                {
                    // (15 - 20) we're finding that multiple orders repeats are getting added sometimes

                    var isSameOrder = game.mergeEventManager.orders.IsHaveSameOrder(bestItems.Select(item => item.templateId));
                    // An attempt that matches an existing order keeps a tenth of its priority. It
                    // wins only if every other attempt scores ten times lower, or if it is the
                    // first candidate.
                    float isSameOrderMul = isSameOrder ? 0.1f : 1f;

                    float itemCombinedPriority = isSameOrderMul * aggSeriesPriority;
                    // The null test makes the first non-empty attempt win even when its priority
                    // is zero.
                    if (itemCombinedPriority > curTgtValuesPriority || curItems == null)
                    {
                        curItems = bestItems;
                        curTgtValuesPriority = itemCombinedPriority;
                        curItemsTotalValue = bestItemsTotalValue;

                        SkyDebug.Log($"[MergeHouseAISubControllerExt].GenerateNextOrder Setting new curItems: {curItems} seriesPriority: {aggSeriesPriority} isSameOrder: {isSameOrderMul} Combined: {itemCombinedPriority}");
                    }
                }

            }

            // Town orders replace whatever was picked with one item. That item is the third entry
            // of the series spawned as filler by the first item of the first order def's required
            // series.
            if (orderSymbol == 'T')
            {
                var townSeries = MBItemSeriesTemplate.GetById(MBItemTemplate.GetById((MBItemTemplate.GetById(MBItemSeriesTemplate.GetById(controller.GetOrderDefs().FirstOrDefault().reqSeries).mbItemIds[0]) as MBGenItemTemplate).spawnFillerItemId).mbSeriesId);
                curItems.Clear();
                var townItemTemplate = MBItemTemplate.GetById(townSeries.mbItemIds[2]);
                curItems.Add(townItemTemplate);
                curItemsTotalValue = townItemTemplate.orderValue;
            }

            // The coin reward equals the summed order value of the final items, with a minimum of
            // 1.
            List<LootChest> loot = new List<LootChest>()
            {
                // coins
                new LootChest(controller.GetMergeCurrency(), new IdleNum(Mathf.Max(MathUtil.RoundToInt(curItemsTotalValue), 1)), null)
            };

            if (orderSymbol == 'B')
            {
                // Boss rewards come from the controller and depend on the current number of order
                // sets.
                loot.AddRange(controller.GetBossOrderRewards(game, game.mergeEventManager.orders.orderSize.numOrderSets));
            }

            // Only reachable when all twenty attempts picked no item.
            if (curItems == null)
            {
                throw new UnityException("[MergeHouseAISubControllerExt].GenerateNextOrder tgtItems is null!");
            }

            curItems = ArrayUtil.ShuffleList(curItems, game.rng);

            // Records the chosen items in the live order memory with 0.8 as the last argument;
            // special orders pass 1 instead.
            game.mergeEventManager.orders.orderItemGen.OnOrdererdItems(curItems.Select(itemTemplate => itemTemplate.templateId).ToArray(), 0.8f);

            MergeOrder order = new MergeOrder() { 
                orderId = ++game.mergeEventManager.orders.orderUUID,
                itemIds = curItems.Select(item => item.templateId).ToList(),
                rewards = loot.ToArray(), 
                orderSymbol = $"{orderSymbol}", 
                unitTemplateId = GetNextOrderUnit(game, controller, orderSymbol) 
            };

            return order;
        }

        /// <summary>
        /// Picks the unit that gives the order. Boss orders get the first boss id whose template
        /// exists and that no open order uses. Other orders choose at random among units whose
        /// required set count is at most numOrderSets, that no open order uses, and whose template
        /// exists. When there is no candidate, a fixed mystery-gift unit template id is used.
        /// </summary>
        private static string GetNextOrderUnit(HouseGame game, MergeEventController controller, char orderSymbol)
        {
            var unitTemplateIds = controller.GetOrderUnitTemplatesBySets();
            // Pooled list, released only after the random pick has read from it.
            var availableTemplates = ListPool<string>.Get();

            var numSets = game.mergeEventManager.orders.orderSize.numOrderSets;

            // boss orders use a special list - first find those, for boss orders only grant the boss IFF its not on the current list
            if (orderSymbol == 'B')
            {
                var bossIds = controller.GetBossUnitIds();
                foreach (var bossId in bossIds)
                {
                    // Stops after the first eligible boss, so the order of the boss list decides
                    // which boss appears.
                    if (availableTemplates.Count > 0)
                    {
                        break;
                    }

                    // that we have this template!
                    if (UnitTemplate.GetUnitById(bossId) == null)
                    {
                        continue;
                    }

                    bool foundUnitInOrders = game.mergeEventManager.orders.orders.FirstOrDefault(curOrder => curOrder.unitTemplateId == bossId) != null;
                    if (foundUnitInOrders)
                    {
                        continue;
                    }

                    availableTemplates.Add(bossId);
                }
            }
            else
            {
                // otherwise find the set of quests that we dont have!
                foreach (var kv in unitTemplateIds)
                {
                    // check that the number of sets needed is what
                    if (kv.value > numSets)
                    {
                        continue;
                    }

                    bool foundUnitInOrders = game.mergeEventManager.orders.orders.FirstOrDefault(curOrder => curOrder.unitTemplateId == kv.key) != null;

                    // that we dont have this unit?
                    if (foundUnitInOrders)
                    {
                        continue;
                    }

                    // that we have this template!
                    if (UnitTemplate.GetUnitById(kv.key) == null)
                    {
                        continue;
                    }

                    availableTemplates.Add(kv.key);
                }

            }

            if (availableTemplates.Count <= 0)
            {
                // Fallback so the random pick below always has at least one entry.
                availableTemplates.Add("MMysteryGiftEpicUnitTemplate");
            }

            string templateId = availableTemplates[game.rng.Range(0, availableTemplates.Count)];
            ListPool<string>.Release(availableTemplates);
            return templateId;
        }

        /// <summary>
        /// The target value grows as a power of the clamped set count: base plus mul times sets to
        /// the pow, times a roll. Only the mul term is scaled by the 0.75 to 1.25 roll, so the base
        /// is always added in full. The default parameters (6, 2.3, 1.2) apply to any symbol other
        /// than M, L, B and X, including 'S'.
        /// </summary>
        private static int GetOrderTgtValue(HouseGame game, char orderSymbol)
        {
            float pow = 1.2f;
            float mul = 2.3f;
            float baseTgtValue = 6f;
            if (orderSymbol == 'M')
            {
                pow = 1.15f;
                mul = 2.5f;
                baseTgtValue = 12f;
            }
            else if (orderSymbol == 'L')
            {
                pow = 1.15f;
                mul = 3f;
                baseTgtValue = 25f;
            }
            else if (orderSymbol == 'B')
            {
                pow = 1.15f;
                mul = 4f;
                baseTgtValue = 30f;
            }
            else if (orderSymbol == 'X')
            {
                pow = 1.15f;
                mul = 6f;
                baseTgtValue = 50f;
            }

            // Clamping to 1 through 15 makes zero sets act like one set and stops growth past 15.
            int numOrderSets = Mathf.Clamp(game.mergeEventManager.orders.orderSize.numOrderSets, 1, ORDERS_REWARD_MAX_SETS);

            // Example: 'S' at 13 sets is treated as 10 sets. That gives 6 plus 2.3 times 10 to the
            // 1.2 (about 36.5) times the roll, so about 33 to 52.
            if (orderSymbol == 'S')
            {
                numOrderSets = Mathf.Min(numOrderSets, ORDERS_EASY_REWARD_MAX_SETS);
            }

            float x = numOrderSets;
            return (MathUtil.RoundToInt(baseTgtValue + (mul * Mathf.Pow(x, pow)) * game.rng.Range(0.75f, 1.25f)));
        }

        /// <summary>
        /// Splits a target into one, two or three part targets, with chances of about 0.33, 0.34
        /// and 0.33. Two-part splits are 50/50 or 75/25 with equal chance. Three-part splits are
        /// 33/34/33, 15/50/15 or 30/60/10, about a third each; the 15/50/15 split sums to 80
        /// percent of the target. Each part is rounded on its own, so a target of 24 split 75/25
        /// gives 18 and 6, and a target of 10 split 33/34/33 gives 3, 3 and 3.
        /// </summary>
        private static List<int> GetOrderTgtValues(HouseGame game, int tgtValue)
        {
            float rngValue = game.rng.Range(0f, 1f);

            List<int> result = new List<int>();

            if (rngValue <= 0.33f)
            {
                result.Add(tgtValue);
            }
            else if (rngValue <= 0.67f)
            {
                // A fresh roll picks the split shape, independent of the roll that picked the part
                // count.
                rngValue = game.rng.Range(0f, 1f);

                if (rngValue <= 0.5f)
                {
                    result.Add(MathUtil.RoundToInt(0.5f * tgtValue));
                    result.Add(MathUtil.RoundToInt(0.5f * tgtValue));
                }
                else
                {
                    result.Add(MathUtil.RoundToInt(0.75f * tgtValue));
                    result.Add(MathUtil.RoundToInt(0.25f * tgtValue));
                }
            }
            else
            {
                rngValue = game.rng.Range(0f, 1f);

                if (rngValue <= 0.33f)
                {
                    result.Add(MathUtil.RoundToInt(0.33f * tgtValue));
                    result.Add(MathUtil.RoundToInt(0.34f * tgtValue));
                    result.Add(MathUtil.RoundToInt(0.33f * tgtValue));
                }
                else if (rngValue <= 0.67f)
                {
                    result.Add(MathUtil.RoundToInt(0.15f * tgtValue));
                    result.Add(MathUtil.RoundToInt(0.50f * tgtValue));
                    result.Add(MathUtil.RoundToInt(0.15f * tgtValue));
                }
                else
                {
                    result.Add(MathUtil.RoundToInt(0.3f * tgtValue));
                    result.Add(MathUtil.RoundToInt(0.6f * tgtValue));
                    result.Add(MathUtil.RoundToInt(0.1f * tgtValue));
                }
            }

            return result;
        }

        /// <summary>
        /// Estimates what one generator produces by running GetNextItemToSpawn 300 times on a
        /// throwaway generator item of the given template. Each result counts 2 to the power of its
        /// index in its series, so higher tiers weigh more: index 0 counts 1 and index 3 counts 8.
        /// The per-series totals are then divided by the overall sum.
        /// </summary>
        private static void SimulateOneSpawnerToGetSeriesWeightAndEnergyMul(HouseGame game, string genItemId, out Dictionary<string, float> seriesWeight, out Dictionary<string, float> energyMul)
        {
            var genItem = new MergeGenItem();
            genItem.templateId = genItemId;

            var totalWeights = new Dictionary<string, float>();
            var totalSum = 0f;

            int numSimulations = 300;
            for (int i = 0; i < numSimulations; i++)
            {
                var nextlItem = game.GetNextItemToSpawn(genItem);
                var itemTemplate = MBItemTemplate.GetById(nextlItem);
                var series = MBItemSeriesTemplate.GetById(itemTemplate.mbSeriesId);
                var itemIndex = series.GetItemIndex(nextlItem);

                // The first sighting of a series starts its total at zero.
                if (!totalWeights.ContainsKey(series.templateId))
                {
                    totalWeights.Add(series.templateId, 0f);
                }

                float weight = Mathf.Pow(2, itemIndex);
                totalSum += weight;
                totalWeights[series.templateId] += weight;
            }

            seriesWeight = new Dictionary<string, float>();
            energyMul = new Dictionary<string, float>();

            foreach (var kv in totalWeights)
            {
                var series = MBItemSeriesTemplate.GetById(kv.Key);
                var lastItemInSeries = MBItemTemplate.GetById(series.mbItemIds[series.mbItemIds.Length - 1]);

                var normalizedWeight = kv.Value / totalSum;

                // A produced series that ends in a generator is not recorded itself. That
                // generator is simulated recursively, and the shares of the series it produces are
                // scaled by this series' share.
                if (lastItemInSeries is MBGenItemTemplate)
                {
                    var curGenTemplate = (MBGenItemTemplate)lastItemInSeries;

                    // how many times does this generator create everything in total of this series?
                    var numTimesSpawnForAllItemInSeries = Mathf.Pow(2, series.mbItemIds.Length - 1) / curGenTemplate.charges;

                    SimulateOneSpawnerToGetSeriesWeightAndEnergyMul(game, lastItemInSeries.templateId, out var nextSeriesWeight, out var nextEnergyMul);

                    foreach (var nextSeriesKv in nextSeriesWeight)
                    {
                        seriesWeight.Add(nextSeriesKv.Key, nextSeriesKv.Value * normalizedWeight);
                        energyMul.Add(nextSeriesKv.Key, nextEnergyMul[nextSeriesKv.Key] * numTimesSpawnForAllItemInSeries);
                    }
                }
                else
                {
                    // A series that does not end in a generator keeps its share, with an energy
                    // multiplier of 1.
                    seriesWeight.Add(kv.Key, normalizedWeight);
                    energyMul.Add(kv.Key, 1f);
                }
            }
        }

        /// <summary>
        /// For each order def's required series, finds the highest-tier item on the board or in the
        /// queue. When that item is a generator, its index is recorded and it is simulated. Each
        /// generator's series shares are divided by the number of generators, so with two
        /// generators each contributes half of the total weight.
        /// </summary>
        private static void SimulateAllSpawnersToGetSeriesWeightAndEnergyMul(HouseGame game, MergeEventController controller, out Dictionary<string, float> seriesWeight, out Dictionary<string, float> energyMul, out Dictionary<string, int> highestSeriesIndex)
        {
            var orderDefs = controller.GetOrderDefs();
            seriesWeight = new Dictionary<string, float>();
            energyMul = new Dictionary<string, float>();
            highestSeriesIndex = new Dictionary<string, int>();

            var genItems = ListPool<MBGenItemTemplate>.Get();

            foreach (var orderDef in orderDefs)
            {
                var series = MBItemSeriesTemplate.GetById(orderDef.reqSeries);

                // Series whose highest item is not a generator add nothing to the weights.
                var highestItemInSeries = game.mergeEventManager.GetHighestTierItemOnBoardOrQueueFromSeries(series);
                var highestGenItemInSeries = MBItemTemplate.GetById(highestItemInSeries) as MBGenItemTemplate;
                if (highestGenItemInSeries != null)
                {
                    highestSeriesIndex.Add(series.templateId, series.GetItemIndex(highestItemInSeries));
                    genItems.Add(highestGenItemInSeries);
                }
            }

            foreach (var genItem in genItems)
            {
                SimulateOneSpawnerToGetSeriesWeightAndEnergyMul(game, genItem.templateId, out var curSeriesWeight, out var curEnergyMul);
                
                foreach (var kv in curSeriesWeight)
                {
                    seriesWeight.Add(kv.Key, kv.Value / genItems.Count);
                    energyMul.Add(kv.Key, curEnergyMul[kv.Key]);
                }
            }
        }

        /// <summary>
        /// Each simulated series gets a priority from how far its historic ordered share sits from
        /// its simulated share, read off CURIOSITY_CURVE. A series with expected weight but no
        /// history gets 2000, and one with no item valued in (0, tgtValue] gets 0. A series is then
        /// drawn with chance proportional to its priority, and the drawn series' priority is mapped
        /// through PRIORITY_CURVE to the returned value.
        /// </summary>
        private static void GetNextOrderSeries(global::RandomUtil.Generator rng, MergeOrderItemGeneratorData itemGenData, int tgtValue, out string nextSeriesId, out float priority)
        {
            // normalized percent of each series that is on the board simulated
            // eg. if for the game with our current available items, we should have in total (WA + WB + WC) and we got WA amount on the board, it'll be WA / (WA+WB+WC)
            var summedNormalizedSeriesWeights = itemGenData.simulatedSeriesWeights;

            // what was the historic percent of the series that we have spawned by our players
            var historicSeriesOrdered = itemGenData.orderSeriesMemory.GetNormalizedWeights();

            // we want to rank each series by priority - how much will we need it vs how much we've done historically
            var seriesArray = new List<KeyValuePair<string, float>>();
            // The curve value at boostScale -1, where none of the expected share has been ordered.
            var maxPriority = 200;

            // boostScale -1 means none of the expected share was ordered, 0 means on target, and
            // +1 means twice the expected share. The curve gives 200, 1 and 0.0001 at those
            // points.
            var CURIOSITY_CURVE = new Vector2[]
            {
                new Vector2(-1f, maxPriority),
                new Vector2(-0.5f, 20f),
                new Vector2(-0.01f, 1f),
                new Vector2(0.01f, 1f),
                new Vector2(0.5f, 0.05f),
                new Vector2(1f, 0.0001f),
            };

            float summedPriorities = 0;

            foreach (var kv in summedNormalizedSeriesWeights)
            {
                var expectedWeight = summedNormalizedSeriesWeights[kv.Key];
                var actualWeight = 0f;

                if (historicSeriesOrdered.ContainsKey(kv.Key))
                {
                    actualWeight = historicSeriesOrdered[kv.Key];
                }

                // Example: expected 0.4 and historic 0.2 give -0.5, which the curve maps to 20. A
                // historic share of 0.6 gives +0.5, which maps to 0.05.
                var boostScale = (actualWeight - expectedWeight) / expectedWeight;
                var seriesPriority = MathUtil.GetInterpolationValue(CURIOSITY_CURVE, boostScale);

                // A series that is expected to appear but is absent from history is boosted to
                // 2000, ten times the curve maximum.
                if (expectedWeight > 0)
                {
                    if (!historicSeriesOrdered.ContainsKey(kv.Key))
                    {
                        seriesPriority = maxPriority * 10;
                    }
                }

                // we cant create an order that has no items less then the tgt value!
                var highestMBItemInCurSeries = MBItemSeriesTemplate.GetById(kv.Key).mbItemIds.FirstOrDefault(itemId => {
                    var curMBItem = MBItemTemplate.GetById(itemId);
                    return (curMBItem.orderValue > 0) && (curMBItem.orderValue <= tgtValue);
                });

                // Null means no item in the series has an orderValue in (0, tgtValue].
                // FirstOrDefault stops at the first such id, so this only tests that one exists. A
                // zero seriesPriority keeps the series out of the weighted draw.
                if (highestMBItemInCurSeries == null)
                {
                    seriesPriority = 0;
                }

                seriesArray.Add(new KeyValuePair<string, float>(kv.Key, seriesPriority));

                summedPriorities += seriesPriority;
            }

            // Weighted draw: each priority is subtracted from a roll in [0, sum], and the series
            // where the roll reaches zero or below is taken. Example: priorities 20, 1 and 0 with
            // a roll of 20.5 pass the first (0.5 left) and pick the second.
            var rngRange = rng.Range(0, summedPriorities);

            // Used when the loop breaks on no series; seriesArray must hold at least one entry
            // here.
            string tgtSeriesId = seriesArray[0].Key;

            foreach (var kv in seriesArray)
            {
                rngRange -= kv.Value;
                if (rngRange <= 0)
                {
                    tgtSeriesId = kv.Key;
                    break;
                }
            }

            nextSeriesId = tgtSeriesId;

            var priorityResult = seriesArray.FirstOrDefault(curChance => curChance.Key == tgtSeriesId);
            var PRIORITY_CURVE = new Vector2[]
            {
                new Vector2(200, 1f),
                new Vector2(0, 0f),
            };
            // The curve runs from 0 at priority 0 to 1 at priority 200.
            priority = MathUtil.GetInterpolationValue(PRIORITY_CURVE, priorityResult.Value);
        }

        /// <summary>
        /// Tallies the energy of placed board items by series. Series scripted in some order def's
        /// seriesWeight are carried over whole. Series ending in a consumed generator are converted
        /// into the series that generator spawns. Series in neither group are left out of the
        /// result.
        /// </summary>
        public static Dictionary<string, float> CountEnergyCostForBasicUnlockedItems(HouseGame game, MergeEventController controller, Dictionary<string, float> simulatedSeriesWeights, Dictionary<string, float> energyMuls)
        {
            var curSeriesEnergyCost = new Dictionary<string, float>();

            foreach (var item in game.mergeEventManager.board.GetAll())
            {
                // Only placed items count; any other status is skipped.
                if (item.status != MergeItemStatus.PLACED)
                {
                    continue;
                }

                var itemTemplate = MBItemTemplate.GetById(item.templateId);
                var series = MBItemSeriesTemplate.GetById(itemTemplate.mbSeriesId);
                var itemIndexInSeries = series.GetItemIndex(itemTemplate.templateId);

                //  this is accounting for bonus chargers - where one item can spawn n amount of times of it spawnFillerItem / current item to generate a lower series item
                var energyMul = energyMuls.ContainsKey(series.templateId) ? energyMuls[series.templateId] : 1f;

                // Example: index 2 with an energy multiplier of 4 adds 2 squared times 4, which is
                // 16.
                var itemWeight = Mathf.Pow(2, itemIndexInSeries) * energyMul;

                if (!curSeriesEnergyCost.ContainsKey(series.templateId))
                {
                    curSeriesEnergyCost.Add(series.templateId, 0);
                }

                curSeriesEnergyCost[series.templateId] += itemWeight;
            }

            // now for the basic quest levels - get the validly spawnable items that we currently have unlocked - for the purposes of priority generation
            var seriesUnlocked = curSeriesEnergyCost.Keys.ToList();
            var quests = new Dictionary<string, float>();
           
            var orderDefs = controller.GetOrderDefs();

            // Only series with at least one placed item are considered.
            foreach (var seriesId in seriesUnlocked)
            {
                var curSeries = MBItemSeriesTemplate.GetById(seriesId);

                // if this is currently scripted - by the order def lvl tables!
                if (orderDefs.FirstOrDefault(orderDef => orderDef.seriesWeight.FirstOrDefault(orderWeight => orderWeight.key == seriesId) != null) != null)
                {
                    // Series scripted by an order def keep their board energy unchanged.
                    if (!quests.ContainsKey(seriesId))
                    {
                        quests.Add(seriesId, 0f);
                    }

                    quests[seriesId] += curSeriesEnergyCost[seriesId];

                    continue;
                }

                var lastItemInSeries = MBItemTemplate.GetById(curSeries.mbItemIds[curSeries.mbItemIds.Length - 1]);

                // Consumable generators are converted into the series they spawn; other unscripted
                // series are dropped.
                if (lastItemInSeries is MBGenItemTemplate && ((MBGenItemTemplate)lastItemInSeries).isConsumed)
                {
                    BreakDownConsumableGeneratorToSpawnedItems(controller, seriesId, curSeriesEnergyCost[seriesId], simulatedSeriesWeights, quests);
                }
            }

            return quests;
        }

        /// <summary>
        /// Converts the energy of a consumed-generator series into energy for the series it spawns.
        /// The spawned set is the filler item's series plus the series of each other chance with
        /// positive expected value, without repeats. The energy is divided by the generator's own
        /// cost, 2 to the power of (length - 1), floored, and shared out by simulated weight.
        /// </summary>
        private static void BreakDownConsumableGeneratorToSpawnedItems(MergeEventController controller, string seriesId, float seriesEnergyValue, Dictionary<string, float> normSimulatedSeriesWeights, Dictionary<string, float> energyCostTracker)
        {
            var curSeries = MBItemSeriesTemplate.GetById(seriesId);
            if (curSeries == null)
            {
                return;
            }

            var curSeriesGenTemplate = MBItemTemplate.GetById(curSeries.mbItemIds[curSeries.mbItemIds.Length - 1]) as MBGenItemTemplate;
            if (curSeriesGenTemplate == null)
            {
                return;
            }

            if (!curSeriesGenTemplate.isConsumed)
            {
                return;
            }

            var seriesSpawned = new List<string>();

            var spawnItem = MBItemTemplate.GetById(curSeriesGenTemplate.spawnFillerItemId);
            seriesSpawned.Add(spawnItem.mbSeriesId);

            foreach (var otherChanceDef in curSeriesGenTemplate.otherItemChances)
            {
                if (otherChanceDef.GetExpectedValue() <= 0)
                {
                    continue;
                }

                spawnItem = MBItemTemplate.GetById(otherChanceDef.itemTemplateId);

                if (!seriesSpawned.Contains(spawnItem.mbSeriesId))
                {
                    seriesSpawned.Add(spawnItem.mbSeriesId);
                }
            }

            // Example: energy 20 in a 4-item series gives 20 / 8 = 2.5, which the sharing below
            // floors to 2 whole generators. A result under 1 adds nothing.
            var maxItemsToSpawnFromThisSeries = seriesEnergyValue / Mathf.Pow(2, curSeries.mbItemIds.Length - 1);
            if (maxItemsToSpawnFromThisSeries < 1)
            {
                return;
            }

            // Only spawned series with a simulated weight count toward the denominator, so the
            // weighted series share the whole floored count. Example: weights 0.3 and 0.1 with a
            // count of 2 give 1.5 and 0.5.
            float totalSeriesWeights = 0;

            foreach (var nextSpawnedSeries in seriesSpawned)
            {
                if (normSimulatedSeriesWeights.ContainsKey(nextSpawnedSeries))
                {
                    totalSeriesWeights += normSimulatedSeriesWeights[nextSpawnedSeries];
                }
            }

            foreach (var nextSpawnedSeries in seriesSpawned)
            {
                if (!energyCostTracker.ContainsKey(nextSpawnedSeries))
                {
                    // Every spawned series gets an entry, even one that is skipped below for
                    // lacking weight.
                    energyCostTracker.Add(nextSpawnedSeries, 0);
                }

                if (!normSimulatedSeriesWeights.ContainsKey(nextSpawnedSeries))
                {
                    continue;
                }

                if (normSimulatedSeriesWeights[nextSpawnedSeries] <= 0)
                {
                    continue;
                }

                energyCostTracker[nextSpawnedSeries] += (Mathf.FloorToInt(maxItemsToSpawnFromThisSeries) * normSimulatedSeriesWeights[nextSpawnedSeries]) / totalSeriesWeights;
            }
        }

        /// <summary>
        /// Sums what open orders demand per series, counting each ordered item as 2 to the power of
        /// its index times the series' energy multiplier from orderItemGen. This is the same scale
        /// as the board tally, which lets GenerateNextOrderCustom subtract the two.
        /// </summary>
        public static Dictionary<string, float> CountEnergyCostForOrders(HouseGame game)
        {
            var currentOrders = game.mergeEventManager.orders.orders;
            var currentOrderSeriesTracker = new Dictionary<string, float>();

            // for each of these items in our currentOrders, find the series, the next highest item (as the next ingredient we need to produce after) 
            for (int i = 0; i < currentOrders.Count; i++)
            {
                var curOrder = currentOrders[i];

                for (int j = 0; j < curOrder.itemIds.Count; j++)
                {
                    string curItemId = curOrder.itemIds[j];

                    var itemTemplate = MBItemTemplate.GetById(curItemId);
                    var series = MBItemSeriesTemplate.GetById(itemTemplate.mbSeriesId);
                    var energyMul = game.mergeEventManager.orders.orderItemGen.GetEnergyMul(series.templateId);

                    if (!currentOrderSeriesTracker.ContainsKey(series.templateId))
                    {
                        currentOrderSeriesTracker.Add(series.templateId, 0);
                    }

                    var itemIndex = series.GetItemIndex(curItemId);
                    currentOrderSeriesTracker[series.templateId] += Mathf.Pow(2, itemIndex) *  energyMul;
                }
            }

            return currentOrderSeriesTracker;
        }

        /// <summary>
        /// Adds a one-off order for the top item of the controller's special generated series. It
        /// does so only when an item of the special generator series is on the board or in the
        /// queue and the generated series has no historic orders. Returns true when the order is
        /// added directly to the open order list, and false otherwise.
        /// </summary>
        public static bool GenerateOrdersSpecial(HouseLogicContext context, MergeHouseAISubController controller, MergeEventController eventController)
        {
            var seriesToCheck = MBItemSeriesTemplate.GetById(eventController.GetSpecialOrderGeneratorSeriesId());

            var hasSeriesWeNeed = !string.IsNullOrEmpty(context.Game.mergeEventManager.GetHighestTierItemOnBoardOrQueueFromSeries(seriesToCheck));
            if (!hasSeriesWeNeed)
            {
                return false;
            }

            var seriesToGenerate = eventController.GetSpecialOrderGeneratedSeries();
            
            // Any past order of this series blocks a new special order.
            if (context.Game.mergeEventManager.orders.orderItemGen.GetHistoricSeriesOrdered(seriesToGenerate.templateId) > 0)
            {
                return false;
            }

            var highestTier = MBItemTemplate.GetById(seriesToGenerate.mbItemIds[seriesToGenerate.mbItemIds.Length - 1]);

            if (highestTier.orderValue <= 0)
            {
                throw new UnityException("[MergeHouseAISubControllerExt].GenerateOrdersSpecial Invalid Item with no order value: " + highestTier.templateId);
            }

            var tgtValue = context.Game.rng.Range(0.9f, 1.2f);
            // Coins are rounded to the nearest multiple of 50. Example: an order value of 400 with
            // a roll of 1.1 gives 440 / 50 = 8.8, which rounds to 9, so 450 coins.
            var rewardCoins = MathUtil.RoundToInt(highestTier.orderValue * tgtValue / 50f) * 50;

            MergeOrder order = new MergeOrder()
            {
                orderId = ++context.Game.mergeEventManager.orders.orderUUID,
                itemIds = new List<string>() { highestTier.templateId },
                rewards = new LootChest[] { new LootChest(eventController.GetMergeCurrency(), new IdleNum(rewardCoins), null) },
                orderSymbol = $"{'!'}",
                unitTemplateId = eventController.GetSpecialOrderUnitTemplate()
            };

            // Unlike GenerateNextOrder, which returns the order to its caller, this method adds
            // the order to the list and records it in orderItemGen itself.
            context.game.mergeEventManager.orders.orders.Add(order);

            context.game.mergeEventManager.orders.orderItemGen.OnOrdererdItems(order.itemIds.ToArray(), 1);

            return true;
        }
    }
}
