/*
 * A bonus rewards panel for a chest-opening page. It builds its own missing parts on wake and
 * leaves the rest to UIChestOpeningBonusRewardsViewController. It stores neither game nor view, so
 * PlayBonusRewardCardGain is given them again, along with the page, the current reward and all
 * bonus rewards.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The bonus rewards panel shown over a chest-opening page; bonus shards fly from it onto the page's counter.
    /// </summary>
    public class UIChestOpeningBonusRewardsView : MonoBehaviour
    {
        public UIObjectPool rewardPool;
        public UIObjectPool cardGainPool;
        public TMP_Text descText;
        public Animator anim;

        void Awake()
        {
            rewardPool = rewardPool ?? new GameObject("Rewards").AddComponent<UIObjectPool>();
            // This runs even for an assigned pool, moving it under this panel while keeping its
            // local placement.
            rewardPool.transform.SetParent(transform, false);
            // When missing, the card-gain pool is a second pool on the same object as the reward
            // pool.
            cardGainPool = cardGainPool ?? rewardPool.gameObject.AddComponent<UIObjectPool>();
            anim = anim ?? GetComponent<Animator>() ?? gameObject.AddComponent<Animator>();
        }

        public void Initialize(CoreGame game, CoreGameView gameView, UIChestOpeningView chestOpenView, string description, IEnumerable<LootData.Chest> bonusRewards)
            => UIChestOpeningBonusRewardsViewController.OnInitialize(game, gameView, chestOpenView, this, description, bonusRewards);

        public IEnumerator StartAndWaitForAnimation(UIChestOpeningView chestOpenView) => UIChestOpeningBonusRewardsViewController.StartAndWaitForAnimation(chestOpenView, this);

        public IEnumerator PlayBonusRewardCardGain(CoreGame game, CoreGameView gameView, UIChestOpeningPage chestOpenPage, LootData.Chest reward, IEnumerable<LootData.Chest> bonusRewards)
            => UIChestOpeningBonusRewardsViewController.PlayBonusRewardCardGain(game, gameView, chestOpenPage, this, reward, bonusRewards);
    }
}
