/*
 * A claim button for one board item. It overrides UIMergeItemContextButton's setup, click and
 * unload steps, and each forwards to UIMergeItemContextButtonClaimExt with the inherited Item and
 * Board. It keeps a text and a UIChestInfo for the extension to fill.
 */
using DG.Tweening;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIMergeItemContextButtonClaimExt holds its logic.
    /// </summary>
    public class UIMergeItemContextButtonClaim : UIMergeItemContextButton
    {
        public TMP_Text lootAmountText;
        public UIChestInfo lootInfoList;

        /// <summary>
        /// OnInitialize takes no parameters, so it reads the base class's game and gameView.
        /// OnClick and OnUnload use the ones the base passes in, which hide those members inside
        /// them.
        /// </summary>
        protected override void OnInitialize() => UIMergeItemContextButtonClaimExt.OnInitialize(game, gameView, this, Item, Board);
        protected override void OnClick(HouseGame game, HouseGameView gameView) => UIMergeItemContextButtonClaimExt.OnClick(game, gameView, this, Item, Board);
        protected override void OnUnload(HouseGame game, HouseGameView gameView) => UIMergeItemContextButtonClaimExt.OnUnload(game, gameView, this, Item, Board);
    }
}
