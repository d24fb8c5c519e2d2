/*
 * Grid cell for one house decor template, which may also be tied to a placed instance. It stores
 * its category, template id and instance id, and hands setup, refresh and alert updates to
 * UIHouseDecorCellExt. Clicks reach the owner through onClick.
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
    /// UIHouseDecorCell; UIHouseDecorCellExt holds its logic.
    /// </summary>
    public partial class UIHouseDecorCell : EnhancedGridCell
    {
        public long InstanceId { get; set; }
        public UIHouseDecorInfo decorInfo;
        public UIAnchor anchorAlert;
        public UIAnchor anchorAnimated;
        public UIButton button;
        public UICostButton costButton;
        public SkyAssetSpriteRenderer icon;
        public Action<string> onClick;
        public TMP_Text ownedCountText;
        public GameObject ownedPanel;
        public HouseCategory HouseCategory { get; set; }
        public string TemplateId { get; set; }
        /// <summary>
        /// These fields are protected so that subclasses can read the game and view that Initialize
        /// sets.
        /// </summary>
        protected HouseGame game;
        protected HouseGameView gameView;
        /// <summary>
        /// A call that leaves out instanceId stores 0 in InstanceId.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, HouseCategory houseCategory, string templateId, long instanceId = 0)
        {
            this.game = game;
            this.gameView = gameView;
            HouseCategory = houseCategory;
            TemplateId = templateId;
            InstanceId = instanceId;
            UIHouseDecorCellExt.Initialize(game, gameView, this, houseCategory, templateId, instanceId);
        }

        /// <summary>
        /// This overrides the grid cell's Refresh, so a refresh from the grid redraws the cell
        /// through the Ext; Initialize must have run first to supply the game and view.
        /// </summary>
        public override void Refresh() => UIHouseDecorCellExt.Refresh(game, gameView, this);
        /// <summary>
        /// This overload uses the stored HouseGame and view; the other overload takes BaseGame and
        /// BaseGameView as arguments.
        /// </summary>
        public void UpdateAlert() => UIHouseDecorCellExt.UpdateAlert(game, gameView, this);
    }
}
