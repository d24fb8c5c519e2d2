/*
 * Feeds the perk bonus grid. InitializeData copies the event's race perk definitions into
 * CellDatas, GetCellCount reports how many there are, and UpdateCell marks a row active when its
 * index is below the player's set bonus count. Refresh rebuilds the grid through Initialize with
 * the stored event id. Several grid hooks here do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren;
using Miraren.Util;
using Miraren.Audio;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public static class UIRaceSetBonusScrollerExt
    {
        public static void PreInitialize(BaseGame game, BaseGameView gameView, UIRaceSetBonusScroller scroller)
        {
        }

        public static void OnInitialize(bool isDelayLoad, bool isKeepPosition = true)
        {
        }

        public static void InitializeData(BaseGame game, BaseGameView gameView, UIRaceSetBonusScroller scroller)
        {
            // CellDatas is created or cleared before the definition is read, so an unknown event
            // or a missing perk list gives an empty grid rather than the previous event's perks.
            if (scroller.CellDatas == null)
            {
                scroller.CellDatas = new List<object>();
            }
            else
            {
                scroller.CellDatas.Clear();
            }

            LiveEventDef def = LiveEventDef.GetById(scroller.EventId);
            if (def == null || def.racePerkDefs == null)
            {
                return;
            }

            for (int index = 0; index < def.racePerkDefs.Length; index++)
            {
                scroller.CellDatas.Add(def.racePerkDefs[index]);
            }
        }

        public static void Refresh(BaseGame game, BaseGameView gameView, UIRaceSetBonusScroller scroller)
        {
            scroller.Initialize(game, gameView, scroller.EventId, false, false);
        }

        public static void OnPostInitialize(BaseGame game, BaseGameView gameView, UIRaceSetBonusScroller scroller)
        {
        }

        public static EnhancedGridCell GetCellPrefab(BaseGame game, BaseGameView gameView, UIRaceSetBonusScroller scroller, int dataIndex)
        {
            return scroller.cellPrefab;
        }

        public static int GetCellCount(BaseGame game, BaseGameView gameView, UIRaceSetBonusScroller scroller, EnhancedGrid grid)
        {
            // A null CellDatas counts as zero rows.
            return scroller.CellDatas?.Count ?? 0;
        }

        public static void UpdateCell(BaseGame game, BaseGameView gameView, UIRaceSetBonusScroller scroller, EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout)
        {
            UIRaceSetBonusCell setBonusCell = cell as UIRaceSetBonusCell;
            // Entries are the RacePerkDef objects added in InitializeData.
            RacePerkDef perkDef = scroller.CellDatas[dataIndex] as RacePerkDef;

            int createBonusCount = RaceGardenAISubControllerExt.GetSetBonusCount(game);
            // The first N perks count as active. For example, a bonus count of 2 activates rows 0
            // and 1 and leaves rows from 2 on inactive, so the order of racePerkDefs sets the
            // order in which perks unlock.
            bool isActive = dataIndex < createBonusCount;
            setBonusCell.Initialize(game, gameView, scroller.EventId, perkDef, isActive);
        }
    }
}
