/*
 * Dialog for claiming race rewards. It shows the rank and two unit sprites, lists the rewards
 * through a pool, and leaves the setup and the claim click to UIRaceRewardClaimDialogExt.
 */
using DG.Tweening;
using Miraren;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIRaceRewardClaimDialogExt holds its logic.
    /// </summary>
    public partial class UIRaceRewardClaimDialog : UIOverlay
    {
        public SpriteSelector rankBg;
        public TMP_Text rankText;
        public SkyAssetSpriteRenderer rendererUnit1;
        public SkyAssetSpriteRenderer rendererUnit2;
        public UIObjectPool rewardsPool;

        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// Takes the rank counted from zero, so first place is 0. The dialog keeps neither the
        /// rank, the event id nor the rewards; all three go only to the Ext setup.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, string eventId, int rankFromZero, IEnumerable<LootChest> rewards)
        {
            this.game = game;
            this.gameView = gameView;
            UIRaceRewardClaimDialogExt.Initialize(game, gameView, this, eventId, rankFromZero, rewards);
        }

        public void OnClaimButtonClick() => UIRaceRewardClaimDialogExt.OnClaimButtonClick(game, gameView, this);
    }
}
