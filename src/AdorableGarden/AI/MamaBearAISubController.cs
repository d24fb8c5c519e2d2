using System;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Analytics;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Mama Bear's rewards: claiming the reward the player picked from the bear waiting in her reward state.
    /// </summary>
    public class MamaBearAISubController : AISubController
    {
        /// <summary>
        /// Pays the picked choice's first affordable cost (a choice without costs is free) and grants its rewards,
        /// then reports (null, rewards); on failure it reports an error text and changes nothing.
        /// </summary>
        public void ClaimMamaBearReward(int selectIndex, Action<string, LootChest[]> doneCallback)
        {
            CoreGame game = ((GameLogicContext)context).game;
            UnitStateMamaBearReward rewardState = FindRewardState(game);
            if (rewardState == null)
            {
                doneCallback?.Invoke("[MamaBearAISubController].ClaimMamaBearReward no Mama Bear reward waiting", null);
                return;
            }
            if (selectIndex < 0 || selectIndex >= rewardState.choice.Length)
            {
                doneCallback?.Invoke("[MamaBearAISubController].ClaimMamaBearReward invalid choice: " + selectIndex, null);
                return;
            }

            LootChoice picked = rewardState.choice[selectIndex];
            LootChest cost = null;
            if (picked.GetCostCount() > 0)
            {
                cost = Array.Find(picked.costOptions, option => game.IsHaveEnough(option));
                if (cost == null)
                {
                    doneCallback?.Invoke("[MamaBearAISubController].ClaimMamaBearReward insufficient cost", null);
                    return;
                }
                game.ConsumeCost(cost, AnalyticsSource.MamaBearHoneyGrant);
            }
            foreach (LootChest reward in picked.rewards)
            {
                game.GrantLoot(reward, AnalyticsSource.MamaBearHoneyGrant);
            }
            doneCallback?.Invoke(null, picked.rewards);
        }

        static UnitStateMamaBearReward FindRewardState(CoreGame game)
        {
            foreach (Unit unit in game.unitsManager.units.Values)
            {
                if (unit.unitState is UnitStateMamaBearReward state && !state.isCompleted)
                {
                    return state;
                }
            }
            return null;
        }
    }
}
