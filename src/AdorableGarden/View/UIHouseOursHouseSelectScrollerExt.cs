/*
 * Supplies data and callbacks for the grid scroller that lists "our" houses, one cell for each
 * entry of OurHouseDef.GetAll. Each cell is a UIHouseRoomSelectButton initialized with the house
 * type of its house's first room. A cell is selected when its house is the one matching the view's
 * current Ours house type. A cell click is relayed to the scroller's onHouseSelected.
 * OnHouseSelectedChanged re-marks selection on active cells only, and other cells pick it up when
 * UpdateCell builds them. Refresh re-runs the scroller's own Initialize.
 */
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UIHouseOursHouseSelectScrollerExt
    {
        // ================================================================
        // COMPOSITION
        public static void PreInitialize(Model.HouseGame game, HouseGameView gameView, UIHouseOursHouseSelectScroller scroller)
        {
            // Do nothing
        }

        public static void OnInitialize(bool isDelayLoad, bool isKeepPosition = true)
        {
            // Do nothing
        }

        public static void InitializeData(Model.HouseGame game, HouseGameView gameView, UIHouseOursHouseSelectScroller scroller)
        {
            // Do Nothing
        }

        public static void Refresh(Model.HouseGame game, HouseGameView gameView, UIHouseOursHouseSelectScroller scroller)
        {
            scroller.Initialize(game, gameView, false, false);
        }

        public static void OnPostInitialize(Model.HouseGame game, HouseGameView gameView, UIHouseOursHouseSelectScroller scroller)
        {
        }

        // ================================================================
        // INPUT EVENTS
        public static void OnHouseSelectedChanged(Model.HouseGame game, HouseGameView gameView,
            UIHouseOursHouseSelectScroller scroller, int selectedHouseIndex)
        {
            // Selection is decided by reference equality between this definition and each cell's
            // definition.
            OurHouseDef newHouseDef = OurHouseDef.GetHouseDefByIndex(selectedHouseIndex);

            // Only active cells are re-marked, and each cell's DataIndex indexes into
            // OurHouseDef.GetAll.
            IEnhancedGridCell[] cells = scroller.GetActiveCells();
            foreach (IEnhancedGridCell cell in cells)
            {
                OurHouseDef houseDef = OurHouseDef.GetAll()[cell.DataIndex];
                bool isSelected = (houseDef == newHouseDef);
                // A definition without roomDefs leaves its cell as it was; otherwise the first
                // room supplies the house type.
                if (houseDef?.roomDefs != null)
                {
                    (cell as UIHouseRoomSelectButton).Initialize(game, gameView, Model.HouseType.Ours(houseDef.roomDefs[0].index), isSelected);
                }
            }
        }

        private static void OnHouseSelected(Model.HouseGame game, HouseGameView gameView,
            UIHouseOursHouseSelectScroller scroller, int houseIndex)
        {
            scroller.onHouseSelected?.Invoke(houseIndex);
        }

        // ================================================================
        // NOTIFICAITONS
        public static Miraren.UI.EnhancedGridCell GetCellPrefab(Model.HouseGame game, HouseGameView gameView,
            UIHouseOursHouseSelectScroller scroller, int dataIndex)
        {
            return scroller.cellPrefab;
        }

        public static int GetCellCount(Model.HouseGame game, HouseGameView gameView,
            UIHouseOursHouseSelectScroller scroller, EnhancedGrid grid)
        {
            // A null list yields zero cells.
            return OurHouseDef.GetAll()?.Count ?? 0;
        }

        public static void UpdateCell(Model.HouseGame game, HouseGameView gameView,
            UIHouseOursHouseSelectScroller scroller, EnhancedGrid grid,
            IEnhancedGridCell cell, int dataIndex, int repeatIndex,
            CellLayout cellLayout, GroupLayout groupLayout)
        {
            UIHouseRoomSelectButton houseCell = cell as UIHouseRoomSelectButton;

            OurHouseDef houseDef = OurHouseDef.GetAll()[dataIndex];
            if (houseDef?.roomDefs != null)
            {
                OurRoomDef roomDef = houseDef.roomDefs[0];

                // The current selection comes from the index of the view's current Ours house
                // type, resolved through GetHouseDefByIndex.
                OurHouseDef curHouseDef = OurHouseDef.GetHouseDefByIndex(gameView.GetCurHouseTypeByCategory(Model.HouseCategory.Ours).index);
                bool isSelected = (houseDef == curHouseDef);

                houseCell.Initialize(game, gameView, Model.HouseType.Ours(roomDef.index), isSelected);
                // Cells are reused across data indices, so the old handler is cleared before the
                // new one is added to avoid stacked callbacks.
                houseCell.onSelected = null;
                houseCell.onSelected += ((int houseIndex) => OnHouseSelected(game, gameView, scroller, houseIndex));
            }
        }
    }
}
