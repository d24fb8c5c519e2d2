using DG.Tweening;
using Miraren;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIRaceSetBonusScrollerExt holds its logic.
    /// </summary>
    public class UIRaceSetBonusScroller : MonoBehaviour
    {
        public List<object> CellDatas { get; set; }
        public string EventId { get; set; }
        public SkyAssetPrefab cellPrefab;

        BaseGame game;
        BaseGameView gameView;

        public void PreInitialize() => UIRaceSetBonusScrollerExt.PreInitialize(game, gameView, this);
        public void InitializeData() => UIRaceSetBonusScrollerExt.InitializeData(game, gameView, this);
        public void Refresh() => UIRaceSetBonusScrollerExt.Refresh(game, gameView, this);
        public void OnPostInitialize() => UIRaceSetBonusScrollerExt.OnPostInitialize(game, gameView, this);
        public EnhancedGridCell GetCellPrefab(int dataIndex) => UIRaceSetBonusScrollerExt.GetCellPrefab(game, gameView, this, dataIndex);
        public int GetCellCount(EnhancedGrid grid) => UIRaceSetBonusScrollerExt.GetCellCount(game, gameView, this, grid);
        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UIRaceSetBonusScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
