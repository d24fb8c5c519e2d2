/*
 * Static helpers drive the bonus-rewards panel shown over a chest-opening view. OnInitialize
 * places the panel beside the view's remaining-count panel and fills it with one chest icon per
 * bonus reward, StartAndWaitForAnimation plays its display animation, and PlayBonusRewardCardGain
 * replays the page's shard gain for the bonus amount. The shard gain's card target and pool are
 * pointed at the panel for the replay and then restored.
 */
#pragma warning disable 0162
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq.Expressions;
using Miraren;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.View
{
    public static class UIChestOpeningBonusRewardsViewController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, UIChestOpeningView chestOpenView, UIChestOpeningBonusRewardsView bonusRewardsView, string description, IEnumerable<LootData.Chest> bonusRewards)
        {
            bonusRewardsView.gameObject.SetActive(true);
            // The panel is reparented beside the remaining-count panel with worldPositionStays
            // false, so the prefab's local layout is kept.
            bonusRewardsView.transform.SetParent(chestOpenView.remainingCountPanel.transform.parent, false);

            // Releasing first stops icons from an earlier initialization from piling up.
            bonusRewardsView.rewardPool.ReleaseAll();
            foreach (var bonusChest in bonusRewards)
            {
                bonusRewardsView.rewardPool.Get<UIAnchor>().AddOrGetChild<UIChest>().Initialize(game, gameView, bonusChest);
            }

            // An empty description leaves the text as it was.
            if(!string.IsNullOrEmpty(description))
                bonusRewardsView.descText?.SetText(description);

            bonusRewardsView.anim.SetTrigger("Reset");
        }

        public static IEnumerator StartAndWaitForAnimation(UIChestOpeningView chestOpenView, UIChestOpeningBonusRewardsView bonusRewardsView)
        {
            bonusRewardsView.anim.SetTrigger("Display");

            string tagCheck = "Idle";
            // Polls layer 0 each frame until its state is tagged Idle; the first check runs before
            // any yield, right after the trigger.
            var animState = bonusRewardsView.anim.GetCurrentAnimatorStateInfo(0);
            while (!animState.IsTag(tagCheck))
            {
                yield return null;
                animState = bonusRewardsView.anim.GetCurrentAnimatorStateInfo(0);
            }
        }
        public static IEnumerator PlayBonusRewardCardGain(CoreGame game, CoreGameView gameView, UIChestOpeningPage chestOpenPage, UIChestOpeningBonusRewardsView bonusRewardsView, 
                                                          LootData.Chest reward, IEnumerable<LootData.Chest> bonusRewards)
        {
            // Only shard rewards on a shard item page get the extra card gain; anything else ends
            // at once.
            if (reward == null)
                yield break;

            if (!reward.specType.IsShard())
                yield break;

            if (!(chestOpenPage is UIChestOpeningItemPageShard shardPage))
                yield break;

            var uiShardGain = shardPage.uiShardGain;
            while (!uiShardGain.IsDone)
            {
                yield return null;
            }

            // Adds up the rounded drop counts of every bonus reward of the same type as reward;
            // e.g. bonus entries of 2 and 3 of that shard give 5.
            var bonusCount = 0;
            foreach (var bonusReward in bonusRewards)
            {
                if (!bonusReward.IsSameType(reward))
                    continue;

                bonusCount += bonusReward.dropCount.RoundToInt();
            }
            // The gain restarts from the page's previous EndCount and adds the bonus count.
            uiShardGain.Initialize(game, gameView, reward.dropType, bonusCount, shardPage.uiShardGain.EndCount);

            // The page's card target and pool are saved so the bonus cards fly into the panel's
            // pool, and the originals are put back once the replay is done.
            var cardTransCache = uiShardGain.cardGainAnim.cardTransform;
            var cardPoolCache = uiShardGain.cardGainAnim.cardPool;

            uiShardGain.cardGainAnim.cardTransform = bonusRewardsView.rewardPool.transform;
            uiShardGain.cardGainAnim.cardPool = bonusRewardsView.cardGainPool;
            uiShardGain.Play();

            while (!uiShardGain.IsDone)
            {
                yield return null;
            }

            uiShardGain.cardGainAnim.cardTransform = cardTransCache;
            uiShardGain.cardGainAnim.cardPool = cardPoolCache;
        }
    }
}
