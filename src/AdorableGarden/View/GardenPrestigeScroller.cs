/*
 * Feeds the enhanced grid of the chapter's sub-chapters. Initialize stores the game and view,
 * prepares data through the Ext class, builds the grid with this object as its delegate, and then
 * runs post-setup. The grid's callbacks for cell count, prefab choice and cell updates, along with
 * model events, are forwarded to GardenPrestigeScrollerExt. A prestige request from a cell is
 * passed on to the garden view's hook.
 */
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The grid of the chapter's sub-chapters; a cell's prestige request goes on to the garden.
    /// </summary>
    public partial class GardenPrestigeScroller : MonoBehaviour, IEnhancedGridDelegate
    {
        public EnhancedGrid enhancedGrid;
        public EnhancedGridCell cellPrefab;
        /// <summary>
        /// This is a second prefab, separate from cellPrefab. Which of the two a given index gets
        /// is decided in GetCellPrefab.
        /// </summary>
        public EnhancedGridCell lastCellPrefab;
        public ChapterTemplate ChapterTemplate;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // Data preparation runs before InitializeGrid. That order matters because the grid
            // then calls back into GetCellCount, GetCellPrefab and UpdateCell on this object, and
            // those read what was prepared.
            GardenPrestigeScrollerExt.Initialize(game, gameView, this);
            enhancedGrid.InitializeGrid(this);
            // Post-setup runs only after the grid has been built, so it can act on cells that
            // already exist.
            GardenPrestigeScrollerExt.OnPostInitialize(game, gameView, this);
        }

        public void OnViewEventGardenPrestigeRequested(ViewEventGardenPrestigeRequestedData eventData)
        {
            // The null-conditional call makes a request with no listener on the view simply do
            // nothing; it is not an error.
            gameView.ViewEventGardenPrestigeRequested?.Invoke(eventData);
        }

        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => GardenPrestigeScrollerExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
        public void OnModelEventFloorLvlUp(ModelEventFloorLvlUpData eventData) => GardenPrestigeScrollerExt.OnModelEventFloorLvlUp(game, gameView, this, eventData);
        public void OnModelEventFloorPerkLvlUp(ModelEventFloorPerkLvlUpData eventData) => GardenPrestigeScrollerExt.OnModelEventFloorPerkLvlUp(game, gameView, this, eventData);
        public int GetCellCount(EnhancedGrid grid) => GardenPrestigeScrollerExt.GetCellCount(game, gameView, this, grid);
        /// <summary>
        /// The Ext method returns the EnhancedGridCell component, and the grid wants its
        /// GameObject.
        /// </summary>
        public GameObject GetCellPrefab(EnhancedGrid grid, int dataIndex) => GardenPrestigeScrollerExt.GetCellPrefab(game, gameView, this, dataIndex).gameObject;
        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => GardenPrestigeScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
