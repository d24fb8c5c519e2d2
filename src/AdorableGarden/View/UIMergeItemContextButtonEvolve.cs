/*
 * Provides the evolve button in the merge item context menu. Each of the three base-class hooks
 * (setup, click and unload) forwards to the static UIMergeItemContextButtonEvolveExt with the
 * game, the view, this button and the current item and board.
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
    /// UIMergeItemContextButtonEvolveExt holds its logic.
    /// </summary>
    public class UIMergeItemContextButtonEvolve : UIMergeItemContextButton
    {
        /// <summary>
        /// This button only holds the cost button. The Ext methods reach it through the button
        /// instance they are given.
        /// </summary>
        public UICostButton costButton;

        /// <summary>
        /// Takes no parameters, so it reads game and gameView from the base class. OnClick and
        /// OnUnload receive them as arguments instead.
        /// </summary>
        protected override void OnInitialize() => UIMergeItemContextButtonEvolveExt.OnInitialize(game, gameView, this, Item, Board);
        protected override void OnClick(HouseGame game, HouseGameView gameView) => UIMergeItemContextButtonEvolveExt.OnClick(game, gameView, this, Item, Board);
        protected override void OnUnload(HouseGame game, HouseGameView gameView) => UIMergeItemContextButtonEvolveExt.OnUnload(game, gameView, this, Item, Board);
    }
}
