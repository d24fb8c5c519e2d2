/*
 * Supplies data to a scroller of a room's upgradeable decor slots. InitializeData collects the
 * room's slot ids whose slot data is marked upgradeable. The other methods read that list to
 * report counts, set up cells, pick a starting line and scroll to a slot. Ids are grouped into
 * lines of GetViewCount cells, so a list position turns into a line index plus a cell within that
 * line.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller; // For EnhancedScroller itself
using Miraren.TravellersCafe.Core;
using Miraren.UI;

namespace Miraren.TravellersCafe.View {
    public static class DecorUpgradeRoomScrollerController {
        public static void OnInitialize(global::Miraren.TravellersCafe.Core.CoreGame game, DecorUpgradeRoomScroller roomScroller, Miraren.TravellersCafe.Model.Room room, bool isResetScrollerPosition, bool isDelayLoadScroller) {
            // The slot list is built from roomScroller.Room.
            InitializeData(game, roomScroller);
        }

        public static int GetTotalDataCount(global::Miraren.TravellersCafe.Core.CoreGame game, DecorUpgradeRoomScroller roomScroller) {
            // Counts slots, not lines; returns zero when the list is missing.
            var result = roomScroller.SlotTemplateIds?.Count ?? 0;
            return result;
        }

        public static bool IsLoaded(global::Miraren.TravellersCafe.Core.CoreGame game, DecorUpgradeRoomScroller roomScroller) {
            return roomScroller.SlotTemplateIds != null;
        }

        public static void InitializeCellView(global::Miraren.TravellersCafe.Core.CoreGame game, DecorUpgradeRoomScroller roomScroller, DelayLineCellView lineView, GameObject cellViewObj, int dataCellIndex)
        {
            // dataCellIndex is a position in SlotTemplateIds. Removing the handler before adding
            // it keeps one onDecorSlotSelected subscription when cells are reused.
            var decorCellView = cellViewObj.GetComponent<DecorUpgradeCellView>();
            decorCellView.Initialize(game, roomScroller.SlotTemplateIds[dataCellIndex]);
            decorCellView.onDecorSlotSelected -= roomScroller.onDecorSlotSelected;
            decorCellView.onDecorSlotSelected += roomScroller.onDecorSlotSelected;
        }

        public static int GetInitialScrollToDataIndex(global::Miraren.TravellersCafe.Core.CoreGame game, DecorUpgradeRoomScroller roomScroller) {
            if (roomScroller.SlotTemplateIds == null) return -1;

            for (var i = 0; i < roomScroller.SlotTemplateIds.Count; i++) {
                if (DecorViewUtil.IsDecorSlotHaveUpgradeableDecor(game, roomScroller.SlotTemplateIds[i])) {
                    var viewCount = roomScroller.lineViewPrefab.GetViewCount();
                    return Mathf.FloorToInt((float)i / (float)viewCount);
                }
            }
            return -1;
        }

        /// <summary>
        /// Jumps with no tween to the slot's line and returns its cell. Returns null when the slot
        /// is not listed or the line is not an active DecorUpgradeLineCellView.
        /// </summary>
        public static DecorUpgradeCellView ScrollTo(global::Miraren.TravellersCafe.Core.CoreGame game, DecorUpgradeRoomScroller roomScroller, string decorSlotId) {
            GetLineIndexByTemplateId(game, roomScroller, decorSlotId, out var lineIndex, out var cellIndex);
            if (lineIndex < 0) return null;
            roomScroller.scroller.MakeVisible(lineIndex, EnhancedScroller.TweenType.immediate, 0, null);
            return (roomScroller.scroller.GetActiveCellView(lineIndex) as DecorUpgradeLineCellView)?.GetCellView<DecorUpgradeCellView>(cellIndex);
        }

        private static void InitializeData(global::Miraren.TravellersCafe.Core.CoreGame game, DecorUpgradeRoomScroller roomScroller) {
            var roomData = Template.RoomData.GetRoomByTemplateId(roomScroller.Room?.templateId);
            var decorSlotTemplateIds = roomData?.decorSlotTemplateIds;
            // Without room data, the existing list is left as it was rather than cleared.
            if (decorSlotTemplateIds == null) {
                return;
            }

            roomScroller.SlotTemplateIds.Clear();
            foreach (var decorSlotId in decorSlotTemplateIds) {
                // Slots keep the room data's order. A slot whose data is missing or not
                // upgradeable is left out.
                var isUpgradeable = roomScroller.Room.GetCoreGame().decorSlotsManager.GetDecorSlotById(decorSlotId).GetDecorSlotData()?.isUpgradeable == true;
                if (isUpgradeable) {
                    roomScroller.SlotTemplateIds.Add(decorSlotId);
                }
            }
        }

        private static bool GetLineIndexByTemplateId(global::Miraren.TravellersCafe.Core.CoreGame game, DecorUpgradeRoomScroller roomScroller, string decorSloteTemplateId, out int lineIndex, out int cellIndex) {
            lineIndex = -1;
            cellIndex = -1;
            if (roomScroller.SlotTemplateIds == null || decorSloteTemplateId == null) {
                return false;
            }

            var globalCellIndex = -1;
            for (var i = 0; i < roomScroller.SlotTemplateIds.Count; i++) {
                if (roomScroller.SlotTemplateIds[i] == decorSloteTemplateId) {
                    globalCellIndex = i;
                    break;
                }
            }

            if (globalCellIndex >= 0) {
                var viewCount = roomScroller.lineViewPrefab.GetViewCount();
                lineIndex = Mathf.FloorToInt((float)globalCellIndex / (float)viewCount);
                cellIndex = globalCellIndex % viewCount;
                return true;
            }
            return false;
        }
    }
}
