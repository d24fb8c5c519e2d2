/*
 * Feeds an enhanced grid with the player's gear for one slot. Initialize stores the slot, fills
 * GearIds through InitializeData, and builds the grid now or one frame later. Building sets
 * IsInitialized and then runs OnPostInitialize. Grid callbacks and lookups go to GearScrollerExt.
 * Several methods are virtual and the game fields are protected, so a subclass can replace data
 * loading, post-setup, MakeVisible and cell updates.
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
    /// The grid of the player's gear and blueprints of one slot; clicking a cell opens its info.
    /// </summary>
    public class GearScroller : MonoBehaviour, IEnhancedGridDelegate
    {
        public EnhancedGrid enhancedGrid;
        public EnhancedGridCell gearCellPrefab;
        public EnhancedGridCell blueprintCellPrefab;
        public GearSlot GearSlot;
        /// <summary>
        /// This is the data list the grid's callbacks index into. InitializeData fills it before
        /// the grid is built.
        /// </summary>
        public List<long> GearIds;
        public bool IsInitialized;
        protected GardenGame game;
        protected GardenGameView gameView;

        /// <summary>
        /// Lists the gear of gearSlot; isDelayLoad builds the cells a frame later, once the view
        /// has opened.
        /// </summary>
        public void Initialize(GardenGame game, GardenGameView gameView, GearSlot gearSlot, bool isDelayLoad)
        {
            this.game = game;
            this.gameView = gameView;
            GearSlot = gearSlot;
            // Data is loaded before the grid in both branches. GetCellCount and UpdateCell, which
            // the grid calls while InitializeGrid runs, depend on it.
            InitializeData();
            if (isDelayLoad)
            {
                // With a delayed load the grid is empty for one frame and IsInitialized stays
                // false until then, so callers that need cells should check IsInitialized.
                StartCoroutine(DelayLoad());
            }
            else
            {
                LoadGrid();
            }
        }

        IEnumerator DelayLoad()
        {
            // yield return null resumes on the next frame. The grid is built one frame after
            // Initialize rather than in the same frame as the view opening.
            yield return null;
            LoadGrid();
        }

        void LoadGrid()
        {
            enhancedGrid.InitializeGrid(this);
            // The flag is set after the grid is built but before OnPostInitialize, so the
            // post-setup step already sees the grid as ready.
            IsInitialized = true;
            OnPostInitialize();
        }

        public IEnhancedGridCell[] GetActiveCells()
        {
            return enhancedGrid.GetActiveCells();
        }

        public IEnhancedGridCell GetActiveCellByDataIndex(int dataIndex)
        {
            // Only active cells are searched, so a data index whose cell is not currently
            // instantiated gives null rather than a cell.
            return enhancedGrid.GetActiveCells().FirstOrDefault(cell => cell.DataIndex == dataIndex);
        }

        public virtual void InitializeData() => GearScrollerExt.InitializeData(game, gameView, this);
        public virtual void OnPostInitialize() => GearScrollerExt.OnPostInitialize(game, gameView, this);
        public void Refresh() => GearScrollerExt.Refresh(game, gameView, this);
        public virtual void MakeVisible(string gearTemplateId) => GearScrollerExt.MakeVisible(game, gameView, this, gearTemplateId);
        public GearCell GetGearCellByGearTemplateId(string templateId) => GearScrollerExt.GetGearCellByGearTemplateId(game, gameView, this, templateId);
        public int GetCellCount(EnhancedGrid grid) => GearScrollerExt.GetCellCount(game, gameView, this, grid);
        public GameObject GetCellPrefab(EnhancedGrid grid, int dataIndex) => GearScrollerExt.GetCellPrefab(game, gameView, this, dataIndex).gameObject;
        /// <summary>
        /// UpdateCell is virtual so a subclass can change how a cell is filled, while the grid
        /// keeps calling it through the delegate interface.
        /// </summary>
        public virtual void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => GearScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
