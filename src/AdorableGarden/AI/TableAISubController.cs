/*
 * Unlocks a table set by passing its index, the controller and its context to
 * TableAISubControllerExt.ConsumeCostAndUnlockTable.
 */
namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Table unlocks.
    /// </summary>
    public class TableAISubController : GardenAISubController
    {
        public void ConsumeCostAndUnlockTable(int tableSetIndex) => TableAISubControllerExt.ConsumeCostAndUnlockTable(this, context, tableSetIndex);
    }
}
