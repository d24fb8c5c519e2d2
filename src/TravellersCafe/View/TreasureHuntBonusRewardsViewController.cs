/*
 * Shows a treasure hunt dig's bonus rewards on the chest-opening page. Initialize moves the bonus
 * view onto the current page and fills it from the pool, and StartAndWaitForAnimation plays its
 * reveal. For skin rewards, PlayBonusRewardCardGain waits for the main shard gain and then plays a
 * second gain for matching bonus shards, with cards sent through the bonus view.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using Miraren.UI;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
    public static class TreasureHuntBonusRewardsViewController
    {
        public static void Initialize(GameLogicContext context, UIChestOpeningView chestOpenView, TreasureHuntBonusRewardsView bonusRewardsView, IEnumerable<LootData.Chest> bonusRewards)
        {
            bonusRewardsView.gameObject.SetActive(value: true);
            // worldPositionStays false keeps the view's local layout under the new parent.
            bonusRewardsView.transform.SetParent(chestOpenView.CurPage.transform, worldPositionStays: false);
            // Releasing every pooled entry first means reopening does not stack rewards from an
            // earlier dig.
            bonusRewardsView.rewardPool.ReleaseAll();
            foreach (LootData.Chest bonusReward in bonusRewards)
            {
                bonusRewardsView.rewardPool.Get<UIAnchor>().AddOrGetChild<UIChest>().Initialize(context.game, context.view, bonusReward);
            }
            bonusRewardsView.anim.SetTrigger("Reset");
        }

        public static IEnumerator StartAndWaitForAnimation(UIChestOpeningView chestOpenView, TreasureHuntBonusRewardsView bonusRewardsView)
        {
            bonusRewardsView.anim.SetTrigger("Display");
            string tagCheck = "Idle";
            // Polls each frame until the current state on layer 0 carries the "Idle" tag.
            for (UnityEngine.AnimatorStateInfo currentAnimatorStateInfo = bonusRewardsView.anim.GetCurrentAnimatorStateInfo(0); !currentAnimatorStateInfo.IsTag(tagCheck); currentAnimatorStateInfo = bonusRewardsView.anim.GetCurrentAnimatorStateInfo(0))
            {
                yield return null;
            }
        }

        public static IEnumerator PlayBonusRewardCardGain(CoreGame game, CoreGameView gameView, UIChestOpeningPage chestOpenPage, TreasureHuntBonusRewardsView bonusRewardsView, TreasureHuntDigResult digResult)
        {
            // Runs only for skin rewards shown on a skin item page; anything else ends at once.
            if (digResult.reward.specType != SpecType.SKINS || !(chestOpenPage is UIChestOpeningItemPageSkin))
            {
                yield break;
            }
            UIChestOpeningItemPageSkin skinPage = chestOpenPage as UIChestOpeningItemPageSkin;
            UIShardGain skinShardGain = skinPage.uiShardGain;
            // The main shard gain must finish before the bonus gain reuses the same component.
            while (!skinShardGain.IsDone)
            {
                yield return null;
            }
            // Adds up the rounded drop counts of the bonus rewards of the same type. Example: 2.0
            // and 3.0 give 5.
            int totalShardCount = 0;
            foreach (LootData.Chest bonusReward in digResult.bonusRewards)
            {
                if (bonusReward.IsSameType(digResult.reward))
                {
                    totalShardCount += bonusReward.dropCount.RoundToInt();
                }
            }
            // Starts from the previous gain's EndCount, so the counter continues rather than
            // restarting.
            skinShardGain.Initialize(game, gameView, digResult.reward.dropType, totalShardCount, skinPage.uiShardGain.EndCount);
            // The card transform and pool are cached and swapped, so cards come from the bonus
            // view, then restored afterwards.
            UnityEngine.Transform cacheCardTrans = skinShardGain.cardGainAnim.cardTransform;
            UIObjectPool cacheCardPool = skinShardGain.cardGainAnim.cardPool;
            skinShardGain.cardGainAnim.cardTransform = bonusRewardsView.rewardPool.transform;
            skinShardGain.cardGainAnim.cardPool = bonusRewardsView.cardGainPool;
            skinShardGain.Play();
            while (!skinShardGain.IsDone)
            {
                yield return null;
            }
            skinShardGain.cardGainAnim.cardTransform = cacheCardTrans;
            skinShardGain.cardGainAnim.cardPool = cacheCardPool;
        }
    }
}
