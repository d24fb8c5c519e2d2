/*
 * Shows featured outfits in an EnhancedGrid and acts as the grid's delegate, so the grid asks this
 * class for the cell count, the cell prefab and the content of each cell. Each of those questions
 * is forwarded to FeaturedOutfitScrollerExt. Initialize stores the ids, prepares the data, then
 * builds the grid, so the data exists before the grid first asks for it. The game types are
 * BaseGame and BaseGameView, so the scroller is not tied to one game.
 */
using System.Collections.Generic;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A grid of featured outfits, given by their template ids.
    /// </summary>
    public partial class FeaturedOutfitScroller : MonoBehaviour, IEnhancedGridDelegate
    {
        public EnhancedGrid enhancedGrid;
        public EnhancedGridCell outfitCellPrefab;
        public List<string> OutfitIds;
        /// <summary>
        /// This becomes true only after the grid has been built; before that, cell lookups and
        /// refreshes have no grid to work with.
        /// </summary>
        public bool IsInitialized;
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, List<string> outfitIds)
        {
            this.game = game;
            this.gameView = gameView;
            OutfitIds = outfitIds;
            // This has to run before InitializeGrid, because building the grid calls GetCellCount
            // and UpdateCell straight away.
            InitializeData();
            enhancedGrid.InitializeGrid(this);
            IsInitialized = true;
            // The post-init hook runs last, after IsInitialized is true and the grid has its
            // cells.
            OnPostInitialize();
        }

        public IEnhancedGridCell[] GetActiveCells()
        {
            return enhancedGrid.GetActiveCells();
        }

        public void InitializeData() => FeaturedOutfitScrollerExt.InitializeData(game, gameView, this);
        public void OnPostInitialize() => FeaturedOutfitScrollerExt.OnPostInitialize(game, gameView, this);
        public void Refresh() => FeaturedOutfitScrollerExt.Refresh(game, gameView, this);
        public void MakeVisible(string outfitTemplateId) => FeaturedOutfitScrollerExt.MakeVisible(game, gameView, this, outfitTemplateId);
        public OutfitCell GetOutfitCellByOutfitTemplateId(string templateId) => FeaturedOutfitScrollerExt.GetOutfitCellByOutfitTemplateId(game, gameView, this, templateId);
        /// <summary>
        /// The Ext code returns a cell component, and the grid gets its game object.
        /// </summary>
        public GameObject GetCellPrefab(EnhancedGrid grid, int dataIndex) => FeaturedOutfitScrollerExt.GetCellPrefab(game, gameView, this, dataIndex).gameObject;
        public int GetCellCount(EnhancedGrid grid) => FeaturedOutfitScrollerExt.GetCellCount(game, gameView, this, grid);
        /// <summary>
        /// The grid reuses cells, so this can be called on a cell that showed a different dataIndex
        /// before; the Ext code has to overwrite all of its content.
        /// </summary>
        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => FeaturedOutfitScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
