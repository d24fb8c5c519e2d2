/*
 * Shows a button with a cost and an optional alternate cost: Initialize keeps game and game view,
 * records both chests in Cost and AltCost, which only this class can set, and passes everything to
 * UICostButtonExt. Clicks, refreshes and text lookups all go through the Ext.
 */
using System;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A button that shows what it costs: a price (or Free), an ad to watch, or an alternate
    /// cost the player owns (skip-ad tickets, keys); a click runs onClick.
    /// </summary>
    public partial class UICostButton : MonoBehaviour
    {
        public UIButton button;
        public GameObject nonAdsCostPanel;
        public UIChestInfo costInfo;
        public TMP_Text costText;
        public GameObject adsCostPanel;
        public UIAdsInfo adsInfo;
        public TMP_Text adsText;
        public GameObject altCostPanel;
        public UIChestInfo altCostInfo;
        public TMP_Text altCostText;
        public UIAnchor anchorAlert;
        public bool addPriceFlyUpReciever;
        /// <summary>
        /// These are default colors, white for enough and red for not enough; values saved on the
        /// component in the scene replace them.
        /// </summary>
        public Color enoughTextColor = Color.white;
        public Color notEnoughTextColor = Color.red;
        public LootChest Cost { get; private set; }
        public LootChest AltCost { get; private set; }
        public Action onClick;
        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// altCost defaults to null, so a button with a single cost passes only one chest.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, LootChest cost, LootChest altCost = null)
        {
            this.game = game;
            this.gameView = gameView;
            Cost = cost;
            AltCost = altCost;
            UICostButtonExt.Initialize(game, gameView, this, cost, altCost);
        }

        public void OnButtonClick() => UICostButtonExt.OnButtonClick(game, gameView, this);
        /// <summary>
        /// Refresh passes its own game and view arguments rather than the stored ones, and it
        /// leaves the stored fields unchanged.
        /// </summary>
        public void Refresh(BaseGame game, BaseGameView gameView) => UICostButtonExt.Refresh(game, gameView, this);
        public TMP_Text GetButtonText() => UICostButtonExt.GetButtonText(game, gameView, this);
        public TMP_Text GetCostText() => UICostButtonExt.GetCostText(game, gameView, this);
    }
}
