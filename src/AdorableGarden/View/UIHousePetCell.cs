/*
 * A grid cell for one pet: Initialize keeps the category and template id on the cell and hands
 * them to UIHousePetCellExt. Refresh, which overrides the grid cell's own, passes only the cell,
 * so the Ext reads those values back from it.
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
    /// UIHousePetCell; UIHousePetCellExt holds its logic.
    /// </summary>
    public partial class UIHousePetCell : EnhancedGridCell
    {
        public UIPetInfo petInfo;
        public UIButton button;
        public Action<string> onClick;
        public GameObject usedPanel;
        public HouseCategory HouseCategory { get; set; }
        public string TemplateId { get; set; }
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView, HouseCategory houseCategory, string templateId)
        {
            this.game = game;
            this.gameView = gameView;
            HouseCategory = houseCategory;
            // Stored before the Ext call so a later Refresh, which gets no id, finds the current
            // one.
            TemplateId = templateId;
            UIHousePetCellExt.Initialize(game, gameView, this, houseCategory, templateId);
        }

        public override void Refresh() => UIHousePetCellExt.Refresh(game, gameView, this);
    }
}
