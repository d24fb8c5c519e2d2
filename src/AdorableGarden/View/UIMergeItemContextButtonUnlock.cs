/*
 * Provides the unlock button in the merge item context menu. Setup, click and unload forward to
 * UIMergeItemContextButtonUnlockExt with the current item and board. The Ext receives this button,
 * so it can reach the cost button and cost type held here.
 */
using DG.Tweening;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.UI;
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
    /// UIMergeItemContextButtonUnlockExt holds its logic.
    /// </summary>
    public class UIMergeItemContextButtonUnlock : UIMergeItemContextButton
    {
        public UICostButton costButton;
        /// <summary>
        /// Unity does not serialize properties, so this is set from code rather than in the prefab.
        /// </summary>
        public SpecType costSpec { get; set; }

        protected override void OnInitialize() => UIMergeItemContextButtonUnlockExt.OnInitialize(game, gameView, this, Item, Board);
        protected override void OnClick(HouseGame game, HouseGameView gameView) => UIMergeItemContextButtonUnlockExt.OnClick(game, gameView, this, Item, Board);
        protected override void OnUnload(HouseGame game, HouseGameView gameView) => UIMergeItemContextButtonUnlockExt.OnUnload(game, gameView, this, Item, Board);
    }
}
