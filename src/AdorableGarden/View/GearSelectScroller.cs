using System;
using System.Collections.Generic;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The grid of gear that can be fed into the gear being levelled up (GearId, itself left
    /// out); clicking a cell selects or deselects it.
    /// </summary>
    public class GearSelectScroller : GearScroller
    {
        public long GearId;
        public List<long> SelectedGearIds = new List<long>();
        public bool IsInteractable = true;
        public Action onGearSelectChanged;

        /// <summary>
        /// Lists the feed for gearId; enableGearSelect lets cells be picked, enableAnimation
        /// builds the cells once the view has opened.
        /// </summary>
        public void Initialize(GardenGame game, GardenGameView gameView, long gearId, bool enableGearSelect, bool enableAnimation)
        {
            this.game = game;
            this.gameView = gameView;
            GearId = gearId;
            GearSelectScrollerExt.Initialize(game, gameView, this, enableAnimation, gearId, enableGearSelect);
        }

        public void SetIsInteractable(bool interactable) => GearSelectScrollerExt.SetIsInteractable(game, gameView, this, interactable);
        public override void InitializeData() => GearSelectScrollerExt.InitializeData(game, gameView, this);
        public override void OnPostInitialize()
        {
        }
        public override void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => GearSelectScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
        public override void MakeVisible(string gearTemplateId) => GearSelectScrollerExt.MakeVisible(game, gameView, this, gearTemplateId);
        public new GearSelectCell GetGearCellByGearTemplateId(string templateId) => GearSelectScrollerExt.GetGearCellByGearTemplateId(game, gameView, this, templateId);
    }
}
