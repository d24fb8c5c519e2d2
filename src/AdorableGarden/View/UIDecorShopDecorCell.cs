/*
 * Shows a house decor cell in the shop, adding an animator and a sold-out panel to
 * UIHouseDecorCell. Initialize sets the game and game view fields the cell inherits and runs
 * UIDecorShopDecorCellExt.Initialize. ApplyShopState reruns that same Ext call with the stored
 * pair.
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
    /// UIDecorShopDecorCell; UIDecorShopDecorCellExt holds its logic.
    /// </summary>
    public partial class UIDecorShopDecorCell : UIHouseDecorCell
    {
        public Animator animator;
        /// <summary>
        /// A plain public flag that this class only declares.
        /// </summary>
        public bool isSoldOut;
        public GameObject soldOutPanel;
        public TMP_Text soldOutText;
        /// <summary>
        /// Must come before ApplyShopState, which reuses the game and view set here.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIDecorShopDecorCellExt.Initialize(game, gameView, this);
        }

        /// <summary>
        /// Shows the shop's cost, alert and sold-out state for the cell's decor again.
        /// </summary>
        public void ApplyShopState() => UIDecorShopDecorCellExt.Initialize(game, gameView, this);
        public void ApplySoldOutAnimation() => UIDecorShopDecorCellExt.ApplySoldOutAnimation(this);
    }
}
