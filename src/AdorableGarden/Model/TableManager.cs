/*
 * Keeps table sets by index, and a lookup of an unknown index gives null.
 */
using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The room's table sets by index.
    /// </summary>
    public class TableManager
    {
        public Dictionary<int, Table> tables = new Dictionary<int, Table>();

        public Table GetTableByIndex(int tableIndex)
        {
            Table table;
            return tables.TryGetValue(tableIndex, out table) ? table : null;
        }

        public void AddTable(int tableIndex)
        {
            // Uses indexer assignment, so adding an index that already exists replaces that table
            // with a fresh HIDDEN one.
            tables[tableIndex] = new Table { tableIndex = tableIndex, status = DecorStatus.HIDDEN };
        }
    }
}
