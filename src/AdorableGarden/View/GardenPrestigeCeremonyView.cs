/*
 * Runs the overlay that shows prestige rewards. Initialize stores the game and view and passes the
 * reward chests to GardenPrestigeCeremonyViewExt for setup. Later calls, getting a reward's view
 * by index and confirming, go through the same Ext class.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The prestige reward ceremony: the renovated or new garden and the rewards granted.
    /// </summary>
    public partial class GardenPrestigeCeremonyView : UIOverlay
    {
        public GameObject renovatePanel;
        public GameObject movePanel;
        public TMP_Text gardenNameText;
        public TMP_Text oldFloorCountText;
        public TMP_Text newFloorCountText;
        public CropInfo cropInfo;
        public UIObjectPool starPool;
        public UIObjectPool rewardsPool;
        /// <summary>
        /// Per-reward UI entries are kept here, so GetRewardView can look them up by the same index
        /// as the rewards array given to Initialize.
        /// </summary>
        public List<UIChestInfo> RewardViews;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, LootChest[] rewards)
        {
            this.game = game;
            this.gameView = gameView;
            GardenPrestigeCeremonyViewExt.Initialize(game, gameView, this, rewards);
        }

        /// <summary>
        /// rewardIndex is expected to match a position in the rewards passed to Initialize.
        /// </summary>
        public UIChestInfo GetRewardView(int rewardIndex) => GardenPrestigeCeremonyViewExt.GetRewardView(game, gameView, this, rewardIndex);
        public void OnConfirmButtonClick() => GardenPrestigeCeremonyViewExt.OnConfirmButtonClick(game, gameView, this);
    }
}
