/*
 * A key progress bar with count text, a claim button and a reward panel. Initialize stores the
 * game and view and lets StoreItemRaceGuaranteedBoxProgressbarExt set the bar up. The claim click,
 * the key count refresh, the guaranteed-progress model event and destruction all go through that
 * Ext with the stored references.
 */
using DG.Tweening;
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.View;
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
    /// StoreItemRaceGuaranteedBoxProgressbarExt holds its logic.
    /// </summary>
    public partial class StoreItemRaceGuaranteedBoxProgressbar : MonoBehaviour
    {
        public Button ClaimKeysButton;
        public UIChestInfo KeyRewardsPanel;
        public UIProgressBar KeysBar;
        public TMP_Text KeysCountText;
        /// <summary>
        /// A Unity Coroutine handle kept on the object; nothing in this class starts, stops or
        /// clears it.
        /// </summary>
        public Coroutine ShowingProgress { get; set; }

        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            StoreItemRaceGuaranteedBoxProgressbarExt.Initialize(game, gameView, this);
        }

        /// <summary>
        /// Unity calls this on destruction, and it passes the stored references, which are null if
        /// Initialize never ran.
        /// </summary>
        public void OnDestroy() => StoreItemRaceGuaranteedBoxProgressbarExt.OnDestroy(game, gameView, this);
        public void OnClaimButtonClick() => StoreItemRaceGuaranteedBoxProgressbarExt.OnClaimButtonClick(game, gameView, this);
        /// <summary>
        /// Takes the event's data and forwards it unchanged; this class never subscribes the
        /// handler itself.
        /// </summary>
        public void OnModelEventFeaturedLootBoxOpenedGuaranteedProgress(ModelEventFeaturedLootBoxOpenedGuaranteedProgressData data) => StoreItemRaceGuaranteedBoxProgressbarExt.OnModelEventFeaturedLootBoxOpenedGuaranteedProgress(game, gameView, this, data);
        public void UpdateKeysCount() => StoreItemRaceGuaranteedBoxProgressbarExt.UpdateKeysCount(game, gameView, this);
    }
}
