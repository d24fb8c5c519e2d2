/*
 * Shows one battle pass tier inside an enhanced grid. Initialize records the game, view, pass id
 * and tier index, then hands the first draw to BattlePassItemCellViewExt with the current point
 * total. Later point changes arrive through UpdateProgress or OnBattlePassPointReceived, and the
 * three buttons forward their clicks. The cell's owner sets the three Action<int> fields, and the
 * helper reaches them through this view.
 */
using System;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One reward tier of the battle pass: the free and premium rewards with their claim state,
    /// the progress bars to the next tier and the unlock cost (BattlePassItemCellViewExt). Claims
    /// and unlocks are reported through the on...Requested callbacks with the tier index.
    /// </summary>
    public partial class BattlePassItemCellView : EnhancedGridCell
    {
        public TMP_Text tierNumText;
        public TMP_Text progressText;
        public UIProgressBar topProgressBar;
        public UIProgressBar botProgressBar;
        public GameObject inProgressPanel;
        public GameObject incompletePanel;
        public GameObject completedPanel;
        public GameObject freeItemPanel;
        public UIChestInfo freeChestInfo;
        public GameObject freeIncompletePanel;
        public GameObject freeCompletePanel;
        public GameObject freeClaimedPanel;
        public GameObject[] freeCanClaimPanels;
        public GameObject premItemPanel;
        public UIChestInfo premChestInfo;
        public GameObject premIncompletePanel;
        public GameObject premCompletePanel;
        public GameObject premClaimedPanel;
        public GameObject premLockedPanel;
        public GameObject[] premCanClaimPanels;
        public Animator[] premCanClaimAnims;
        public UIButton premClaimButton;
        public SkyAssetSprite buttonCanClaimSprite;
        public SkyAssetSprite buttonNoClaimSprite;
        public UICostButton uiUnlockCost;
        /// <summary>
        /// These stay null until assigned; they carry a tier index back to the owner.
        /// </summary>
        public Action<int> onFreeRewardClaimRequested;
        public Action<int> onPremRewardClaimRequested;
        public Action<int> onUnlockTierRequested;
        public string BattlePassId;
        /// <summary>
        /// Each Initialize overwrites this together with BattlePassId, so the cell shows whichever
        /// tier it was last given.
        /// </summary>
        public int RewardTierIndex;

        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, string battlePassId, int rewardTierIndex, int curBattlePassPoint)
        {
            this.game = game;
            this.gameView = gameView;
            BattlePassId = battlePassId;
            RewardTierIndex = rewardTierIndex;
            BattlePassItemCellViewExt.Initialize(game, gameView, this, battlePassId, rewardTierIndex, curBattlePassPoint);
        }

        public void UpdateProgress(int curBattlePassPoint) => BattlePassItemCellViewExt.UpdateProgress(game, gameView, this, curBattlePassPoint);

        /// <summary>
        /// Receives the old and new point values plus a timestamp, whereas UpdateProgress takes
        /// only the current total.
        /// </summary>
        public void OnBattlePassPointReceived(int oldValue, int newValue, long timeStamp) => BattlePassItemCellViewExt.OnBattlePassPointReceived(game, gameView, this, oldValue, newValue, timeStamp);

        public void OnUnlockTierButtonClick() => BattlePassItemCellViewExt.OnUnlockTierButtonClick(game, gameView, this);

        public void OnFreeClaimButtonClick() => BattlePassItemCellViewExt.OnFreeClaimButtonClick(game, gameView, this);

        public void OnPremiumClaimButtonClick() => BattlePassItemCellViewExt.OnPremiumClaimButtonClick(game, gameView, this);
    }
}
