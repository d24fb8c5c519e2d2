/*
 * Unlocks a table set by index. It checks the set definition, returns quietly if the table is
 * already unlocked, and throws if the cost cannot be paid. Otherwise it consumes the cost, marks
 * the set PlacedOnTable and drops a crate at the table's placement point.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public static class TableAISubControllerExt
    {
        /// <summary>
        /// The crate's chest carries the table index, so opening it unlocks that table set; it is
        /// dropped at the placement named by the set definition.
        /// </summary>
        public static void CreateTableCrate(GameLogicContext context, int tableSetIndex)
        {
            var setDef = context.game.room.templateId.GetRoomTemplateById().GetTableSetDefByIndex(tableSetIndex);
            var placementTable = context.view.GetSubView<RoomSubView>().GetRoomView().GetPlacementPoint(setDef.tableSetPlacementId) as PlacementTable;
            var item = context.game.itemsManager.Create("CrateItemTemplate", chestTemplate: LootChest.ChestUnlockTable(tableSetIndex));
            var placmentSettings = placementTable.ToPlacementSettings();
            context.game.room.ItemDrop(item, placmentSettings);
        }
        
        public static void ConsumeCostAndUnlockTable(TableAISubController subController, GameLogicContext context, int tableSetIndex)
        {
            var setDef = context.game.room.templateId.GetRoomTemplateById().GetTableSetDefByIndex(tableSetIndex);
            if (setDef == null)
            {
                throw new UnityException("[TableAISubControllerExt].ConsumeCostAndUnlockTable invalid index: " + tableSetIndex);
            }
            
            var table = context.game.tableManager.GetTableByIndex(tableSetIndex);
            // A missing table counts as locked; an unlocked one returns without cost or exception,
            // unlike the insufficient-cost case.
            if (table != null && table.status != DecorStatus.Locked)
            {
                return;
            }
            
            var cost = context.game.GetTableUnlockCost(tableSetIndex);
            if (!context.game.IsHaveEnough(cost))
            {
                throw new UnityException("[TableAISubControllerExt].ConsumeCostAndUnlockTable insufficient cost: " + cost);
            }
            
            context.game.ConsumeCost(cost, AnalyticsSource.FULLGAME_TABLE_UNLOCK);
            // The set is stored as PlacedOnTable before the crate is dropped.
            context.game.UnlockTableSet(tableSetIndex, DecorStatus.PlacedOnTable);
            CreateTableCrate(context, tableSetIndex);
        }
    }
}
