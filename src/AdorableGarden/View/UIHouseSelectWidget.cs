/*
 * One house choice within a select view: Initialize stores the house template id and hands it to
 * UIHouseSelectWidgetExt, along with the description text, house render, unit icon and select
 * button on this component. Clicks, open and close go to the same Ext, and Unload releases the
 * house render.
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
    /// UIHouseSelectWidget; UIHouseSelectWidgetExt holds its logic.
    /// </summary>
    public partial class UIHouseSelectWidget : MonoBehaviour
    {
        public string HouseTemplateId { get; set; }
        public TMP_Text descText;
        public UIHouseRender houseRndr;
        public Action<string> onHouseSelected;
        public UIHouseRoomSelectButton selectButton;
        public UIUnitInfo unitIcon;
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView, string houseTemplateId)
        {
            this.game = game;
            this.gameView = gameView;
            HouseTemplateId = houseTemplateId;
            UIHouseSelectWidgetExt.Initialize(game, gameView, this, houseTemplateId);
        }

        public void OnSelectButtonClick() => UIHouseSelectWidgetExt.OnSelectButtonClick(game, gameView, this);
        public void OnOpen() => UIHouseSelectWidgetExt.OnOpen(this);
        public void OnClose() => UIHouseSelectWidgetExt.OnClose(this);

        public void Unload()
        {
            // houseRndr must be assigned, as it is called with no null check; the callback and id
            // are cleared after it.
            houseRndr.Unload();
            onHouseSelected = null;
            HouseTemplateId = null;
        }
    }
}
