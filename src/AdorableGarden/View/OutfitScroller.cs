/*
 * Shows a grid of cells for one gear slot, driven by EnhancedGrid through IEnhancedGridDelegate.
 * Initialize stores the game, game view and slot and runs OutfitScrollerExt.InitializeData, then
 * builds the grid either at once or one frame later. IsInitialized turns true only when the grid
 * is built, and OnPostInitialize follows it. The cell count, prefab choice and per-cell updates
 * the grid requests all come from OutfitScrollerExt.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The grid of the outfits (or pets) of one slot.
    /// </summary>
    public class OutfitScroller : MonoBehaviour, IEnhancedGridDelegate
    {
        public EnhancedGrid enhancedGrid;
        public EnhancedGridCell outfitCellPrefab;
        public GearSlot GearSlot;
        public List<string> TemplateIds;
        /// <summary>
        /// Stays false until LoadGrid has run; when back is true that is one frame after
        /// Initialize.
        /// </summary>
        public bool IsInitialized;
        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// Lists the templates of gearSlot; back builds the cells a frame later, in the
        /// background of the opening view.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, GearSlot gearSlot, bool back)
        {
            this.game = game;
            this.gameView = gameView;
            GearSlot = gearSlot;
            // Data is prepared before the grid is built, because LoadGrid hands this object to the
            // grid as its delegate for cell count and cell content.
            InitializeData();
            if (back)
            {
                // StartCoroutine needs an active GameObject; on an inactive one Unity will not
                // start the coroutine.
                StartCoroutine(DelayLoad());
            }
            else
            {
                LoadGrid();
            }
        }

        IEnumerator DelayLoad()
        {
            // Yielding null resumes on the next frame, which defers the grid build by exactly one
            // frame.
            yield return null;
            LoadGrid();
        }

        void LoadGrid()
        {
            enhancedGrid.InitializeGrid(this);
            // The flag is set before OnPostInitialize, so the post-initialize step already sees
            // the grid as built.
            IsInitialized = true;
            OnPostInitialize();
        }

        public IEnhancedGridCell[] GetActiveCells()
        {
            return enhancedGrid.GetActiveCells();
        }

        public void InitializeData() => OutfitScrollerExt.InitializeData(game, gameView, this);
        public void OnPostInitialize() => OutfitScrollerExt.OnPostInitialize(game, gameView, this);
        public void Refresh() => OutfitScrollerExt.Refresh(game, gameView, this);
        public void MakeVisible(string templateId) => OutfitScrollerExt.MakeVisible(game, gameView, this, templateId);
        public OutfitCellBase GetOutfitCellByOutfitTemplateId(string templateId) => OutfitScrollerExt.GetOutfitCellByOutfitTemplateId(game, gameView, this, templateId);
        public int GetCellCount(EnhancedGrid grid) => OutfitScrollerExt.GetCellCount(game, gameView, this, grid);
        /// <summary>
        /// The Ext method returns a component, and the grid is given that component's GameObject.
        /// </summary>
        public GameObject GetCellPrefab(EnhancedGrid grid, int dataIndex) => OutfitScrollerExt.GetCellPrefab(game, gameView, this, dataIndex).gameObject;
        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => OutfitScrollerExt.UpdateChildCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
        /// <summary>
        /// Both delegate names end in OutfitScrollerExt.UpdateChildCell: UpdateChildCell calls
        /// UpdateCell, and UpdateCell makes the Ext call.
        /// </summary>
        public void UpdateChildCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UpdateCell(grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
