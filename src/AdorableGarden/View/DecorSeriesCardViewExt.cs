/*
 * Fills one step card of the decor series offer. Bind sets the card index and a one-based step
 * label, orders the rewards, and sends the reward count to the animator. It then sets each reward
 * circle to either a decor icon or a chest info element. SetState, with GetState, drives the
 * animator's Bought, Current or Locked state from the last bought step index.
 */
using System.Collections.Generic;
using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class DecorSeriesCardViewExt
    {
        /// <summary>
        /// Animator integer parameter names that this code sets on the card.
        /// </summary>
        static readonly string STATE_PARAM = "State";
        static readonly string REWARD_COUNT_PARAM = "RewardCount";
        /// <summary>
        /// Card layouts handle 1 to 5 reward circles.
        /// </summary>
        const int MAX_CIRCLES = 5;

        public static void Bind(GardenGame game, GardenGameView gameView, DecorSeriesCardView card, int index, List<LootChest> rewards, LootChest cost)
        {
            card.Index = index;
            // Label is one-based: index 0 shows step 1.
            card.stepText?.SetText(new StringParamLoc("DecorSeries/Step", index + 1), true);

            // decor rewards first (in reverse order), then the other rewards
            var ordered = new List<LootChest>();
            // Example: rewards [decor A, chest B, decor C] become [C, A, B].
            for (int i = rewards.Count - 1; i >= 0; i--)
            { if (rewards[i].specType == SpecType.DROP_TYPE) ordered.Add(rewards[i]); }
            for (int i = 0; i < rewards.Count; i++)
            { if (rewards[i].specType != SpecType.DROP_TYPE) ordered.Add(rewards[i]); }

            int rewardCount = ordered.Count;
            // An out-of-range count is logged and clamped: 7 rewards set the animator to 5 and
            // only the first 5 are bound; 0 rewards set 1 and bind none.
            if (rewardCount < 1 || rewardCount > MAX_CIRCLES)
            {
                SkyDebug.LogError("[DecorSeriesCardViewExt].Bind " + card.name + " step " + index + ": " + rewardCount + " rewards, supported 1.." + MAX_CIRCLES);
                rewardCount = Mathf.Clamp(rewardCount, 1, MAX_CIRCLES);
            }
            card.animator.SetInteger(REWARD_COUNT_PARAM, rewardCount);

            int circleCount = card.circles != null ? card.circles.Length : 0;
            // Stops at whichever is smallest: the circles, the clamped count or the ordered
            // rewards.
            for (int i = 0; i < circleCount && i < rewardCount && i < ordered.Count; i++)
            {
                var circle = card.circles[i];
                var reward = ordered[i];
                // DROP_TYPE rewards show the decor icon built from dropType; any other reward
                // shows chest info built from the whole LootChest.
                bool isDecor = reward.specType == SpecType.DROP_TYPE;

                circle.decorIcon.gameObject.SetActive(isDecor);
                circle.chestInfo.gameObject.SetActive(!isDecor);
                if (isDecor)
                {
                    circle.decorIcon.Initialize(game, gameView, reward.dropType);
                }
                else
                {
                    circle.chestInfo.Initialize(game, gameView, reward);
                }
            }

            card.costButton.Initialize(game, gameView, cost, null);
        }

        public static void SetState(DecorSeriesCardView card, DecorSeriesCardState state)
        {
            card.animator.SetInteger(STATE_PARAM, (int)state);
        }

        public static DecorSeriesCardState GetState(int index, int boughtIndex)
        {
            // Example: boughtIndex 1 makes steps 0 and 1 Bought, step 2 Current and steps 3 and
            // above Locked.
            if (index <= boughtIndex) { return DecorSeriesCardState.Bought; }
            if (index == boughtIndex + 1) { return DecorSeriesCardState.Current; }
            return DecorSeriesCardState.Locked;
        }
    }
}
