/*
 * A bonus rewards panel for the treasure hunt's chest opening. It keeps the logic context and lets
 * TreasureHuntBonusRewardsViewController build it from the bonus rewards. Both coroutines are
 * meant to be yielded by the caller, which then waits until each finishes. The first waits on the
 * panel's animation, and the second flies bonus cards for a dig result onto a chest-opening page.
 */
using System.Collections.Generic;
using System.Collections;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The treasure hunt's bonus rewards for digging.
    /// </summary>
    public class TreasureHuntBonusRewardsView : MonoBehaviour
    {
        public Animator anim;
        public UIObjectPool cardGainPool;
        public UIObjectPool rewardPool;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public GameLogicContext Context { get; private set; }

        public void Initialize(GameLogicContext context, UIChestOpeningView chestOpenView, IEnumerable<LootData.Chest> bonusRewards)
        {
            Context = context;
            TreasureHuntBonusRewardsViewController.Initialize(context, chestOpenView, this, bonusRewards);
        }

        public IEnumerator StartAndWaitForAnimation(UIChestOpeningView chestOpenView) => TreasureHuntBonusRewardsViewController.StartAndWaitForAnimation(chestOpenView, this);
        public IEnumerator PlayBonusRewardCardGain(UIChestOpeningPage chestOpenPage, TreasureHuntDigResult digResult) => TreasureHuntBonusRewardsViewController.PlayBonusRewardCardGain(Game, GameView, chestOpenPage, this, digResult);
    }
}
