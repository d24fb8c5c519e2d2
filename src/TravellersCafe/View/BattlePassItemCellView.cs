/*
 * One reward tier line of the battle pass, holding its progress bars and panels and the separate
 * free and premium reward groups. Initialize stores the tier index, so the parameterless handlers
 * can pass that stored index to BattlePassItemCellViewController through their index overloads.
 * Unlock and claim requests leave the cell only through the on... actions, which the owning
 * scroller sets.
 */
using System;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One reward tier of the battle pass: its free and premium rewards with their claim buttons,
    /// the unlock button and the progress bars; the requests go out through the on... actions.
    /// </summary>
    public partial class BattlePassItemCellView : MonoBehaviour
    {
        public UITextInt tierNumText;
        public UITextInt progressText;
        /// <summary>
        /// Progress is drawn in two bars, one on the top and one on the bottom of the tier line.
        /// </summary>
        public UIFillBarMulti topProgressBar;
        public UIFillBarMulti botProgressBar;
        public GameObject completedPanel;
        public GameObject incompletePanel;
        public GameObject inProgressPanel;
        public UIButton unlockTierButton;
        public UIChest uiUnlockCost;

        public GameObject freeItemPanel;
        public UIChest freeChestInfo;
        public GameObject freeIncompletePanel;
        public GameObject freeCanClaimPanel;
        public GameObject freeClaimedPanel;
        public UIButton freeClaimButton;

        /// <summary>
        /// The premium group, unlike the free group, has a locked panel for when premium is not
        /// owned.
        /// </summary>
        public GameObject premItemPanel;
        public UIChest premChestInfo;
        public GameObject premLockedPanel;
        public GameObject premIncompletePanel;
        public GameObject premICanClaimPanel;
        public GameObject premClaimedPanel;
        public UIButton premClaimButton;

        /// <summary>
        /// These actions receive the tier index; they stay null until the owner assigns them.
        /// </summary>
        public Action<int> onUnlockTierRequested;
        public Action<int> onFreeRewardClaimRequested;
        public Action<int> onPremRewardClaimRequested;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public int RewardTierIndex { get; private set; }

        /// <summary>
        /// RewardTierIndex is set before OnInitialize, so the controller can also read it from the
        /// cell.
        /// </summary>
        public void Initialize(CoreGame game, CoreGameView gameView, int rewardTierIndex, int curBattlePassPoint)
        {
            Game = game;
            GameView = gameView;
            RewardTierIndex = rewardTierIndex;
            OnInitialize(rewardTierIndex, curBattlePassPoint);
        }

        /// <summary>
        /// Updates the stored tier with new pass points and does not re-initialize the cell.
        /// </summary>
        public void UpdateProgress(int curBattlePassPoint) => UpdateProgress(RewardTierIndex, curBattlePassPoint);

        public void OnUnlockTierButtonClick() => OnUnlockTierButtonClick(RewardTierIndex);

        public void OnFreeClaimButtonClick() => OnFreeClaimButtonClick(RewardTierIndex);

        public void OnPremiumClaimButtonClick() => OnPremiumClaimButtonClick(RewardTierIndex);

        /// <summary>
        /// These overloads take an explicit tier index, so the stored one can be bypassed.
        /// </summary>
        public void OnInitialize(int rewardTierIndex, int curBattlePassPoint) => BattlePassItemCellViewController.OnInitialize(Game, GameView, this, rewardTierIndex, curBattlePassPoint);
        public void UpdateProgress(int rewardTierIndex, int curBattlePassPoint) => BattlePassItemCellViewController.UpdateProgress(Game, GameView, this, rewardTierIndex, curBattlePassPoint);
        public void OnUnlockTierButtonClick(int rewardTierIndex) => BattlePassItemCellViewController.OnUnlockTierButtonClick(Game, GameView, this, rewardTierIndex);
        public void OnFreeClaimButtonClick(int rewardTierIndex) => BattlePassItemCellViewController.OnFreeClaimButtonClick(Game, GameView, this, rewardTierIndex);
        public void OnPremiumClaimButtonClick(int rewardTierIndex) => BattlePassItemCellViewController.OnPremiumClaimButtonClick(Game, GameView, this, rewardTierIndex);
    }
}
