/*
 * An overlay for opening challenge gacha chests, with buy and reroll cost buttons, timers and a
 * VFX pool. Initialize passes the chests, lootbox id and list-only flag to
 * UIChallengeGachaOpeningViewExt. Opening, ticks, button clicks and gacha item updates go to the
 * same Ext.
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
    /// UIChallengeGachaOpeningView; UIChallengeGachaOpeningViewExt holds its logic.
    /// </summary>
    public partial class UIChallengeGachaOpeningView : UIOverlay
    {
        /// <summary>
        /// Initialize gives the lootbox id to the Ext but does not set this property itself.
        /// </summary>
        public string LootboxTemplateId { get; set; }
        public UICostButton buyButton;
        public TMP_Text endTimerText;
        public UICostButton rerollButton;
        public GameObject rerollTimerPanel;
        public TMP_Text rerollTimerText;
        public UIObjectPool vfxPool;
        /// <summary>
        /// These are typed as the base game and view, unlike the house-typed fields of the
        /// challenge widgets.
        /// </summary>
        BaseGame game;
        BaseGameView gameView;
        /// <summary>
        /// chests can be any sequence, and showItemListOnly is passed on so the Ext can show only
        /// the item list.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, IEnumerable<LootChest> chests, string lootboxTemplateId, bool showItemListOnly)
        {
            this.game = game;
            this.gameView = gameView;
            UIChallengeGachaOpeningViewExt.Initialize(game, gameView, this, chests, lootboxTemplateId, showItemListOnly);
        }

        public void OnChestOpen() => UIChallengeGachaOpeningViewExt.OnChestOpen(game, gameView, this);
        public void OnUpdateFourFPS() => UIChallengeGachaOpeningViewExt.OnUpdateFourFPS(game, gameView, this);
        public void OnRerollButtonClick() => UIChallengeGachaOpeningViewExt.OnRerollButtonClick(game, gameView, this);
        public void OnBuyButtonClick() => UIChallengeGachaOpeningViewExt.OnBuyButtonClick(game, gameView, this);
        public void OnModelEventChallengeGachaItemsUpdated(ModelEventChallengeGachaItemsUpdatedData eventData) => UIChallengeGachaOpeningViewExt.OnModelEventChallengeGachaItemsUpdated(game, gameView, this, eventData);
    }
}
