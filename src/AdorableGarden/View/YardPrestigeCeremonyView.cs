/*
 * Backs the reward overlay shown for a yard prestige. Initialize stores the game and view, then
 * hands the rewards to YardPrestigeCeremonyViewExt. Reward lookups and the confirm click later
 * pass those stored fields back to the helper, so Initialize must run first or they pass null.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System;
using System.Collections;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// YardPrestigeCeremonyView; YardPrestigeCeremonyViewExt holds its logic.
    /// </summary>
    public partial class YardPrestigeCeremonyView : UIOverlay
    {
        /// <summary>
        /// No initializer, so the list is null until something assigns it.
        /// </summary>
        public List<UIChestInfo> RewardViews { get; set; }
        public UIObjectPool rewardsPool;
        public SkyAssetSpriteRenderer thumbnailRndr;
        public TMP_Text yardNameText;
        YardGame game;
        YardGameView gameView;
        public void Initialize(YardGame game, YardGameView gameView, LootChest[] rewards)
        {
            this.game = game;
            this.gameView = gameView;
            YardPrestigeCeremonyViewExt.Initialize(game, gameView, this, rewards);
        }

        /// <summary>
        /// rewardIndex is passed through unchecked; this wrapper does no range test.
        /// </summary>
        public UIChestInfo GetRewardView(int rewardIndex) => YardPrestigeCeremonyViewExt.GetRewardView(game, gameView, this, rewardIndex);
        public void OnConfirmButtonClick() => YardPrestigeCeremonyViewExt.OnConfirmButtonClick(game, gameView, this);
    }
}
