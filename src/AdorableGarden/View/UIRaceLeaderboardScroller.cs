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
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
using echo17.EnhancedUI.Helpers;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIRaceLeaderboardScrollerExt holds its logic.
    /// </summary>
    public class UIRaceLeaderboardScroller : MonoBehaviour
    {
        public List<dbLeaderboardEntry<Avatar>> Entries { get; set; }
        public string EventId { get; set; }
        public SkyAssetPrefab cellPrefab;
        public SkyAssetPrefab cellSelfPrefab;
        public EnhancedGrid enhancedGrid;
        public GameObject notEmptyPanel;

        BaseGame game;
        BaseGameView gameView;

        public void PreInitialize() => UIRaceLeaderboardScrollerExt.PreInitialize(game, gameView, this);
        public void OnInitialize(BaseGame game, BaseGameView gameView, bool isDelayLoad)
        {
            this.game = game;
            this.gameView = gameView;
            UIRaceLeaderboardScrollerExt.OnInitialize(game, gameView, this, isDelayLoad);
        }

        public void InitializeData() => UIRaceLeaderboardScrollerExt.InitializeData(game, gameView, this);
        public void Refresh() => UIRaceLeaderboardScrollerExt.Refresh(game, gameView, this);
        public void OnPostInitialize() => UIRaceLeaderboardScrollerExt.OnPostInitialize(game, gameView, this);
        public IEnumerator ScrollToSelf(float scrollTime = 1f) => UIRaceLeaderboardScrollerExt.ScrollToSelf(game, gameView, this, scrollTime);
        public EnhancedGridCell GetCellPrefab(int dataIndex) => UIRaceLeaderboardScrollerExt.GetCellPrefab(game, gameView, this, dataIndex);
        public int GetCellCount(EnhancedGrid grid) => UIRaceLeaderboardScrollerExt.GetCellCount(game, gameView, this, grid);
        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UIRaceLeaderboardScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
