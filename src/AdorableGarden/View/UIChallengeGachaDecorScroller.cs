/*
 * Lists the decor in one gacha lootbox in an EnhancedGrid, acting as its delegate. Initialize
 * stores the lootbox id, fills CellDatas, sets up the Ext and the grid, then runs post-setup. Grid
 * callbacks for prefab, count and cell update go to UIChallengeGachaDecorScrollerExt with the
 * stored game and view, and use CellDatas as their data.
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
    /// UIChallengeGachaDecorScroller; UIChallengeGachaDecorScrollerExt holds its logic.
    /// </summary>
    public partial class UIChallengeGachaDecorScroller : MonoBehaviour, IEnhancedGridDelegate
    {
        public EnhancedGrid enhancedGrid;
        public EnhancedGridCell cellPrefab;
        public List<object> CellDatas { get; set; }
        HouseGame game;
        HouseGameView gameView;
        /// <summary>
        /// The lootbox whose decor the grid lists.
        /// </summary>
        public string LootboxTemplateId { get; set; }

        /// <summary>
        /// Fills the grid with the gacha lootbox's decor; without isKeepPosition it scrolls back
        /// to the top.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, string lootboxTemplateId, bool isDelayLoad, bool isKeepPosition)
        {
            this.game = game;
            this.gameView = gameView;
            LootboxTemplateId = lootboxTemplateId;
            // Keeping the position lets a refill keep the player's place; otherwise (0, 1) scrolls
            // back to the top.
            if (!isKeepPosition)
            {
                enhancedGrid.ScrollNormalizedPosition = new Vector2(0f, 1f);
            }
            // The data comes first here because OnInitialize builds the grid, and the grid reads
            // the cell count from CellDatas at once.
            InitializeData();
            OnInitialize(game, gameView, isDelayLoad);
            OnPostInitialize();
        }

        public void OnInitialize(HouseGame game, HouseGameView gameView, bool isDelayLoad)
        {
            this.game = game;
            this.gameView = gameView;
            UIChallengeGachaDecorScrollerExt.OnInitialize(game, gameView, this, isDelayLoad);
            // The grid is built after the Ext's setup, so the callbacks it makes at once see the
            // finished setup.
            enhancedGrid.InitializeGrid(this);
        }

        public void InitializeData() => UIChallengeGachaDecorScrollerExt.InitializeData(game, gameView, this);
        public void OnPostInitialize() => UIChallengeGachaDecorScrollerExt.OnPostInitialize(game, gameView, this);
        /// <summary>
        /// The Ext returns a grid cell and the grid takes its GameObject.
        /// </summary>
        public GameObject GetCellPrefab(EnhancedGrid grid, int dataIndex) => UIChallengeGachaDecorScrollerExt.GetCellPrefab(game, gameView, this, dataIndex).gameObject;
        public int GetCellCount(EnhancedGrid grid) => UIChallengeGachaDecorScrollerExt.GetCellCount(game, gameView, this, grid);
        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UIChallengeGachaDecorScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
