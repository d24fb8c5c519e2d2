/*
 * Decides whether a merge spawns a bubble by turning three scores into a probability and rolling
 * the game's random generator against it. A cooldown score, driven by merges since the last bubble
 * and bubbles since the last reset, is multiplied by the smaller of a relevance score and a cost
 * score. Relevance measures how close the new item sits below the highest tier ordered in its
 * series. Cost adds how rarely its series spawns to how much energy its tier costs. A zero in the
 * cooldown, or in both other factors, rules out a bubble, and all inputs come from the game's
 * merge event state and static templates.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public static class MergeHouseBubbleAISubController
    {
        /// <summary>
        /// Each point maps a count of bubbles since reset (x) to a count of merges (y); for
        /// example, after 5 bubbles the window runs from 11 to 15 merges.
        /// </summary>
        private static Vector2[] mergesToMinBubbles = new Vector2[]
        {
            new Vector2(0, 6), new Vector2(5, 11), new Vector2(10, 25),
        };

        private static Vector2[] mergesToMaxBubbles = new Vector2[]
        {
            new Vector2(0, 8), new Vector2(5, 15), new Vector2(10, 30),
        };

        public static bool IsOnMergeCreateBubble(BaseGame game, string toItemId)
        {
            // Items with no positive bubble cost are rejected before any scoring.
            if (MBItemTemplate.GetById(toItemId).bubbleCost <= 0)
            {
                SkyDebug.LogWarning( "[MergeHouseBubbleAISubController].IsOnMergeCreateBubble Bubble creation is skipped, because of 0 gems bubble cost.");
                return false;
            }
            
            float cdScore = ExpertEvalCooldown(game);
            float relevanceScore = ExpertEvalRelevance(game, toItemId);
            float costScore = ExpertEvalRarityWithEnergyCost(game, game.mergeEventManager.orders.orderItemGen.seriesEnergyCostMul,
                game.mergeEventManager.orders.orderItemGen.simulatedSeriesWeights, toItemId);

            // Min lets the weaker of relevance and cost cap the chance, and cooldown scales it:
            // cooldown 0.5, relevance 1 and cost 0.4 give 0.2.
            var total = cdScore * Mathf.Min(relevanceScore, costScore);
            var isBubble = game.rng.Range(0f, 1f) <= total;
            
            SkyDebug.Log($"[MergeHouseBubbleAISubController].IsOnMergeCreateBubble cdScore: {cdScore} * Min(Relevance: {relevanceScore}, Cost: {costScore}): Final: {total} IsBubble: {isBubble}");
            return isBubble;
        }

        //higher is better
        private static float ExpertEvalCooldown(BaseGame game)
        {
            var bubblesSinceReset = game.mergeEventManager.bubbles.GetBubblesSinceReset();
            var mergesSinceBubble = game.mergeEventManager.bubbles.GetMergesSinceLastBubble();
            
            var minMerges = MathUtil.GetInterpolationValue(mergesToMinBubbles, bubblesSinceReset);
            var maxMerges = MathUtil.GetInterpolationValue(mergesToMaxBubbles, bubblesSinceReset);

            // Below the minimum the chance is zero; at the minimum it starts at 0.25 and rises to
            // 1 at the maximum, so with no bubbles since reset the window is 6 to 8 merges.
            if (mergesSinceBubble < minMerges)
                return 0;

            if (mergesSinceBubble >= maxMerges)
                return 1;

            return MathUtil.GetInterpolationValue(new[]
            {
                new Vector2(minMerges, 0.25f), new Vector2(maxMerges, 1),
            }, mergesSinceBubble);
        }

        //higher is better
        private static float ExpertEvalRelevance(BaseGame game, string newItemId)
        {
            var mbItemSeriesTemplate = MBItemSeriesTemplate.GetById(MBItemTemplate.GetById(newItemId).mbSeriesId);
            var highestInSeriesInOrders = game.mergeEventManager.orders.GetHighestTierOrderItemInSeries(mbItemSeriesTemplate);
            // A series with no ordered item scores 0, which zeroes the whole chance through Min.
            if (string.IsNullOrEmpty(highestInSeriesInOrders)) return 0;

            var highestInSeriesInOrdersIndex = mbItemSeriesTemplate.GetItemIndex(highestInSeriesInOrders);
            var newItemIndex = mbItemSeriesTemplate.GetItemIndex(newItemId);

            // An item already at or above the highest ordered tier is not useful toward that
            // order.
            if (newItemIndex >= highestInSeriesInOrdersIndex)
                return 0;

            // Closer tiers score higher: distance 1 gives 1, distance 3 gives 0.5, distance 6
            // gives 0.05.
            var distance = highestInSeriesInOrdersIndex - newItemIndex;

            return MathUtil.GetInterpolationValue(new[]
            {
                new Vector2(1, 1), new Vector2(3, 0.5f),  new Vector2(6, 0.05f),
            }, distance);
        }

        private static float ExpertEvalRarityWithEnergyCost(BaseGame game,
            Dictionary<string, float> seriesEnergyMul,
            Dictionary<string, float> normSimulatedSpawnRates, string newItemId)
        {
            var newItemTemplate = MBItemTemplate.GetById(newItemId);

            // Missing spawn weights, or a series absent from them, give 0.
            if (normSimulatedSpawnRates == null || !normSimulatedSpawnRates.ContainsKey(newItemTemplate.mbSeriesId))
            {
                return 0;
            }
            
            var simSpawnRate = normSimulatedSpawnRates[newItemTemplate.mbSeriesId];
            // Rarer series score higher: a rate of 0.01 gives 0.6, while rates from 0.5 to 1 give
            // 0.05.
            var rarityFactor = MathUtil.GetInterpolationValue(new[]
            {
                new Vector2(0.01f, 0.6f), new Vector2(0.1f, 0.3f), new Vector2(0.5f, 0.05f),
                new Vector2(1f, 0.05f)
            }, simSpawnRate);

            var mbItemSeriesTemplate = MBItemSeriesTemplate.GetById(newItemTemplate.mbSeriesId);
            var newItemIndex = mbItemSeriesTemplate.GetItemIndex(newItemTemplate.templateId);
            var mul = seriesEnergyMul.ContainsKey(mbItemSeriesTemplate.templateId)
                ? seriesEnergyMul[mbItemSeriesTemplate.templateId]
                : 1f;
            
            // Energy doubles with each tier index, scaled by the series multiplier (1 when the
            // series has none); index 3 with multiplier 1 costs 8, which maps to 0.1.
            var energyCost =
                Mathf.Pow(2, newItemIndex) * mul;
            var normEnergyCost = MathUtil.GetInterpolationValue(new[]
            {
                new Vector2(0, 0), new Vector2(4, 0),
                new Vector2(8, 0.1f),
                new Vector2(16, 0.2f),
                new Vector2(32, 0.4f),
                new Vector2(64, 0.6f),
            }, energyCost);
            
            // The sum is kept in [0, 1]; for example, a cost of 32 (0.4) plus a rarity of 0.6
            // gives 1.
            return Mathf.Clamp(normEnergyCost + rarityFactor, 0, 1);
        }
        
        /// <summary>
        /// Scores only the tier's energy cost, using the same curve as the cost score but capped at
        /// 0.6; generator items score 0.
        /// </summary>
        private static float ExpertEvalEnergyCost(BaseGame game, Dictionary<string, float> seriesEnergyMul,
            string newItemId)
        {
            if (MBItemTemplate.GetById(newItemId) is MBGenItemTemplate)
                return 0;

            var newItemTemplate = MBItemTemplate.GetById(newItemId);
            var mbItemSeriesTemplate = MBItemSeriesTemplate.GetById(newItemTemplate.mbSeriesId);
            var newItemIndex = mbItemSeriesTemplate.GetItemIndex(newItemTemplate.templateId);

            var mul = seriesEnergyMul.ContainsKey(mbItemSeriesTemplate.templateId)
                ? seriesEnergyMul[mbItemSeriesTemplate.templateId]
                : 1f;
            var energyCost =
                Mathf.Pow(2, newItemIndex) * mul;
            var normEnergyCost = MathUtil.GetInterpolationValue(new[]
            {
                new Vector2(0, 0), new Vector2(4, 0),
                new Vector2(8, 0.1f),
                new Vector2(16, 0.2f),
                new Vector2(32, 0.4f),
                new Vector2(64, 0.6f),
            }, energyCost);
            return Mathf.Clamp(normEnergyCost, 0, 0.6f);
        }
    }
}
