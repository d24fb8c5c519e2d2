/*
 * A grid cell for one decor item of one house. Initialize stores the game, view and both template
 * ids, then StoreHouseDecorCellExt sets up the cell. The grid's Refresh override and UpdateAlert
 * later reuse those stored values. When the cell is shown for another item, Initialize must run
 * again so the ids and the display match.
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
    /// StoreHouseDecorCell; StoreHouseDecorCellExt holds its logic.
    /// </summary>
    public partial class StoreHouseDecorCell : EnhancedGridCell
    {
        public UIHouseDecorInfo decorInfo;
        public UIAnchor anchorAlert;
        public UIAnchor anchorAnimated;
        public UICostButton costButton;
        /// <summary>
        /// This class never invokes the callback; whoever fills the cell decides what a click does.
        /// </summary>
        public Action<string> onClick;
        public string HouseTemplateId { get; set; }
        /// <summary>
        /// Assigned from Initialize's arguments before the Ext runs, so the Ext can read them off
        /// the cell.
        /// </summary>
        public string TemplateId { get; set; }
        BaseGame game;
        BaseGameView gameView;
        public void Initialize(BaseGame game, BaseGameView gameView, string houseTemplateId, string decorTemplateId)
        {
            this.game = game;
            this.gameView = gameView;
            HouseTemplateId = houseTemplateId;
            TemplateId = decorTemplateId;
            StoreHouseDecorCellExt.Initialize(game, gameView, this, houseTemplateId, decorTemplateId);
        }

        public override void Refresh() => StoreHouseDecorCellExt.Refresh(game, gameView, this);
        public void UpdateAlert() => StoreHouseDecorCellExt.UpdateAlert(game, gameView, this);
    }
}
