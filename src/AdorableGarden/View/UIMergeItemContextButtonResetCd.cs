/*
 * Provides the cooldown reset button in the merge item context menu. Setup, click and unload
 * forward to UIMergeItemContextButtonResetCdExt with the current item and board. The
 * four-per-second update forwards only the game, view and button, so it can work only from what
 * this instance holds.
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
    /// UIMergeItemContextButtonResetCdExt holds its logic.
    /// </summary>
    public class UIMergeItemContextButtonResetCd : UIMergeItemContextButton
    {
        /// <summary>
        /// Serialized from the prefab, like costButton, for the Ext code to fill through the button
        /// it receives.
        /// </summary>
        public TMP_Text cooldownText;
        public UICostButton costButton;
        /// <summary>
        /// Unity does not serialize properties, so this value has to be set from code at run time
        /// rather than in the prefab.
        /// </summary>
        public SpecType costSpec { get; set; }

        protected override void OnInitialize() => UIMergeItemContextButtonResetCdExt.OnInitialize(game, gameView, this, Item, Board);
        protected override void OnClick(HouseGame game, HouseGameView gameView) => UIMergeItemContextButtonResetCdExt.OnClick(game, gameView, this, Item, Board);
        protected override void OnUnload(HouseGame game, HouseGameView gameView) => UIMergeItemContextButtonResetCdExt.OnUnload(game, gameView, this, Item, Board);
        /// <summary>
        /// A public override, unlike the three protected hooks above, and it passes no Item or
        /// Board.
        /// </summary>
        public override void OnUpdateFourFPS(HouseGame game, HouseGameView gameView) => UIMergeItemContextButtonResetCdExt.OnUpdateFourFPS(game, gameView, this);
    }
}
